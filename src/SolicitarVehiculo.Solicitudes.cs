/*
 * Shows a professional's vehicle requests split into the current calendar month and every other
 * month, and lets the user narrow both lists by text and by day. The professional comes from the
 * application resource "ProfesionalActual". It supplies the page's BindingContext and the
 * FK_Persona value sent as the id to SolicitudVehiculoHttp.GetByProfesionalAsync. Appearing and
 * refreshing go through ProbarYCargarAsync, while text, date and clear events go through
 * AplicarFiltrosBusquedaAsync, which fetches again and filters on the device. Both paths share the
 * _cargando flag: a load started while it is set is dropped, while a search waits for it to clear.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using MelnoRen.Models;

namespace MelnoRen
{
    /// <summary>
    /// PAGE: Manejo de solicitudes de vehiculo.
    /// </summary>
    [XamlFilePath("SolicitarVehiculo.xaml")]
    public partial class SolicitarVehiculo : ContentPage
    {
        /// <summary>
        /// Set while a load or a search runs. ProbarYCargarAsync returns at once when it finds it
        /// set, and AplicarFiltrosBusquedaAsync polls every 50 ms until it clears. Every exit of
        /// both methods must reset it, or later refreshes do nothing and searches wait forever.
        /// </summary>
        private bool _cargando = false;

        public SolicitarVehiculo()
        {
            // Must run before any use of the named controls, which it creates from the XAML.
            InitializeComponent();

            // ASIGNAR BINDINGCONTEXT DESDE LA APLICACION
            if (Application.Current?.Resources.TryGetValue("ProfesionalActual", out var profesionalObj) == true && profesionalObj is ProfesionalClass profesional)
            {
                // If the resource is not stored yet, the context stays null here and OnAppearing
                // tries again.
                this.BindingContext = profesional;
            }

            Debug.WriteLine("[PAGE] Solicitar Vehiculo inicializado");
        }

        /// <summary>
        /// Plantilla con el nombre completo del profesional
        /// </summary>
        static DataTemplate CrearPlantillaNombreProfesional()
        {
            // Each call of the factory lambda makes a new white Label bound to
            // NombreCompletoProfesional of whatever BindingContext the templated item receives.
            return new DataTemplate(() =>
            {
                Label lblNombre = new Label();
                lblNombre.SetBinding(Label.TextProperty, new Binding("NombreCompletoProfesional"));
                lblNombre.TextColor = Microsoft.Maui.Graphics.Colors.White;
                return lblNombre;
            });
        }

        /// <summary>
        /// Evento cuando la pagina es mostrada (OnAppearing)
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // ASEGURAR QUE EL BINDINGCONTEXT ESTE ASIGNADO
            if (this.BindingContext == null)
            {
                // Covers a page built before the resource was stored. The lookup only runs while
                // the context is null, so a page that already has one keeps it even if the
                // resource is replaced later.
                if (Application.Current?.Resources.TryGetValue("ProfesionalActual", out var profesionalObj) == true && profesionalObj is ProfesionalClass profesional)
                {
                    this.BindingContext = profesional;
                    Debug.WriteLine($"[PAGE] BindingContext asignado en OnAppearing: {profesional.NombreCompleto}");
                }
                else
                {
                    Debug.WriteLine("[PAGE] ERROR: BindingContext es null en OnAppearing");
                }
            }
            else
            {
                Debug.WriteLine($"[PAGE] BindingContext ya asignado: {(this.BindingContext as ProfesionalClass)?.NombreCompleto}");
            }

            // Runs on every appearance, including a return from the detail page, so the lists
            // reload each time. Exceptions are caught inside ProbarYCargarAsync, because this
            // async void override has no caller to receive them.
            await ProbarYCargarAsync();
        }

        /// <summary>
        /// Prueba la conexion con la API y carga datos si es posible.
        /// </summary>
        async Task ProbarYCargarAsync()
        {
            // A second call while a load or search holds the flag is dropped, not queued, so a
            // refresh tapped during a search does nothing.
            if (_cargando) return;
            _cargando = true;

            // The finally clears the flag on every path, including the two early returns.
            try
            {
                // Verificar conectividad a internet
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await DisplayAlert("Sin Internet", "No hay acceso a Internet", "OK");
                    return;
                }

                // Obtener profesional actual
                int idProfesional = await ObtenerIdProfesionalAsync();
                // Zero is the value ObtenerIdProfesionalAsync returns when the resource is missing
                // or the lookup throws. Nothing on screen changes and no alert is shown.
                if (idProfesional == 0)
                {
                    Debug.WriteLine("[PAGE] No se pudo obtener el ID del profesional");
                    return;
                }

                // Cargar solicitudes recientes
                await CargarSolicitudesRecientesAsync(idProfesional);
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[TEST] ERROR: {ex.Message}");
                // CargarSolicitudesRecientesAsync and ObtenerIdProfesionalAsync catch their own
                // exceptions, so this alert only appears for failures outside them, such as in the
                // connectivity check.
                await DisplayAlert("Error de conexion", ex.Message, "OK");
            }
            finally
            {
                _cargando = false;
            }
        }

        /// <summary>
        /// Carga las solicitudes del profesional actual y las muestra (Recientes y Pasadas)
        /// </summary>
        async Task CargarSolicitudesRecientesAsync(int idProfesional)
        {
            // Fetches page 1 with up to 100 active requests, so requests beyond those are never
            // shown or counted. It then compares the month and year of FechaHoraSalidaDeseada with
            // DateTime.Now. Each request lands in exactly one list, because the second condition
            // is the negation of the first. A null result is handled like an empty one.
            try
            {
                Debug.WriteLine($"[PAGE] Cargando solicitudes para profesional {idProfesional}");

                // Obtener TODAS las solicitudes del profesional
                List<SolicitudVehiculoDetail> lista = await SolicitudVehiculoHttp.GetByProfesionalAsync(
                    idProfesional: idProfesional,
                    page: 1,
                    pageSize: 100,
                    soloActivas: true
                );

                Debug.WriteLine($"[PAGE] Total solicitudes: {lista?.Count ?? 0}");

                if (lista != null && lista.Count > 0)
                {
                    // FILTRADO DE MES ACTUAL
                    DateTime ahora = DateTime.Now;
                    // Month and year are both compared. With now in March, a request in March of
                    // the previous year has the same month but another year, so it goes to the
                    // past list.
                    int mesActual = ahora.Month;
                    int anioActual = ahora.Year;

                    // MES ACTUAL
                    List<SolicitudVehiculoDetail> solicitudesMesActual = lista
                        .Where(s => s.FechaHoraSalidaDeseada.Month == mesActual && 
                                  s.FechaHoraSalidaDeseada.Year == anioActual)
                        .OrderBy(s => s.FechaHoraSalidaDeseada)
                        .ToList();

                    // PASADAS (Diferente de mes actual)
                    List<SolicitudVehiculoDetail> solicitudesPasadas = lista
                        .Where(s => s.FechaHoraSalidaDeseada.Month != mesActual || 
                                  s.FechaHoraSalidaDeseada.Year != anioActual)
                        .OrderByDescending(s => s.FechaHoraSalidaDeseada)
                        .ToList();

                    // The current-month list runs earliest departure first, and the past list runs
                    // latest first, so the most recent past request is on top.
                    Debug.WriteLine($"[PAGE] Del mes actual: {solicitudesMesActual.Count}");

                    // Actualizar UI - SOLICITUDES DEL MES ACTUAL
                    if (solicitudesMesActual.Count > 0)
                    {
                        lblEmptyRecientes.IsVisible = false;
                        lblCantidadSolicitudes.Text = $"{solicitudesMesActual.Count}";
                        // The white color is set only when there are items. The empty branches
                        // leave the label with whatever color it already had.
                        lblCantidadSolicitudes.TextColor = Microsoft.Maui.Graphics.Colors.White;
                        ContenedorSolicitudesRecientes.ItemsSource = solicitudesMesActual;
                    }
                    else
                    {
                        lblEmptyRecientes.IsVisible = true;
                        lblCantidadSolicitudes.Text = "0";
                        // Clearing ItemsSource drops the previous rows so they do not stay visible
                        // under the empty label.
                        ContenedorSolicitudesRecientes.ItemsSource = null;
                    }

                    // SOLICITUDES PASADAS (Diferente de mes actual)
                    if (solicitudesPasadas.Count > 0)
                    {
                        lblEmptySolicitudesPasadas.IsVisible = false;
                        lblCantidadPasadas.Text = $"{solicitudesPasadas.Count}";
                        lblCantidadPasadas.TextColor = Microsoft.Maui.Graphics.Colors.White;
                        ContenedorSolicitudesPasadas.ItemsSource = solicitudesPasadas;
                    }
                    else
                    {
                        lblEmptySolicitudesPasadas.IsVisible = true;
                        lblCantidadPasadas.Text = "0";
                        ContenedorSolicitudesPasadas.ItemsSource = null;
                    }

                    Debug.WriteLine($"[PAGE] UI actualizada - Mes actual: {solicitudesMesActual.Count}, Pasadas: {solicitudesPasadas.Count}");
                }
                else
                {
                    // Sin solicitudes
                    lblEmptyRecientes.IsVisible = true;
                    lblEmptySolicitudesPasadas.IsVisible = true;
                    lblCantidadSolicitudes.Text = "0";
                    lblCantidadPasadas.Text = "0";
                    ContenedorSolicitudesRecientes.ItemsSource = null;
                    ContenedorSolicitudesPasadas.ItemsSource = null;
                    Debug.WriteLine("[PAGE] No hay solicitudes registradas");
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[PAGE] ERROR al cargar solicitudes: {ex.Message}");
                lblEmptyRecientes.IsVisible = true;
                lblEmptySolicitudesPasadas.IsVisible = true;
                // Only the current-month count shows Error. The past count and both lists keep
                // what they showed before the failure.
                lblCantidadSolicitudes.Text = "Error";
            }
        }

        /// <summary>
        /// BUSCAR: Aplica filtros por busqueda y Fecha
        /// </summary>
        async Task AplicarFiltrosBusquedaAsync()
        {
            try
            {
                // This method has no finally block. Every return below and the catch reset
                // _cargando by hand. A new exit path must do the same, or every later search
                // waits here and the page stops refreshing. A search that comes while a load or
                // another search runs waits for it, so the lists end on the latest text and date.
                while (_cargando) await Task.Delay(50);
                _cargando = true;

                // The text is trimmed and lowercased once, and each field below is lowercased
                // before comparing. So typing "  Centro " matches an origin such as "Av. Centro
                // 12".
                string textoBusqueda = txtBuscar.Text?.Trim().ToLower() ?? "";
                // A null date means no day filter, and OnLimpiarBusqueda sets it that way.
                DateTime? fechaSeleccionada = fechaFiltro.Date;

                Debug.WriteLine($"[PAGE] Buscar: '{textoBusqueda}' | Fecha: {fechaSeleccionada?.ToString("yyyy-MM-dd")}");

                // Obtener TODAS las solicitudes del profesional
                int idProfesional = await ObtenerIdProfesionalAsync();
                
                // Without an id nothing on screen is touched, so the lists keep their last
                // content.
                if (idProfesional == 0)
                {
                    Debug.WriteLine("[PAGE] ERROR: No se pudo obtener el ID del profesional");
                    _cargando = false;
                    return;
                }

                // Same query as the plain load, repeated on every search. A search therefore
                // follows the server's current data, but only over the first 100 active requests.
                List<SolicitudVehiculoDetail> todasSolicitudes = await SolicitudVehiculoHttp.GetByProfesionalAsync(
                    idProfesional: idProfesional,
                    page: 1,
                    pageSize: 100,
                    soloActivas: true
                );

                // With no requests both sections are emptied and both counts read a plain 0, even
                // if a filter is active.
                if (todasSolicitudes == null || todasSolicitudes.Count == 0)
                {
                    Debug.WriteLine("[PAGE] Sin solicitudes para filtrar");
                    lblEmptyRecientes.IsVisible = true;
                    lblEmptySolicitudesPasadas.IsVisible = true;
                    lblCantidadSolicitudes.Text = "0";
                    lblCantidadPasadas.Text = "0";
                    ContenedorSolicitudesRecientes.ItemsSource = null;
                    ContenedorSolicitudesPasadas.ItemsSource = null;
                    _cargando = false;
                    return;
                }

                DateTime ahora = DateTime.Now;
                int mesActual = ahora.Month;
                int anioActual = ahora.Year;

                // FILTRO PRINCIPAL: SOLO MES ACTUAL PARA CUMPLIMIENTO DE SOLICITUDES
                var solicitudesMesActual = todasSolicitudes
                    .Where(s => s.FechaHoraSalidaDeseada.Month == mesActual && 
                              s.FechaHoraSalidaDeseada.Year == anioActual)
                    .ToList();

                // The month split happens before the text and date filters, so a filter can only
                // remove items from a section and never moves one into the other.
                Debug.WriteLine($"[PAGE] Solicitudes MES ACTUAL: {solicitudesMesActual.Count}");

                // FILTRO DE SOLICITUDES PASADAS (Diferente de mes actual)
                var solicitudesPasadasFiltradas = todasSolicitudes
                    .Where(s => s.FechaHoraSalidaDeseada.Month != mesActual || 
                              s.FechaHoraSalidaDeseada.Year != anioActual)
                    .ToList();

                Debug.WriteLine($"[PAGE] Solicitudes PASADAS (sin filtrar): {solicitudesPasadasFiltradas.Count}");

                // APLICAR FILTROS ADICIONALES SI SE USAN BUSQUEDA O FECHA
                // FILTRO 1: POR BUSQUEDA DE TEXTO
                if (!string.IsNullOrEmpty(textoBusqueda))
                {
                    // A request stays when any of the listed fields contains the text, and the
                    // same predicate is applied to both sections. NUConsecutivo is matched as its
                    // digits, so typing 45 keeps request 145.
                    solicitudesMesActual = solicitudesMesActual
                        .Where(s =>
                            s.DireccionOrigen.ToLower().Contains(textoBusqueda) ||
                            s.NUConsecutivo.ToString().Contains(textoBusqueda) ||
                            s.TipoVehiculoPreferido.ToLower().Contains(textoBusqueda) ||
                            s.QA_ESTADO.ToLower().Contains(textoBusqueda) ||
                            s.NOM_ESTADO.ToLower().Contains(textoBusqueda) ||
                            (s.MotivoSolicitud != null && s.MotivoSolicitud.ToLower().Contains(textoBusqueda)) ||
                            (s.DireccionDestino != null && s.DireccionDestino.ToLower().Contains(textoBusqueda))
                        )
                        .ToList();

                    solicitudesPasadasFiltradas = solicitudesPasadasFiltradas
                        .Where(s =>
                            s.DireccionOrigen.ToLower().Contains(textoBusqueda) ||
                            s.NUConsecutivo.ToString().Contains(textoBusqueda) ||
                            s.TipoVehiculoPreferido.ToLower().Contains(textoBusqueda) ||
                            s.QA_ESTADO.ToLower().Contains(textoBusqueda) ||
                            s.NOM_ESTADO.ToLower().Contains(textoBusqueda) ||
                            (s.MotivoSolicitud != null && s.MotivoSolicitud.ToLower().Contains(textoBusqueda)) ||
                            (s.DireccionDestino != null && s.DireccionDestino.ToLower().Contains(textoBusqueda))
                        )
                        .ToList();

                    Debug.WriteLine($"[PAGE] Despues de filtro texto '{textoBusqueda}': Mes actual={solicitudesMesActual.Count}, Pasadas={solicitudesPasadasFiltradas.Count}");
                }

                // FILTRO 2: POR FECHA seleccionada en el DatePicker
                if (fechaSeleccionada.HasValue)
                {
                    // Only the calendar day counts; the time of FechaHoraSalidaDeseada is ignored.
                    // Every current-month request falls in this month, so a day from another month
                    // empties the recent section, and only the past section can have results.
                    DateTime fecha = fechaSeleccionada.Value.Date;

                    solicitudesMesActual = solicitudesMesActual
                        .Where(s => s.FechaHoraSalidaDeseada.Date == fecha)
                        .ToList();

                    solicitudesPasadasFiltradas = solicitudesPasadasFiltradas
                        .Where(s => s.FechaHoraSalidaDeseada.Date == fecha)
                        .ToList();

                    Debug.WriteLine($"[PAGE] Despues de filtro fecha {fecha.ToString("yyyy-MM-dd")}: Mes actual={solicitudesMesActual.Count}, Pasadas={solicitudesPasadasFiltradas.Count}");
                }

                // ORDENAR RESULTADOS
                solicitudesMesActual = solicitudesMesActual.OrderBy(s => s.FechaHoraSalidaDeseada).ToList();
                // Sorting after filtering gives the same order as the plain load: current month
                // earliest first, past latest first.
                solicitudesPasadasFiltradas = solicitudesPasadasFiltradas.OrderByDescending(s => s.FechaHoraSalidaDeseada).ToList();

                // Secciones indicadoras
                bool esBusquedaFiltradaActiva = !string.IsNullOrEmpty(textoBusqueda) || fechaSeleccionada.HasValue;

                // ACTUALIZAR UI - SOLICITUDES DEL MES ACTUAL
                if (solicitudesMesActual.Count > 0)
                {
                    lblEmptyRecientes.IsVisible = false;
                    lblCantidadSolicitudes.Text = solicitudesMesActual.Count.ToString();
                    lblCantidadSolicitudes.TextColor = Microsoft.Maui.Graphics.Colors.White;
                    ContenedorSolicitudesRecientes.ItemsSource = solicitudesMesActual;
                }
                else
                {
                    lblEmptyRecientes.IsVisible = true;
                    // The "0 (resultados)" text tells an empty filter result apart from a month
                    // with no requests at all.
                    lblCantidadSolicitudes.Text = esBusquedaFiltradaActiva ? "0 (resultados)" : "0";
                    ContenedorSolicitudesRecientes.ItemsSource = null;
                }

                // ACTUALIZAR UI - SOLICITUDES PASADAS (Diferente de mes actual)
                if (solicitudesPasadasFiltradas.Count > 0)
                {
                    lblEmptySolicitudesPasadas.IsVisible = false;
                    lblCantidadPasadas.Text = solicitudesPasadasFiltradas.Count.ToString();
                    lblCantidadPasadas.TextColor = Microsoft.Maui.Graphics.Colors.White;
                    ContenedorSolicitudesPasadas.ItemsSource = solicitudesPasadasFiltradas;
                }
                else
                {
                    lblEmptySolicitudesPasadas.IsVisible = true;
                    lblCantidadPasadas.Text = esBusquedaFiltradaActiva ? "0 (resultados)" : "0";
                    ContenedorSolicitudesPasadas.ItemsSource = null;
                }

                Debug.WriteLine($"[PAGE] BUSQUEDA COMPLETADA - Mes actual: {solicitudesMesActual.Count}, Pasadas: {solicitudesPasadasFiltradas.Count}");
                // Cleared on the success path; the catch below does the same.
                _cargando = false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[PAGE] ERROR en AplicarFiltrosBusquedaAsync: {ex.Message}");
                lblEmptySolicitudesPasadas.IsVisible = true;
                // Only the past section shows Error here; the current-month section keeps its
                // previous content.
                lblCantidadPasadas.Text = "Error";
                _cargando = false;
            }
        }

        /// <summary>
        /// Obtiene el ID del profesional actual desde Resources
        /// </summary>
        async Task<int> ObtenerIdProfesionalAsync()
        {
            try
            {
                // Intentar desde Application.Resources
                if (Application.Current?.Resources.TryGetValue("ProfesionalActual", out var profesionalObj) == true && profesionalObj is ProfesionalClass profesional)
                {
                    // FK_Persona of the stored profesional is the value the page sends as
                    // idProfesional to the service.
                    int id = profesional.FK_Persona; // El ID_Profesional del ProfesionalClass
                    Debug.WriteLine($"[PAGE] ID Profesional desde Resources: {id}");
                    return id;
                }

                Debug.WriteLine("[PAGE] ERROR: No se pudo obtener el ID del profesional desde ningun lado");
                // Zero is the value every caller checks before stopping. The method has no await,
                // so it completes synchronously despite its Task return type.
                return 0;
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[PAGE] ERROR al obtener ID profesional: {ex.Message}");
                return 0;
            }
        }

        // ==========================
        // EVENTOS
        // ==========================
        async void OnActualizar(object? s, EventArgs e)
        {
            Debug.WriteLine("[EVT] Actualizar");
            // Goes through the same guarded path as OnAppearing, so a tap while a search runs is
            // dropped.
            await ProbarYCargarAsync();
        }

        /// <summary>
        /// Clearing sets the date picker to no date. Whenever the picker reports a value, the
        /// search keeps only requests on that day.
        /// </summary>
        async void OnLimpiarBusqueda(object? sender, EventArgs e)
        {
            // Emptying the text can raise TextChanged, whose search may read the date before it is
            // cleared. The search started at the end of this handler waits on _cargando and runs
            // afterwards, so the lists end with neither filter.
            Debug.WriteLine("[EVT] Limpiar busqueda");

            // Limpiar campo de texto
            txtBuscar.Text = string.Empty;
            
            // Resetear DatePicker sin fecha
            fechaFiltro.Date = null;
            
            // Ocultar botones de limpiar
            btnLimpiarBusqueda.IsVisible = false;

            // Recargar con todos los filtros
            await AplicarFiltrosBusquedaAsync();
        }

        // ==========================
        // EVENTOS TEXTCHANGED PARA BUSQUEDA REACTIVA
        // ==========================
        async void OnBuscarTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                Debug.WriteLine($"[EVT] OnBuscarTextChanged: '{txtBuscar.Text}'");

                // Mostrar/ocultar botón limpiar
                btnLimpiarBusqueda.IsVisible = !string.IsNullOrWhiteSpace(txtBuscar.Text);

                // Aplicar filtros en tiempo real
                await AplicarFiltrosBusquedaAsync();
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[EVT] ERROR en OnBuscarTextChanged: {ex.Message}");
            }
        }

        /// <summary>
        /// Any exception from the search is only logged, since this async void handler has no
        /// caller to pass it to.
        /// </summary>
        async void OnFechaCambio(object? sender, DateChangedEventArgs e)
        {
            try
            {
                Debug.WriteLine($"[EVT] DatePicker cambio: {fechaFiltro.Date}");
                // Aplicar filtros cuando cambia la fecha
                await AplicarFiltrosBusquedaAsync();
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[EVT] ERROR en OnFechaCambio: {ex.Message}");
            }
        }

        // ==========================
        // NAVEGAR A DETALLE DE SOLICITUD
        // ==========================
        async void OnIrDetalleClick(object? s, EventArgs e)
        {
            // The request comes from the tapped button's BindingContext. A sender that is not a
            // Button, or a context of another type, does nothing.
            if (s is Button btn && btn.BindingContext is SolicitudVehiculoDetail solicitud)
            {
                Debug.WriteLine($"[EVT] Ir a detalle de solicitud #{solicitud.NUConsecutivo}");
                // Returning from the detail page raises OnAppearing again, which reloads both
                // lists.
                await Navigation.PushAsync(new DetalleSolicitudVehiculo(solicitud));
            }
        }
    }
}
