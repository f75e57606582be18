/*
 * Builds, in code, a four-tab page for requesting a vehicle for a health professional. The tabs
 * let the user pick an IPS, staff member and document, confirm phone, program and profession, see
 * a QR code with the request's status, and browse their requests. InitializeComponent creates
 * every control, keeps it in a field, wires its events and registers it by name, which
 * pestanaSeleccionada relies on. Lists come from ApiService asynchronously and are set as combo
 * sources. A request accepted by the server is saved as JSON in Preferences under
 * "DatosSolicitudVehiculo", and verificarSolicitud later reads that key and fills labels by child
 * position, so the order in which children are added matters.
 */
using MelnoRen.Models;
using Estación_de_trabajo.Models;
using System.Collections.ObjectModel;
using System.Net.Http.Json;
using System.Text.Json;
using Telerik.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.Barcode;

namespace MelnoRen;

public partial class SolicitarVehiculo : ContentPage
{
    /// <summary>
    /// Starts empty and is replaced whole by AsignarIps, but only when the service returns at least
    /// one IPS.
    /// </summary>
    ObservableCollection<IPSNuevo> listaIps = new();
    /// <summary>
    /// Full staff list for the chosen IPS. TxtCedula_TextChanged filters from it and does nothing
    /// while it is still null.
    /// </summary>
    ObservableCollection<Profesional> funcionarios;
    /// <summary>
    /// Rebuilt from scratch on each text change and shown in cboFuncionario in place of the full
    /// list.
    /// </summary>
    ObservableCollection<Profesional> cedulaFiltrados;
    /// <summary>
    /// Its idIPS becomes the id_ips field of the request posted by btnSolicitar_Clicked.
    /// </summary>
    IPSNuevo ipsSeleccionada;
    ApiService api;

    RadTabView tabView;
    RadComboBox cboIps;
    RadAutoComplete cboFuncionario;
    RadEntry txtCedula;
    RadButton btnConfirmar;
    TabViewItem hdrConfirmar;
    RadEntry txtCelular;
    RadComboBox cboPrograma;
    RadComboBox cboProfesion;
    RadButton btnSolicitar;
    RadButton btnRecargar;
    TabViewItem hdrVerQr;
    Label lblMensaje;
    Label lblDatos;
    RadBarcode qrCode;
    Label lblQr;
    RadEntry txtBuscar;
    DatePicker fechaFiltro;
    RadButton btnLimpiarBusqueda;
    RadButton btnActualizar;
    Label lblCantidadSolicitudes;
    Label lblEmptyRecientes;
    CollectionView ContenedorSolicitudesRecientes;
    Label lblCantidadPasadas;
    Label lblEmptySolicitudesPasadas;
    CollectionView ContenedorSolicitudesPasadas;

    /// <summary>
    /// Being async void, callers cannot await it, so cboIps is filled some time after the call
    /// returns. A null or empty result leaves the previous list and combo unchanged. Setting
    /// SelectedIndex to 0 selects the first IPS, which can raise the SelectionChanged handler wired
    /// in InitializeComponent.
    /// </summary>
    private async void AsignarIps()
    {
        var listaResultado = await api.GetListaResultadoIps();
        if (listaResultado != null)
        {
            var primeraIps = listaResultado.FirstOrDefault();
            if (primeraIps != null)
            {
                listaIps = listaResultado;
                cboIps.ItemsSource = listaIps;
                cboIps.SelectedIndex = 0;
            }
        }
    }
    /// <summary>
    /// ips must be non-null because idIPS is read before the call. A null result keeps the previous
    /// staff list and selection.
    /// </summary>
    private async void cargarFuncionariosPorIps(IPSNuevo ips)
    {
        var funcionariosIpsResultados = await api.GetFuncionariosPorIps(ips.idIPS);
        if (funcionariosIpsResultados != null)
        {
            funcionarios = funcionariosIpsResultados;
            cboFuncionario.ItemsSource = funcionarios;
            cboFuncionario.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Matching works both ways on substrings. Typing "123" keeps documents 12345 and 9123, while
    /// typing "1234567" also keeps document 123. Empty text keeps every staff member, since every
    /// string contains "".
    /// </summary>
    private void TxtCedula_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (funcionarios == null)
        {
            return;
        }
        string entryCedula = e.NewTextValue;
        cedulaFiltrados = new(funcionarios.Where(x => entryCedula.Contains(x.documento.ToString()) || x.documento.ToString().Contains(entryCedula)));
        cboFuncionario.ItemsSource = cedulaFiltrados;

    }


    private async void cargarProgramaNuevo(TabViewItem contenido)
    {
        // Expects the tab content to be a StackLayout whose borders hold the combo with this
        // StyleId.
        var bordes = (contenido.Content as StackLayout).Children.OfType<RadBorder>().Select(b => b.Content);

        // Encuentra el ComboBox en los bordes
        RadComboBox cboDestino = bordes.OfType<RadComboBox>().FirstOrDefault(c => c.StyleId == "cboPrograma");
        // Five program names are dropped by exact, case-sensitive comparison. Any other spelling
        // stays in the list.
        var listaNueva = (await api.GetProgramas()).Where(x =>
            x.Nombre != "AIPD" && x.Nombre != "PBIS" && x.Nombre != "SALUD RURAL" && x.Nombre != "SALUD A TU CASA"
            && x.Nombre != "CONTROL COMUNITARIO").ToList();

        // Llena el ComboBox con la primera colección
        cboDestino.ItemsSource = listaNueva;
        // Clearing the selection forces the user to choose a program instead of inheriting a
        // previous one.
        cboDestino.SelectedItem = null;


    }

    /// <summary>
    /// Finds its combo the same way as cargarProgramaNuevo, by StyleId "cboProfesion", and shows
    /// the professions unfiltered.
    /// </summary>
    private async void cargarProfesionNuevo(TabViewItem contenido)
    {
        var bordes = (contenido.Content as StackLayout).Children.OfType<RadBorder>().Select(b => b.Content);

        // Encuentra el ComboBox en los bordes
        RadComboBox cboDestino = bordes.OfType<RadComboBox>().FirstOrDefault(c => c.StyleId == "cboProfesion");
        var listaNueva = await api.GetProfesiones(); 



        // Llena el ComboBox con la primera colección
        cboDestino.ItemsSource = listaNueva;
        cboDestino.SelectedItem = null;
    }

    /// <summary>
    /// VerificarToken is awaited first, so the token check completes before the saved request is
    /// read.
    /// </summary>
    private async void verificarSolicitud()
    {
        await VerificarToken();

        var pestana = pestanaSeleccionada();

        StackLayout contenido = (StackLayout)pestana.Content;
        // Every tab's first child is its header, a Frame around a Grid.
        Grid gridEncabezado = (Grid)((Frame)contenido.Children[0]).Content;
        // The key is written only after the server accepts a request in btnSolicitar_Clicked. With
        // no saved request, the grid of the current tab's header is hidden instead.
        if (Preferences.ContainsKey("DatosSolicitudVehiculo"))
        {
            var solicitudGuardadaJson = Preferences.Get("DatosSolicitudVehiculo", null);
            SolicitudVehiculoQrRapido solicitudGuardada = JsonConversor.JsonAClase<SolicitudVehiculoQrRapido>(solicitudGuardadaJson);
            if (solicitudGuardada != null)
            {
                // A new client is used only for this status query and is disposed when the method
                // ends. GetFromJsonAsync throws on a non-success status code, which skips the rest
                // of this block.
                using var clienteEstado = new HttpClient();
                var informe = await clienteEstado.GetFromJsonAsync<ResultadoSolicitudVehiculo>(
                    "https://sci.example/ReportesvvE/v05/ws/v1.2/informe_vehiculo_personal.php?");

                if (informe != null)
                {
                    // Children of the QR layout are read by position, so inserting or reordering
                    // them shifts every cast below.
                    Grid gridQr = (Grid)tabView.Items[2].Content;
                    StackLayout stackLayoutQr = (StackLayout)gridQr.Children[0];
                    Grid grid = (Grid)stackLayoutQr.Children[0];
                    grid.IsVisible = true;

                    Label datosSolicitud = (Label)stackLayoutQr.Children[2];
                    datosSolicitud.Text = informe.nombre.ToString();

                    Label datosConductor = (Label)stackLayoutQr.Children[4];
                    datosConductor.Text = informe.nombre_conductor.ToString();

                    RadBarcode codigoQr = (RadBarcode)stackLayoutQr.Children[5];
                    codigoQr.Symbology = new QRCode();
                    codigoQr.Value = solicitudGuardada.qrVehiculo;
                    Label textoQr = (Label)stackLayoutQr.Children[6];



                    // Each status code selects its own message: "1" in process, "5" approved, "3"
                    // rejected. Any other value shows the generic QR caption.
                    var estado = informe.estado;
                    switch (estado)
                    {
                        case "1":
                            textoQr.Text = """
                            La solicitud se encuentra en proceso
                            Gestionado por:
                            """;
                            break;
                        case "5":
                            textoQr.Text = """
                            La solicitud ha sido aprobada
                            Gestionado por:
                            """;
                            break;
                        case "3":
                            textoQr.Text = """
                            La solicitud ha sido rechazada
                            Gestionado por:
                            """;
                            break;
                        default:
                            textoQr.Text = """
                            Código QR para mostrar
                            al agente en tránsito
                            """;
                            break;
                    }

                    // Only an approved request reveals the staff labels and the current tab's
                    // second child. Any other status hides the first two children of the header
                    // grid instead.
                    if (estado.Equals("5"))
                    {
                        Label datosFuncionario = (Label)stackLayoutQr.Children[1];
                        datosFuncionario.IsVisible = true;
                        Label funcionario = (Label)stackLayoutQr.Children[3];
                        funcionario.IsVisible = true;
                        funcionario.Text = informe.nombre_usuario_solicitante.ToString();

                        RadBorder qrBorde = (RadBorder)contenido.Children[1];
                        qrBorde.IsVisible = true;
                    }
                    else
                    {
                        RadBarcode qrcode = (RadBarcode)gridEncabezado.Children[0];
                        Label qrMarca = (Label)gridEncabezado.Children[1];
                        qrcode.IsVisible = false; 
                        qrMarca.IsVisible= false; 


                    }

                }
                // Switches to the third tab whenever a saved request deserializes, even if the
                // status query returned null.
                tabView.SelectedIndex = 2;
            }



        }
        else
        {
            gridEncabezado.IsVisible = false;
        }


    }

    /// <summary>
    /// Downloads the paged staff list, then returns the first entry whose document equals the
    /// parsed number and whose phone matches exactly. Text that is not an integer, such as "12a",
    /// returns null, but only after the download.
    /// </summary>
    private async Task<Profesional> AsignarDatosFuncionario(string cedula, string celular)
    {
        var listaFuncionarios = await api.LLamarPaginadoFuncionarios();
        var lista = listaFuncionarios.filasFuncionarios;
        if (!int.TryParse(cedula, out var documento))
        {
            return null;
        }
        var datosFuncionario = lista.Where(x => x.documento.Equals(documento) && x.celular == celular).FirstOrDefault();

        return datosFuncionario;
    }


    /// <summary>
    /// All three combos must have a selection. Each SelectedItem is cast with as and then
    /// dereferenced, and this happens before the try block.
    /// </summary>
    private async void btnSolicitar_Clicked(object sender, EventArgs e)
    {
        var pestanaConfirmar = pestanaSeleccionada();

        StackLayout contenidoConfirmar = (StackLayout)pestanaConfirmar.Content;

        var funcionarioSeleccionado = cboFuncionario.SelectedItem as Profesional;
        var programaFuncionarioSeleccionado = (cboPrograma.SelectedItem as Programa).CodPrograma.ToString();
        var profesion = (cboProfesion.SelectedItem as Profesion).cargo;


        var SolicitudVehiculoRequest = new DatosSolicitudVehiculo
        {
            nombre_programa = programaFuncionarioSeleccionado,
            documento = funcionarioSeleccionado.documento.ToString(),
            nombre_funcionario = funcionarioSeleccionado.nombres + " " + funcionarioSeleccionado.apellidos,
            celular_funcionario = funcionarioSeleccionado.celular,
            cargo = profesion,
            id_ips = ipsSeleccionada.idIPS.ToString(),
            usuario_solicitante = "10000001",

        };



        // Serialized with System.Text.Json defaults, so the JSON keys match the property names
        // exactly as written.
        var jsonData = JsonSerializer.Serialize(SolicitudVehiculoRequest);
        var url = "https://sci.example/ReportesvvE/v05/ws/solicitud_vehiculo_personal.php?";

        using var httpClient = new HttpClient();
        var content = new StringContent(jsonData, System.Text.Encoding.UTF8, "application/json");

        try
        {
            using var response = await httpClient.PostAsync(url, content);
            // A non-success status shows no message, but the finally block still clears the form.
            if (response.IsSuccessStatusCode)
            {
                var resultado = JsonSerializer.Deserialize<ResultadoSolicitudVehiculo>(await response.Content.ReadAsStringAsync());
                // Only codigo "1" counts as accepted. Only then is the request saved to
                // Preferences and the QR tab selected.
                if (resultado.codigo.Equals("1"))
                {
                    Label label = (Label)contenidoConfirmar.Children[4];
                    label.Text = "Solicitud de Vehiculo Exitosa\nEspere la respuesta";

                    // Only qrVehiculo carries data: the posted request as JSON, which
                    // verificarSolicitud later uses as the QR value.
                    SolicitudVehiculoQrRapido SolicitudVehiculoQrRapido = new()
                    {
                        documento = "",
                        idTipoVictima = "",
                        enviarQr = "",
                        tipoIdentificacionVictima = "",
                        nombres = "",
                        apellidos = "",
                        fechaNacimeinto = "",
                        celularVictima = "",
                        telFijoVictima = "",
                        idViaLlegada = "",
                        idEps = "",
                        qrVehiculo = JsonConversor.ClaseAJson(SolicitudVehiculoRequest),
                        idUser = "10000001",
                        token = "10000001",
                        res_prelim = "prueba-desde-movil",
                    };
                    Preferences.Set("DatosSolicitudVehiculo", JsonConversor.ClaseAJson(SolicitudVehiculoQrRapido));

                    tabView.SelectedIndex = 2;
                }
                else
                {
                    Label label = (Label)contenidoConfirmar.Children[4];
                    label.Text = "Solicitud fallida\nComunicate con Sistemas LLamando al 018000 000000 o 3000000000";
                }

            }
        }
        catch (Exception)
        {
        }
        finally
        {
            // Runs after success, failure and exceptions alike, so any retry needs every field
            // chosen again.
            cboPrograma.SelectedItem = null;
            cboProfesion.SelectedItem = null;
            txtCedula.Text = "";
            cboIps.SelectedItem = null;
            cboFuncionario.SelectedItem = null;
        }


    }



    /// <summary>
    /// Looks up the tab view through the name scope registered at the end of InitializeComponent
    /// and returns the item at SelectedIndex. An index of -1 would make the lookup throw.
    /// </summary>
    private TabViewItem pestanaSeleccionada()
    {
        var tabview = (RadTabView)this.FindByName("tabView");
        var indice = tabview.SelectedIndex;
        return tabview.Items[indice];
    }

    /// <summary>
    /// Adds tabs in a fixed order: Solicitar 0, Confirmar 1, Ver QR 2, Mis Solicitudes 3. Code
    /// elsewhere uses index 2 for the QR tab. Every tab is a StackLayout whose first child is the
    /// Frame from CrearEncabezado. The name scope is registered last, so FindByName works only
    /// after this method returns.
    /// </summary>
    private void InitializeComponent()
    {
        var verdeEncabezado = Color.FromArgb("#80B92A");
        var verdeBoton = Color.FromArgb("#80C216");

        Frame CrearEncabezado(params ColumnDefinition[] columnas)
        {
            var gridEncabezado = new Grid();
            foreach (var columna in columnas)
            {
                gridEncabezado.ColumnDefinitions.Add(columna);
            }
            var titulo = new Label
            {
                Text = "SOLICITUD DE VEHÍCULO PARA PROFESIONAL\n Salud en Casa",
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Colors.White,
                FontSize = 15,
                Margin = new Thickness(20, 0, 0, 0),
            };
            Grid.SetRow(titulo, 0);
            Grid.SetColumn(titulo, 1);
            gridEncabezado.Children.Add(titulo);
            return new Frame
            {
                BackgroundColor = verdeEncabezado,
                Padding = new Thickness(20),
                BorderColor = Colors.Transparent,
                Content = gridEncabezado,
            };
        }

        RadBorder CrearBorde(View contenidoBorde, Thickness grosor) => new RadBorder
        {
            BorderColor = Colors.White,
            CornerRadius = new Thickness(10),
            BorderThickness = grosor,
            Margin = new Thickness(20, 30),
            Content = contenidoBorde,
        };

        Label CrearTexto(string texto, double tamano) => new Label
        {
            Text = texto,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Colors.White,
            FontSize = tamano,
        };

        tabView = new RadTabView { StyleId = "tabView", AutomationId = "tabView" };
        tabView.SelectionChanged += tabView_SelectionChanged;
        var estiloItemEncabezado = new Style(typeof(TabViewHeaderItem));
        estiloItemEncabezado.Setters.Add(new Setter { Property = TabViewHeaderItem.TextColorProperty, Value = Colors.White });
        tabView.HeaderItemStyle = estiloItemEncabezado;
        var estiloEncabezado = new Style(typeof(TabViewHeader));
        estiloEncabezado.Setters.Add(new Setter { Property = TabViewContentBase.BackgroundColorProperty, Value = Colors.Black });
        estiloEncabezado.Setters.Add(new Setter { Property = TabViewContentBase.BorderColorProperty, Value = Colors.White });
        tabView.HeaderStyle = estiloEncabezado;

        // Pestaña para solicitar el vehículo
        cboIps = new RadComboBox
        {
            StyleId = "cboIps",
            HeightRequest = 40,
            BackgroundColor = Colors.Black,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Placeholder = "IPS",
            PlaceholderColor = Colors.White,
            IsEditable = false,
            IsClearButtonVisible = false,
            Margin = new Thickness(20, 0, 20, 0),
            TextColor = Colors.White,
            DropDownBorderColor = Colors.White,
            DropDownBackgroundColor = Colors.Black,
        };
        cboIps.ItemTemplate = CreateIpsNombreTemplate();
        cboIps.SetValue(ComboBoxHelper.AutoWidthEnabledProperty, true);
        cboIps.SetValue(RadBorder.BorderColorProperty, Colors.Black);
        cboIps.SelectionChanged += cboIps_SelectionChanged;

        cboFuncionario = new RadAutoComplete
        {
            StyleId = "cboFuncionario",
            HeightRequest = 40,
            Placeholder = "Funcionario",
            PlaceholderColor = Colors.White,
            BackgroundColor = Colors.Black,
            TextSearchPath = "NombreCompletoProfesional",
            IsClearButtonVisible = false,
            Margin = new Thickness(20, 0, 20, 0),
            TextColor = Colors.White,
            SuggestionViewBorderColor = Colors.Black,
            SuggestionViewBackgroundColor = Colors.Black,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };
        cboFuncionario.SuggestionItemTemplate = CrearPlantillaNombreProfesional();
        cboFuncionario.SetValue(ComboBoxHelper.AutoWidthEnabledProperty, true);
        cboFuncionario.SetValue(RadBorder.BorderColorProperty, Colors.Black);
        cboFuncionario.SuggestionItemSelected += cboFuncionario_SuggestionItemSelected;

        txtCedula = new RadEntry
        {
            StyleId = "txtCedula",
            Margin = new Thickness(20, 0),
            Keyboard = Keyboard.Numeric,
            TextColor = Colors.White,
            Placeholder = "Documento",
            PlaceholderColor = Colors.White,
            BackgroundColor = Colors.Black,
            FontSize = 16,
        };

        btnConfirmar = new RadButton
        {
            StyleId = "btnConfirmar",
            Text = "Confirmar Datos",
            Margin = new Thickness(20, 0),
            BackgroundColor = verdeBoton,
            TextColor = Colors.White,
            FontAttributes = FontAttributes.Bold,
            FontSize = 18,
            CornerRadius = 15,
            HeightRequest = 50,
        };
        btnConfirmar.Clicked += RadButton_Clicked;

        var contenidoSolicitar = new StackLayout
        {
            BackgroundColor = Colors.Black,
            HeightRequest = 1000,
        };
        contenidoSolicitar.Children.Add(CrearEncabezado(new ColumnDefinition { Width = GridLength.Star }));
        contenidoSolicitar.Children.Add(CrearBorde(cboIps, new Thickness(0, 1, 0, 1)));
        contenidoSolicitar.Children.Add(CrearBorde(cboFuncionario, new Thickness(0, 1, 0, 1)));
        contenidoSolicitar.Children.Add(CrearBorde(txtCedula, new Thickness(0, 1)));
        var contenedorBoton = new StackLayout { Margin = new Thickness(70, 30) };
        contenedorBoton.Children.Add(btnConfirmar);
        contenidoSolicitar.Children.Add(contenedorBoton);

        tabView.Items.Add(new TabViewItem
        {
            HeaderText = "Solicitar Vehiculo",
            Content = contenidoSolicitar,
        });

        // Pestaña para confirmar los datos
        txtCelular = new RadEntry
        {
            StyleId = "txtCelular",
            Margin = new Thickness(20, 0),
            Keyboard = Keyboard.Numeric,
            TextColor = Colors.White,
            Placeholder = "Celular",
            PlaceholderColor = Colors.White,
            BackgroundColor = Colors.Black,
            FontSize = 16,
        };

        cboPrograma = new RadComboBox
        {
            StyleId = "cboPrograma",
            HeightRequest = 40,
            Placeholder = "Programa",
            PlaceholderColor = Colors.White,
            IsEditable = false,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            IsClearButtonVisible = false,
            Margin = new Thickness(20, 0, 20, 0),
            TextColor = Colors.White,
            BackgroundColor = Colors.Black,
            DropDownBorderColor = Colors.Black,
            DropDownBackgroundColor = Colors.Black,
            DisplayMemberPath = "Nombre",
        };
        cboPrograma.ItemTemplate = new DataTemplate(LoadSubProgramaTemplate);
        cboPrograma.SetValue(RadBorder.BorderColorProperty, Colors.Black);

        cboProfesion = new RadComboBox
        {
            StyleId = "cboProfesion",
            HeightRequest = 40,
            Placeholder = "Profesion",
            PlaceholderColor = Colors.White,
            IsEditable = false,
            IsClearButtonVisible = false,
            Margin = new Thickness(20, 0, 20, 0),
            TextColor = Colors.White,
            BackgroundColor = Colors.Black,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            DropDownBorderColor = Colors.Black,
            DropDownBackgroundColor = Colors.Black,
        };
        cboProfesion.SetValue(RadBorder.BorderColorProperty, Colors.Black);

        btnSolicitar = new RadButton
        {
            StyleId = "btnSolicitar",
            Text = "Solicitar Vehiculo",
            CornerRadius = 15,
            FontSize = 18,
            Margin = new Thickness(70, 30),
            BackgroundColor = verdeBoton,
        };
        btnSolicitar.Clicked += btnConfirmar_Clicked;

        btnRecargar = new RadButton
        {
            StyleId = "btnRecargar",
            Text = "Recargar Programa y Profesion",
            CornerRadius = 15,
            FontSize = 18,
            Margin = new Thickness(50, 0),
            BackgroundColor = verdeBoton,
        };
        btnRecargar.Clicked += btnRecargar_Clicked;

        var contenidoConfirmar = new StackLayout
        {
            BackgroundColor = Colors.Black,
            HeightRequest = 1000,
        };
        contenidoConfirmar.Children.Add(CrearEncabezado(new ColumnDefinition { Width = GridLength.Star }));
        contenidoConfirmar.Children.Add(CrearBorde(txtCelular, new Thickness(0, 1)));
        contenidoConfirmar.Children.Add(CrearBorde(cboPrograma, new Thickness(0, 1, 0, 1)));
        contenidoConfirmar.Children.Add(CrearBorde(cboProfesion, new Thickness(0, 1, 0, 1)));
        contenidoConfirmar.Children.Add(btnSolicitar);
        contenidoConfirmar.Children.Add(btnRecargar);

        hdrConfirmar = new TabViewItem
        {
            HeaderText = "Confirmar Datos",
            Content = contenidoConfirmar,
        };
        tabView.Items.Add(hdrConfirmar);

        // Pestaña para ver el código QR
        lblMensaje = CrearTexto("", 18);
        lblMensaje.StyleId = "lblMensaje";
        lblDatos = CrearTexto("", 18);
        lblDatos.StyleId = "lblDatos";
        qrCode = new RadBarcode
        {
            StyleId = "qrCode",
            HeightRequest = 300,
            WidthRequest = 300,
            Symbology = new QRCode { SizingMode = SizingMode.Stretch },
        };
        lblQr = CrearTexto("", 18);
        lblQr.StyleId = "lblQr";

        var contenidoQr = new StackLayout { BackgroundColor = Colors.Black };
        contenidoQr.Children.Add(CrearEncabezado(
            new ColumnDefinition { Width = new GridLength(20) },
            new ColumnDefinition { Width = GridLength.Auto }));
        contenidoQr.Children.Add(CrearTexto("Datos Conductor", 22));
        contenidoQr.Children.Add(lblMensaje);
        contenidoQr.Children.Add(CrearTexto("Datos Funcionario", 22));
        contenidoQr.Children.Add(lblDatos);
        contenidoQr.Children.Add(qrCode);
        contenidoQr.Children.Add(lblQr);

        hdrVerQr = new TabViewItem
        {
            HeaderText = "Ver QR",
            Content = contenidoQr,
        };
        tabView.Items.Add(hdrVerQr);

        // Pestaña para ver las solicitudes del profesional
        txtBuscar = new RadEntry
        {
            StyleId = "txtBuscar",
            Margin = new Thickness(20, 0),
            TextColor = Colors.White,
            Placeholder = "Buscar",
            PlaceholderColor = Colors.White,
            BackgroundColor = Colors.Black,
            FontSize = 16,
        };
        txtBuscar.TextChanged += OnBuscarTextChanged;

        fechaFiltro = new DatePicker
        {
            StyleId = "fechaFiltro",
            Date = null,
            Margin = new Thickness(20, 0),
            TextColor = Colors.White,
            BackgroundColor = Colors.Black,
        };
        fechaFiltro.DateSelected += OnFechaCambio;

        btnLimpiarBusqueda = new RadButton
        {
            StyleId = "btnLimpiarBusqueda",
            Text = "Limpiar Busqueda",
            IsVisible = false,
            CornerRadius = 15,
            FontSize = 18,
            Margin = new Thickness(70, 10),
            BackgroundColor = verdeBoton,
        };
        btnLimpiarBusqueda.Clicked += OnLimpiarBusqueda;

        btnActualizar = new RadButton
        {
            StyleId = "btnActualizar",
            Text = "Actualizar",
            CornerRadius = 15,
            FontSize = 18,
            Margin = new Thickness(70, 10),
            BackgroundColor = verdeBoton,
        };
        btnActualizar.Clicked += OnActualizar;

        CollectionView CrearListaSolicitudes(string nombre) => new CollectionView
        {
            StyleId = nombre,
            ItemTemplate = new DataTemplate(() =>
            {
                var lblSolicitud = CrearTexto("", 16);
                lblSolicitud.SetBinding(Label.TextProperty, new Binding("NUConsecutivo", stringFormat: "Solicitud #{0}"));
                var lblFecha = CrearTexto("", 16);
                lblFecha.SetBinding(Label.TextProperty, new Binding("FechaHoraSalidaDeseada", stringFormat: "{0:yyyy-MM-dd HH:mm}"));
                var lblEstado = CrearTexto("", 16);
                lblEstado.SetBinding(Label.TextProperty, "NOM_ESTADO");
                var lblOrigen = CrearTexto("", 16);
                lblOrigen.SetBinding(Label.TextProperty, "DireccionOrigen");
                var btnDetalle = new Button { Text = "Ver Detalle", BackgroundColor = verdeBoton, Margin = new Thickness(70, 5) };
                btnDetalle.Clicked += OnIrDetalleClick;
                var item = new StackLayout { Margin = new Thickness(0, 10) };
                item.Children.Add(lblSolicitud);
                item.Children.Add(lblFecha);
                item.Children.Add(lblEstado);
                item.Children.Add(lblOrigen);
                item.Children.Add(btnDetalle);
                return item;
            }),
        };

        lblCantidadSolicitudes = CrearTexto("0", 18);
        lblCantidadSolicitudes.StyleId = "lblCantidadSolicitudes";
        lblEmptyRecientes = CrearTexto("No hay solicitudes este mes", 16);
        lblEmptyRecientes.StyleId = "lblEmptyRecientes";
        ContenedorSolicitudesRecientes = CrearListaSolicitudes("ContenedorSolicitudesRecientes");
        lblCantidadPasadas = CrearTexto("0", 18);
        lblCantidadPasadas.StyleId = "lblCantidadPasadas";
        lblEmptySolicitudesPasadas = CrearTexto("No hay solicitudes pasadas", 16);
        lblEmptySolicitudesPasadas.StyleId = "lblEmptySolicitudesPasadas";
        ContenedorSolicitudesPasadas = CrearListaSolicitudes("ContenedorSolicitudesPasadas");

        var contenidoSolicitudes = new StackLayout { BackgroundColor = Colors.Black };
        contenidoSolicitudes.Children.Add(CrearEncabezado(new ColumnDefinition { Width = GridLength.Star }));
        contenidoSolicitudes.Children.Add(CrearBorde(txtBuscar, new Thickness(0, 1)));
        contenidoSolicitudes.Children.Add(CrearBorde(fechaFiltro, new Thickness(0, 1)));
        contenidoSolicitudes.Children.Add(btnLimpiarBusqueda);
        contenidoSolicitudes.Children.Add(btnActualizar);
        contenidoSolicitudes.Children.Add(CrearTexto("Solicitudes del Mes", 22));
        contenidoSolicitudes.Children.Add(lblCantidadSolicitudes);
        contenidoSolicitudes.Children.Add(lblEmptyRecientes);
        contenidoSolicitudes.Children.Add(ContenedorSolicitudesRecientes);
        contenidoSolicitudes.Children.Add(CrearTexto("Solicitudes Pasadas", 22));
        contenidoSolicitudes.Children.Add(lblCantidadPasadas);
        contenidoSolicitudes.Children.Add(lblEmptySolicitudesPasadas);
        contenidoSolicitudes.Children.Add(ContenedorSolicitudesPasadas);

        tabView.Items.Add(new TabViewItem
        {
            HeaderText = "Mis Solicitudes",
            Content = contenidoSolicitudes,
        });

        var contenedor = new VerticalStackLayout();
        contenedor.Children.Add(tabView);
        Content = contenedor;

        Microsoft.Maui.Controls.Internals.INameScope nombres = new Microsoft.Maui.Controls.Internals.NameScope();
        Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, nombres);
        nombres.RegisterName("tabView", tabView);
        nombres.RegisterName("cboIps", cboIps);
        nombres.RegisterName("cboFuncionario", cboFuncionario);
        nombres.RegisterName("txtCedula", txtCedula);
        nombres.RegisterName("btnConfirmar", btnConfirmar);
        nombres.RegisterName("hdrConfirmar", hdrConfirmar);
        nombres.RegisterName("txtCelular", txtCelular);
        nombres.RegisterName("cboPrograma", cboPrograma);
        nombres.RegisterName("cboProfesion", cboProfesion);
        nombres.RegisterName("btnSolicitar", btnSolicitar);
        nombres.RegisterName("btnRecargar", btnRecargar);
        nombres.RegisterName("hdrVerQr", hdrVerQr);
        nombres.RegisterName("lblMensaje", lblMensaje);
        nombres.RegisterName("lblDatos", lblDatos);
        nombres.RegisterName("qrCode", qrCode);
        nombres.RegisterName("lblQr", lblQr);
        nombres.RegisterName("txtBuscar", txtBuscar);
        nombres.RegisterName("fechaFiltro", fechaFiltro);
        nombres.RegisterName("btnLimpiarBusqueda", btnLimpiarBusqueda);
        nombres.RegisterName("btnActualizar", btnActualizar);
        nombres.RegisterName("lblCantidadSolicitudes", lblCantidadSolicitudes);
        nombres.RegisterName("lblEmptyRecientes", lblEmptyRecientes);
        nombres.RegisterName("ContenedorSolicitudesRecientes", ContenedorSolicitudesRecientes);
        nombres.RegisterName("lblCantidadPasadas", lblCantidadPasadas);
        nombres.RegisterName("lblEmptySolicitudesPasadas", lblEmptySolicitudesPasadas);
        nombres.RegisterName("ContenedorSolicitudesPasadas", ContenedorSolicitudesPasadas);
    }

}
