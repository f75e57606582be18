/*
 * Runs a screen where a user picks a clinic (IPS), then a staff member with scheduled shift
 * services at it, confirms that member by typing their document, chooses profession, program and a
 * phone number, and asks for a vehicle assignment. Control passes through the event handlers in
 * that order. The clinic combo is filled by cargarIps, its selection fills the staff autocomplete,
 * the document button loads the profession and program lists, and btnConfirmar sends the request.
 * The selected member lives in the shared field data. The login token and the chosen clinic are
 * kept in Preferences, and a successful request stores its results there before switching to the
 * QR page.
 */
using Microsoft.Maui.Storage;
using System.Text.Json;
using MelnoRen.Controls;
using MelnoRen.Data;
using MelnoRen.Data.Interfaces;
using MelnoRen.Data.Model.Local;
using MelnoRen.Data.Model.Parameters;
using MelnoRen.Data.Model.Result;
using MelnoRen.Data.Services;
using Telerik.Maui.Controls.AutoComplete;

namespace MelnoRen;

public partial class SolicitarVehiculo : ContentPage
{
    private ILoginConductor _loginConductorService;
    private IIpssService _IpssService;
    private IServicioDatosAdicionalesService _ServiciosDatosAdicionalesService;
    private IProfesionesService _ProfesionesService;
    private IUsuarioPasajeroPorDocumentoService _UsuariosPorDocumentoService;
    private IProgramaService _ProgramaService;
    private IServiciosMidenexTurnosService _ServiciosMidenexTurnosService;
    private IConductorVehiculoService _ConductorVehiculoService;
    /// <summary>
    /// Filled by cargarProfesion and cargarPrograma. btnConfirmar scans them to turn combo text
    /// back into Ids, so they must be loaded before confirming.
    /// </summary>
    private List<Profesiones> resultProfesiones;
    private List<Programas> resultProgramas;

    HttpClient _client;
    /// <summary>
    /// Both programa and profesion first hold a list index, or -1 for no match, for preselection.
    /// btnConfirmar then reuses them for the chosen Id before sending it.
    /// </summary>
    int programa;
    int profesion;

    JsonSerializerOptions _serializerOptions;
    /// <summary>
    /// Set when a clinic is picked. btnConfirmar declares its own local ips, read back from
    /// Preferences, instead of using this field.
    /// </summary>
    IPSs ips;

    /// <summary>
    /// The staff member picked in cboFuncionario, or null if none. It gates the second tab and
    /// supplies every profesional field of the request.
    /// </summary>
    ResultServiciosDatosAdicionales data;

    public SolicitarVehiculo(ILoginConductor loginConductor,IIpssService ipssService,
        IServicioDatosAdicionalesService servicioDatosAdicionalesService,
        IConductorVehiculoService conductorVehiculoService,
        IProfesionesService profesionesService,
        IUsuarioPasajeroPorDocumentoService usuariosPorDocumentoService,
        IProgramaService programaService,
        IServiciosMidenexTurnosService serviciosMidenexTurnosService)
    {
        // The same options serialize the IPS into Preferences and deserialize it in btnConfirmar,
        // so the camelCase naming matches both ways.
        _serializerOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            WriteIndented = true
        };
        InitializeComponent();

        NavigationPage.SetHasNavigationBar(this, false);
        _loginConductorService = loginConductor;
        _IpssService = ipssService;
        _ServiciosDatosAdicionalesService = servicioDatosAdicionalesService;
        _ProfesionesService = profesionesService;
        _UsuariosPorDocumentoService = usuariosPorDocumentoService;
        _ProgramaService = programaService;
        _ServiciosMidenexTurnosService = serviciosMidenexTurnosService;
        _ConductorVehiculoService = conductorVehiculoService;

        // Not awaited, so the constructor returns before the clinic list arrives and the combo
        // fills later.
        cargarIps();
    }

    private async void cargarIps()
    {
        // Logs in with a fixed document and pin 0 and keeps the token under "Token". If the login
        // returns null, the clinic combo is never filled.
        var resultConductor = await _loginConductorService.LoginConductor(new PLoginConductor() { Documento = "<DOCUMENTO_CONDUCTOR>", Pin = 0 });
        if (resultConductor != null)
        {
            Preferences.Default.Set("Token", resultConductor.Token);
            var items = await _IpssService.GetIpss();
            // The path comes first: a new ItemsSource starts ComboBoxHelper's measuring, which reads it.
            cboIps.DisplayMemberPath = "IpsNombre";
            cboIps.ItemsSource = items;
        }
    }

    /// <summary>
    /// Signs the driver in again when no token is stored.
    /// </summary>
    private async Task VerificarToken()
    {
        // Get returns "" when the key is absent, so a missing token and an empty one both trigger
        // a new login.
        if (String.IsNullOrEmpty(Preferences.Default.Get("Token", "")))
        {
            var resultConductor = await _loginConductorService.LoginConductor(new PLoginConductor() { Documento = "<DOCUMENTO_CONDUCTOR>", Pin = 0 });
            if (resultConductor != null)
            {
                Preferences.Default.Set("Token", resultConductor.Token);
            }
        }
    }

    /// <summary>
    /// Accepts the picked member only when the typed document equals data.DocumentoProfesional
    /// exactly. Any exception thrown here is swallowed and the page stays on the first tab.
    /// </summary>
    private async void RadButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            cboFuncionario.Unfocus();
            if (data != null)
            {
                if (String.IsNullOrEmpty(txtCedula.Text) || data.DocumentoProfesional != txtCedula.Text)
                {
                    await DisplayAlert("Error", "El documento ingresado no corresponde", "Aceptar");
                }
                else
                {
                    // The accepted professional is the one whose requests the page lists.
                    Application.Current.Resources["ProfesionalActual"] = new Models.ProfesionalClass { FK_Persona = data.Servicio.UsuarioPasajeroId, NombreCompleto = data.NombreCompletoProfesional };
                    // Moves to the second tab. tabView_SelectionChanged lets this through only
                    // because data is non-null at this point.
                    hdrConfirmar.IsSelected = true;
                    // Profession is loaded before program. Both read data, which must stay set
                    // until they finish.
                    await cargarProfesion();
                    await cargarPrograma();
                }
            }
            else
            {
                await DisplayAlert("Error","Por favor seleccione un funcionario","Aceptar");
            }
        }
        catch (Exception)
        {
            return;
        }
    }

    private void cboFuncionario_SuggestionItemSelected(object sender, SuggestionItemSelectedEventArgs e)
    {
        data = (ResultServiciosDatosAdicionales)e.DataItem;
        // Clearing the document box makes the user retype the document for each newly chosen
        // member before RadButton_Clicked accepts it.
        txtCedula.Text = string.Empty;

    }

    private async void cboIps_SelectionChanged(object sender, Telerik.Maui.Controls.ComboBoxSelectionChangedEventArgs e)
    {
        // Cleared before the await so staff from the previous clinic can't be picked while the new
        // list loads. It stays null if the new list is empty.
        cboFuncionario.ItemsSource = null;
        ips = (IPSs)cboIps.SelectedItem;
        var serializedItem = JsonSerializer.Serialize(ips, _serializerOptions);
        // btnConfirmar reads CicloCorto and CicloLargo back from this stored copy to choose the
        // request type.
        Preferences.Default.Set("ips", serializedItem);
        var serviciosDatosAdicionales = await _ServiciosDatosAdicionalesService.PostLeeProfesionalesEnTurnosServiciosProgramados(new PPostLeeProfesionalesEnTurnosServiciosProgramados() { IpsId = ips.Id });
        // The fixed test professional belongs to the test clinic (Id 10) and is offered there only.
        if (serviciosDatosAdicionales != null && ips.Id == 10)
        {
            serviciosDatosAdicionales.Add(new ResultServiciosDatosAdicionales() { ApellidosProfesional = "PEREZ RUIZ", DocumentoProfesional = "1000000001", Id = 409655, IpsId = 10, IPS = new Data.Model.Local.IPSs() { CicloCorto = true, CicloLargo = false, Ciudad = null, CiudadId = 585, Id = 10, IpsNombre = "IPS DE PRUEBA" }, NombresProfesional = "MARIA JOSE", Pin = 0, PinCoordinador = true, Programa = new Data.Model.Local.Programas() { Activo = -1, Id = 1, Prefactura = "POR HORAS", Programa = "PROGRAMA DE PRUEBA", SubPrograma ="DOMICILIARIO: (PALIATIVOS, AGUDOS, CRÓNICOS)" }, ProgramaId = 1, Servicio = new Servicios() { Id = 1, Fecha = DateTime.Now, UsuarioPasajeroId = 12 } });
        }

        // A null or empty result leaves the autocomplete empty and shows an alert.
        if (serviciosDatosAdicionales != null && serviciosDatosAdicionales.Count > 0)
        {
            cboFuncionario.ItemsSource = serviciosDatosAdicionales;
        }
        else
        {
            await DisplayAlert("Error", "No existen funcionarios para asignar\nPor favor verifique mas tarde", "Aceptar");
        }
    }

    private void tabView_SelectionChanged(object sender, EventArgs e)
    {
        // Tab 1 can't be reached without a picked member: choosing it while data is null snaps
        // back to tab 0.
        if(tabView.SelectedIndex == 1 && data == null)
        {
            tabView.SelectedIndex = 0;
        }
        else if(tabView.SelectedIndex == 0)
        {
            // Returning to tab 0 drops the member and the typed document, so tab 1 needs a new
            // pick and a new document check.
            cboFuncionario.Text = string.Empty;
            txtCedula.Text = string.Empty;
            data = null;
        }


    }

    public async Task cargarProfesion()
    {
        resultProfesiones = await _ProfesionesService.GetProfesionesActivas();
        // Both lists are fetched first. The user record's direccion field is then matched against
        // profession names to preselect one.
        ResultUsuarioPasajeroPorDocumento resultadoUsuario = await _UsuariosPorDocumentoService.GetRCDUsuarioPasajeroPorDocumento(new PUsuarioPasajeroPorDocumento()
        {
            documento = data.DocumentoProfesional,
            clienteId = Constants.midenexClienteId
        });
        // With an empty list nothing is bound and btnRecargar stays enabled for another try.
        if (resultProfesiones.Count > 0)
        {
            cboProfesion.ItemsSource = resultProfesiones;
            cboProfesion.DisplayMemberPath = "Nombre";
            if (resultadoUsuario != null && resultadoUsuario.direccion != "")
            {
                profesion = -1;
                for (int i = 0; i < resultProfesiones.Count; i++)
                {
                    if (resultProfesiones[i].Nombre == resultadoUsuario.direccion)
                    {
                        // Here profesion holds a list index. btnConfirmar_Clicked later overwrites
                        // it with a profession Id. If no name matches, nothing is preselected.
                        profesion = i;
                        break;
                    }
                }
                // If direccion equals the Nombre at index 2, profesion is 2 and that item is
                // selected. With no match, ElementAtOrDefault(-1) gives null and nothing is
                // selected.
                cboProfesion.SelectedItem = resultProfesiones.ElementAtOrDefault(profesion);
                // Disabled only after a preselection attempt. A null user record or an empty
                // direccion leaves the reload button on.
                btnRecargar.IsEnabled = false;
            }
        }
    }

    public async Task cargarPrograma()
    {
        resultProgramas = await _ProgramaService.GetProgramas();
        // Needs data.Programa to be set, since each program's SubPrograma is compared with it.
        if (resultProgramas.Count > 0)
        {
            cboPrograma.ItemsSource = resultProgramas;
            programa = -1;
            for (int i = 0; i < resultProgramas.Count; i++)
            {
                // The staff member's SubPrograma picks the program. If none matches, nothing is
                // preselected.
                if (resultProgramas[i].SubPrograma == data.Programa.SubPrograma)
                {
                    programa = i;
                    break;
                }
            }
            cboPrograma.DisplayMemberPath = "SubPrograma"; 
            // The combo then shows SubPrograma, and btnConfirmar matches that text against each
            // program's SubPrograma.
            cboPrograma.SelectedItem = resultProgramas.ElementAtOrDefault(programa);
            btnRecargar.IsEnabled = false;
        }
    }

    private void btnRecargar_Clicked(object sender, EventArgs e)
    {
        // Neither call is awaited, so both loads run at once and the handler returns immediately.
        cargarProfesion();
        cargarPrograma();
    }

    private async void btnConfirmar_Clicked(object sender, EventArgs e)
    {
        // Disabled for the whole request. Each failure branch re-enables it, while success
        // replaces the page.
        btnConfirmar.IsEnabled = false;
        string nombreConductor = "";
        string celularConductor = "";
        // The phone must be non-null, exactly 10 characters long and start with a digit. Only the
        // first character is tested, so "3x00000000" passes.
        if (txtCelular.Text != null && txtCelular.Text.Length == 10 && char.IsNumber(txtCelular.Text,0))
        {
            if (cboProfesion.Text != "" && cboPrograma.Text != "")
            {
                // Logs in again on every confirm. A null result keeps whatever token was stored
                // before.
                var resultLoginConductor = await _loginConductorService.LoginConductor(new PLoginConductor() { Documento = "<DOCUMENTO_CONDUCTOR>", Pin = 0 });
                if (resultLoginConductor != null)
                {
                    Preferences.Default.Set("Token", resultLoginConductor.Token);
                }

                ServiciosMidenexTurnos resultadoAsignacionMidenex = null;
                // No break: if names repeat, the last match's Id wins.
                foreach (Profesiones p in resultProfesiones)
                {
                    if (p.Nombre == cboProfesion.Text)
                    {
                        profesion = p.Id;
                    }
                }

                foreach (Programas p in resultProgramas)
                {
                    if (p.SubPrograma == cboPrograma.Text)
                    {
                        programa = p.Id;
                    }
                }
                // A service with no date is asked for with the current one, as the QR page shows it.
                DateTime fechaServicio = data.Servicio.Fecha ?? DateTime.Now;
                var ipsSerializada = Preferences.Default.Get("ips", "");
                // Read from Preferences, not the ips field, so the clinic used is the last one
                // picked and saved in cboIps_SelectionChanged.
                var ips = JsonSerializer.Deserialize<IPSs>(ipsSerializada, _serializerOptions);
                // CicloCorto is checked first, so a clinic with both flags gets the fixed-vehicle
                // request. With neither flag, no request is sent and the no-vehicles alert
                // appears.
                if (ips != null && ips.CicloCorto == true)
                {
                    // The service time is sent split into parts. For example, 14:30 on day 5 gives
                    // HOT 14, MIT 30, DIT 5. Only this request carries servicioId.
                    PUpdateAsignarVehiculoFijoEnTurno pUpdateAsignarVehiculoFijoEnTurno = new PUpdateAsignarVehiculoFijoEnTurno()
                    {
                        NombreIPS = data.IPS.IpsNombre,
                        NombreProfesional = data.NombreCompletoProfesional,
                        UsuarioPasajeroId = data.Servicio.UsuarioPasajeroId,
                        Documento = data.DocumentoProfesional,
                        Apellidos = data.ApellidosProfesional,
                        Nombres = data.NombresProfesional,
                        Celular = txtCelular.Text,
                        ProgramaId = programa,
                        ProfesionId = profesion,
                        IpsId = data.IpsId,
                        DIT = fechaServicio.Day,
                        MOT = fechaServicio.Month,
                        YET = fechaServicio.Year,
                        HOT = fechaServicio.Hour,
                        MIT = fechaServicio.Minute,
                        servicioId = data.ServicioId
                    };

                    resultadoAsignacionMidenex = await _ServiciosMidenexTurnosService.UpdateAsignarVehiculoFijoEnTurno(pUpdateAsignarVehiculoFijoEnTurno);

                }
                else if (ips != null && ips.CicloLargo == true)
                {
                    // Same fields as the fixed-vehicle request except servicioId.
                    PUpdateAsignarSiguienteVehiculoEnTurno pUpdateAsignarSiguienteVehiculoEnTurno = new PUpdateAsignarSiguienteVehiculoEnTurno()
                    {
                        NombreIPS = data.IPS.IpsNombre,
                        NombreProfesional = data.NombreCompletoProfesional,
                        UsuarioPasajeroId = data.Servicio.UsuarioPasajeroId,
                        Documento = data.DocumentoProfesional,
                        Apellidos = data.ApellidosProfesional,
                        Nombres = data.NombresProfesional,
                        Celular = txtCelular.Text,
                        ProgramaId = programa,
                        ProfesionId = profesion,
                        IpsId = data.IpsId,
                        DIT = fechaServicio.Day,
                        MOT = fechaServicio.Month,
                        YET = fechaServicio.Year,
                        HOT = fechaServicio.Hour,
                        MIT = fechaServicio.Minute
                    };

                    resultadoAsignacionMidenex = await _ServiciosMidenexTurnosService.UpdateAsignarSiguienteVehiculoEnTurno(pUpdateAsignarSiguienteVehiculoEnTurno);
                }



                // A plate of "Sin Definir" is handled like a null result: no vehicle was assigned.
                if (resultadoAsignacionMidenex != null && resultadoAsignacionMidenex.Placa != "Sin Definir")
                {

                    Preferences.Default.Set("idServicio", resultadoAsignacionMidenex.ServicioId);
                    // Looks up the assigned driver. A missing result or driver leaves the name and
                    // phone stored as empty strings.
                    var resultConductor = await _ConductorVehiculoService.ConductorVehiculosGetConductorVehiculoId(resultadoAsignacionMidenex.ConductorVehiculoId);

                    if (resultConductor != null)
                    {
                        if (resultConductor.conductor != null)
                        {
                            nombreConductor = resultConductor.conductor.NombreCompleto;
                            celularConductor = resultConductor.conductor.celular;
                        }
                    }

                    // Each value falls back to an empty string, and Fecha to the current time,
                    // when the member's field is empty.
                    String DocumentoProfesional = "";
                    String ApellidosProfesional = "";
                    String NombresProfesional = "";
                    String UsuarioPasajeroId = "";
                    DateTime? Fecha = DateTime.Now;
                    

                    if (!String.IsNullOrEmpty(data.DocumentoProfesional))
                    {
                        DocumentoProfesional = data.DocumentoProfesional;
                    }

                    if (!String.IsNullOrEmpty(data.ApellidosProfesional))
                    {
                        ApellidosProfesional = data.ApellidosProfesional;
                    }

                    if (!String.IsNullOrEmpty(data.NombresProfesional))
                    {
                        NombresProfesional = data.NombresProfesional;
                    }

                    if (!String.IsNullOrEmpty(data.Servicio.UsuarioPasajeroId.ToString()))
                    {
                        UsuarioPasajeroId = data.Servicio.UsuarioPasajeroId.ToString();
                    }

                    if (data.Servicio.Fecha != null)
                    {
                        Fecha = data.Servicio.Fecha;
                    }

                    // A new Guid is made for each successful assignment and stored under "Tok".
                    Guid token = Guid.NewGuid();

                    // Everything about the assignment is kept in Preferences under short keys
                    // before the page changes.
                    Preferences.Default.Set("Doc", DocumentoProfesional );
                    Preferences.Default.Set("Ape", ApellidosProfesional);
                    Preferences.Default.Set("Nom", NombresProfesional);
                    Preferences.Default.Set("Fec", Fecha.ToString());
                    Preferences.Default.Set("Prf", cboProfesion.Text);
                    Preferences.Default.Set("Cel", txtCelular.Text);
                    // Stores the assignment result's UsuarioPasajeroId, not the one taken from
                    // data above.
                    Preferences.Default.Set("Usu", resultadoAsignacionMidenex.UsuarioPasajeroId);
                    Preferences.Default.Set("Tok", token.ToString());
                    Preferences.Default.Set("NomCon", nombreConductor);
                    Preferences.Default.Set("TelCon", celularConductor);
                    Preferences.Default.Set("Placa", resultadoAsignacionMidenex.Placa);
                    // Replaces the whole main page, so this page can't be reached by going back.
                    Application.Current.MainPage = new TransitionNavigationPage(new VerQr());
                }
                else
                {
                    await DisplayAlert("Error", "No hay vehiculos para asignar, hable con su representante Selberio", "Aceptar");
                    btnConfirmar.IsEnabled = true;
                }
            }
            else
            {
                await DisplayAlert("Error", "Por favor verifique que los campos Profesion y Programa esten diligenciados", "Aceptar");
                btnConfirmar.IsEnabled = true;
            }
        }
        else
        {
            await DisplayAlert("Error", "Por favor ingrese un numero de telefono valido", "Aceptar");
            btnConfirmar.IsEnabled = true;
        }



    }
}
