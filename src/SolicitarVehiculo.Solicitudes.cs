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
    /// Helper class para centralizar TODAS las llamadas HTTP a /api/SolicitudVehiculo/*
    /// Incluye manejo robusto de errores (HTML, JSON vacio, JSON invalido).
    /// </summary>
    internal static class SolicitudVehiculoHttp
    {
        // Ajustar segun entorno: Constants.SolicitudVehiculo_Api
        static string BaseUrl => Data.Constants.SolicitudVehiculo_Api;

        /// <summary>
        /// One HttpClient is shared by every call on this helper, and it is never disposed. It has
        /// no BaseAddress, so each method builds an absolute Uri from BaseUrl.
        /// </summary>
        static readonly HttpClient _cli = new();
        /// <summary>
        /// Case-insensitive matching lets camelCase JSON from the API bind to the model's property
        /// names. These options only affect the GET parse and the debug logs. The POST and PUT
        /// bodies are sent with the JSON extension defaults instead, so the logged payload can
        /// differ in property casing from what is sent.
        /// </summary>
        static readonly JsonSerializerOptions _jsonCfg = new() { PropertyNameCaseInsensitive = true };

        // ==========================
        // GET /api/SolicitudVehiculo/ByProfesional/{idProfesional}
        // Opcional: ?page=1&pageSize=50&soloActivas=true
        // ==========================
        public static async Task<List<SolicitudVehiculoDetail>>
            GetByProfesionalAsync(int idProfesional, int page = 1, int pageSize = 50, bool soloActivas = true)
        {
            // The bool is written by hand as lowercase "true"/"false" because bool.ToString()
            // gives "True"/"False". The path has no leading slash, so it is resolved relative to
            // BaseUrl. BaseUrl must keep its trailing slash, or Uri resolution drops its last path
            // segment.
            string q = $"api/SolicitudVehiculo/ByProfesional/{idProfesional}?page={page}&pageSize={pageSize}&soloActivas={(soloActivas ? "true" : "false")}";
            Uri uri = new Uri(new Uri(BaseUrl), q);

            Debug.WriteLine($"[GET ByProfesional] {uri}");
            HttpResponseMessage rsp = await _cli.GetAsync(uri);
            Debug.WriteLine($"[GET ByProfesional] Status: {(int)rsp.StatusCode} - {rsp.ReasonPhrase}");

            if (!rsp.IsSuccessStatusCode)
            {
                // Siempre logear el contenido de error (puede venir HTML)
                string body = await rsp.Content.ReadAsStringAsync();
                Debug.WriteLine($"[GET ByProfesional] Error body: {body}");
                throw new HttpRequestException($"API devolvio {(int)rsp.StatusCode} ({rsp.ReasonPhrase}). Body: {body}");
            }

            // Si no hay datos
            if (rsp.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                Debug.WriteLine("[GET ByProfesional] 204 No Content");
                return new List<SolicitudVehiculoDetail>();
            }

            // --- Lectura robusta ---
            string raw = await rsp.Content.ReadAsStringAsync();
            Debug.WriteLine($"[GET ByProfesional] Raw body: {raw}");
            Debug.WriteLine($"[GET ByProfesional] Len={raw?.Length ?? 0}");

            // A 200 response with an empty or whitespace-only body gives an empty list, the same
            // as 204.
            if (string.IsNullOrWhiteSpace(raw))
            {
                // Respondio 200 pero sin contenido
                return new List<SolicitudVehiculoDetail>();
            }

            // Detectar HTML (lo mas comun cuando la URL es incorrecta o hay 404 del servidor ASP.NET)
            if (LooksLikeHtml(raw))
            {
                Debug.WriteLine("[GET ByProfesional] Parece HTML; la ruta probablemente es incorrecta.");
                throw new InvalidOperationException("La API devolvio HTML en lugar de JSON. Verifica la ruta /api/SolicitudVehiculo/ByProfesional/{id}");
            }

            // Parsear JSON
            List<SolicitudVehiculoDetail> list;
            try
            {
                // A body of the literal null deserializes to null, and that becomes an empty list.
                list = JsonSerializer.Deserialize<List<SolicitudVehiculoDetail>>(raw, _jsonCfg)
                       ?? new List<SolicitudVehiculoDetail>();
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[GET ByProfesional] JSON INVALIDO: {ex.Message}");
                // Only the message of the parse error is carried over; the original exception is
                // not attached.
                throw new InvalidOperationException($"No se pudo parsear JSON de solicitudes. Detalle: {ex.Message}");
            }

            Debug.WriteLine($"[GET ByProfesional] Registros: {list.Count}");
            return list;
        }

        // ==========================
        // PATCH /api/SolicitudVehiculo/{id}/marcar-retorno
        // Body (RetornoDTO):
        // {
        //   "fechaHoraRealRetorno": null | "2024-06-15T14:30:00",
        //   "estadoRetorno": "COMPLETA",
        //   "quedaParaTrasbordo": false,
        //   "observacionesRetorno": "..."
        // }
        // ==========================
        public static async Task<bool> MarcarRetornoAsync(int idSolicitud, RetornoDTO dto)
        {
            var url = new Uri(new Uri(BaseUrl), $"api/SolicitudVehiculo/{idSolicitud}/marcar-retorno");
            var req = new HttpRequestMessage(HttpMethod.Patch, url);
            req.Content = JsonContent.Create(dto);

            Debug.WriteLine($"[PATCH marcar-retorno] {url}");
            // Transport failures throw from SendAsync. An HTTP error status only makes this method
            // return false, and the body is read just for the log.
            var rsp = await _cli.SendAsync(req);
            var body = await rsp.Content.ReadAsStringAsync();

            Debug.WriteLine($"[PATCH marcar-retorno] {(int)rsp.StatusCode} => {body}");
            return rsp.IsSuccessStatusCode;
        }

        // ==========================
        // POST /api/SolicitudVehiculo
        // Body (validado por el backend):
        // SolicitudVehiculo "nueva" con CD_Estado="SOLICITADA"
        // Ej:
        // {
        //   "fK_Profesional": 45338,
        //   "fk_Programacion": null,
        //   "fechaHoraSalidaDeseada": "2025-08-26T15:30:00",
        //   "direccionOrigen": "Sede Principal",
        //   "cantidadPasajeros": 2,
        //   "tipoVehiculoPreferido": "CAMIONETA",
        //   "motivoSolicitud": "Visita a proveedores",
        //   "CD_Requisitos_Especiales": "Se requiere conductor con experiencia",
        //   "CD_Estado": "SOLICITADA"
        // }
        // ==========================
        public static async Task<bool> InsertarSolicitudAsync(SolicitudVehiculoDetail solicitud)
        {
            Uri url = new Uri(new Uri(BaseUrl), "api/SolicitudVehiculo");
            Debug.WriteLine($"[POST] {url}");
            Debug.WriteLine($"[POST] Payload: {JsonSerializer.Serialize(solicitud, _jsonCfg)}");
            // PostAsJsonAsync throws only on transport failure. A rejected request shows up as
            // false, with the reason only in the debug output.
            HttpResponseMessage rsp = await _cli.PostAsJsonAsync(url, solicitud);
            string body = await rsp.Content.ReadAsStringAsync();
            Debug.WriteLine($"[POST] Status: {(int)rsp.StatusCode} - {rsp.ReasonPhrase}");
            Debug.WriteLine($"[POST] Body: {body}");
            return rsp.IsSuccessStatusCode;
        }


        // PUT /api/SolicitudVehiculo/{id}
        // Actualiza el estado y datos de la solicitud
        // ==========================
        public static async Task<bool> ActualizarEstadoAsync(int idSolicitud, SolicitudVehiculo solicitud)
        {
            Uri url = new Uri(new Uri(BaseUrl), $"api/SolicitudVehiculo/{idSolicitud}");
            Debug.WriteLine($"[PUT] {url}");
            Debug.WriteLine($"[PUT] Payload: {JsonSerializer.Serialize(solicitud, _jsonCfg)}");
            HttpResponseMessage rsp = await _cli.PutAsJsonAsync(url, solicitud);
            string body = await rsp.Content.ReadAsStringAsync();
            Debug.WriteLine($"[PUT] Status: {(int)rsp.StatusCode} - {rsp.ReasonPhrase}");
            Debug.WriteLine($"[PUT] Body: {body}");
            return rsp.IsSuccessStatusCode;
        }


        // ==========================
        // Utilidades
        // ==========================
        static bool LooksLikeHtml(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return false;
            // TrimStart lets leading whitespace before the doctype or html tag still match.
            string t = s.TrimStart();
            // The "<head>" and "<body>" tests look anywhere in the text. A JSON body with either
            // tag inside a string value is therefore also treated as HTML.
            return t.StartsWith("<!DOCTYPE html", StringComparison.OrdinalIgnoreCase)
                || t.StartsWith("<html", StringComparison.OrdinalIgnoreCase)
                || t.Contains("<head>", StringComparison.OrdinalIgnoreCase)
                || t.Contains("<body>", StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// PAGE: Manejo de solicitudes de vehiculo (COMPLETO).
    /// </summary>
    [XamlFilePath("SolicitarVehiculo.xaml")]
    public partial class SolicitarVehiculo : ContentPage
    {
        private bool _cargando = false;

        public SolicitarVehiculo()
        {
            InitializeComponent();

            // ASIGNAR BINDINGCONTEXT DESDE LA APLICACION
            if (Application.Current?.Resources.TryGetValue("ProfesionalActual", out var profesionalObj) == true && profesionalObj is ProfesionalClass profesional)
            {
                this.BindingContext = profesional;
            }

            Debug.WriteLine("[PAGE] Solicitar Vehiculo inicializado");
        }

        /// <summary>
        /// Plantilla con el nombre completo del profesional
        /// </summary>
        static DataTemplate CrearPlantillaNombreProfesional()
        {
            return new DataTemplate(() =>
            {
                Label lblNombre = new Label();
                // The binding path is resolved against the BindingContext of each templated item.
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

            // This runs every time the page becomes visible, so returning from the detail page
            // reloads the lists.
            await ProbarYCargarAsync();
        }

        /// <summary>
        /// Prueba la conexion con la API y carga datos si es posible.
        /// </summary>
        async Task ProbarYCargarAsync()
        {
            // This is a re-entry guard. The page code runs on the UI thread and the flag is set
            // before the first await, so a second call made while a load is awaiting returns here
            // at once and does nothing.
            if (_cargando) return;
            _cargando = true;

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
                // 0 means the professional could not be found, either because the resource is
                // missing or because of an exception. The load stops without an alert to the user.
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
                await DisplayAlert("Error de conexion", ex.Message, "OK");
            }
            finally
            {
                // The finally block resets the guard on the early returns above as well.
                _cargando = false;
            }
        }

        /// <summary>
        /// Carga las solicitudes del profesional actual y las muestra (Recientes y Pasadas)
        /// </summary>
        async Task CargarSolicitudesRecientesAsync(int idProfesional)
        {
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
                    // The split needs both month and year. For example, when now is March 2025, a
                    // request for March 2024 goes to the past list, and so does one for April
                    // 2025. The "past" list holds everything outside the current month, later
                    // months included.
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

                    Debug.WriteLine($"[PAGE] Del mes actual: {solicitudesMesActual.Count}");

                    // Actualizar UI - SOLICITUDES DEL MES ACTUAL
                    if (solicitudesMesActual.Count > 0)
                    {
                        lblEmptyRecientes.IsVisible = false;
                        lblCantidadSolicitudes.Text = $"{solicitudesMesActual.Count}";
                        lblCantidadSolicitudes.TextColor = Microsoft.Maui.Graphics.Colors.White;
                        ContenedorSolicitudesRecientes.ItemsSource = solicitudesMesActual;
                    }
                    else
                    {
                        lblEmptyRecientes.IsVisible = true;
                        lblCantidadSolicitudes.Text = "0";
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
                // Errors from GetByProfesionalAsync end here rather than in the alert in
                // ProbarYCargarAsync. Only the counters change; the lists keep whatever
                // ItemsSource they had.
                Debug.WriteLine($"[PAGE] ERROR al cargar solicitudes: {ex.Message}");
                lblEmptyRecientes.IsVisible = true;
                lblEmptySolicitudesPasadas.IsVisible = true;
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

                // The text is trimmed and lowercased, and the fields below are lowercased too,
                // which makes the match case-insensitive.
                string textoBusqueda = txtBuscar.Text?.Trim().ToLower() ?? "";
                DateTime? fechaSeleccionada = fechaFiltro.Date;

                Debug.WriteLine($"[PAGE] Buscar: '{textoBusqueda}' | Fecha: {fechaSeleccionada?.ToString("yyyy-MM-dd")}");

                // Obtener TODAS las solicitudes del profesional
                int idProfesional = await ObtenerIdProfesionalAsync();
                
                // ObtenerIdProfesionalAsync returns 0 when the professional is not available.
                if (idProfesional == 0)
                {
                    Debug.WriteLine("[PAGE] ERROR: No se pudo obtener el ID del profesional");
                    _cargando = false;
                    return;
                }

                List<SolicitudVehiculoDetail> todasSolicitudes = await SolicitudVehiculoHttp.GetByProfesionalAsync(
                    idProfesional: idProfesional,
                    page: 1,
                    pageSize: 100,
                    soloActivas: true
                );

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
                    // DireccionOrigen, TipoVehiculoPreferido, QA_ESTADO and NOM_ESTADO are assumed
                    // non-null. A null one throws and ends in the catch, but only if no earlier
                    // field in the chain already matched. The number is matched as a substring, so
                    // "12" finds 12, 120 and 312. This predicate is repeated for the past list and
                    // the two copies must stay the same.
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
                    // Only the calendar day is compared; times are ignored. The same day is
                    // applied to both lists, so a day in the current month always empties the past
                    // list, and the reverse.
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
                _cargando = false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[PAGE] ERROR en AplicarFiltrosBusquedaAsync: {ex.Message}");
                // On error only the past section is marked; the current-month section keeps its
                // last contents.
                lblEmptySolicitudesPasadas.IsVisible = true;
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
                    // FK_Persona is the value sent to ByProfesional as the professional id.
                    int id = profesional.FK_Persona; // El ID_Profesional del ProfesionalClass
                    Debug.WriteLine($"[PAGE] ID Profesional desde Resources: {id}");
                    return id;
                }

                Debug.WriteLine("[PAGE] ERROR: No se pudo obtener el ID del profesional desde ningun lado");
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
            await ProbarYCargarAsync();
        }

        /// <summary>
        /// Clearing sets the date picker to no date. Whenever the picker reports a value, the
        /// search keeps only requests on that day.
        /// </summary>
        async void OnLimpiarBusqueda(object? sender, EventArgs e)
        {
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
            // The button's BindingContext is the list item it was rendered for. Anything else is
            // ignored.
            if (s is Button btn && btn.BindingContext is SolicitudVehiculoDetail solicitud)
            {
                Debug.WriteLine($"[EVT] Ir a detalle de solicitud #{solicitud.NUConsecutivo}");
                await Navigation.PushAsync(new DetalleSolicitudVehiculo(solicitud));
            }
        }
    }
}
