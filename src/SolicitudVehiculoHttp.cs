/*
 * Static helper that calls the request API through one shared HttpClient. It lists a
 * professional's requests and sends new requests, full updates and vehicle returns, and every URL
 * comes from resolving a relative path against BaseUrl on each call. The list call checks the
 * reply in order (HTTP failure, 204, empty body, HTML, JSON) and turns each failure into an
 * exception. The three write calls log the status and body and return IsSuccessStatusCode instead
 * of throwing on an error status. The client and the serializer options are the only state kept
 * here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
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
        /// One client serves the whole process, so calls reuse its connections. It has no base
        /// address, so every call passes an absolute Uri.
        /// </summary>
        static readonly HttpClient _cli = new();
        /// <summary>
        /// Case-insensitive matching lets camelCase JSON such as "nuConsecutivo" fill the
        /// PascalCase and upper-case properties of the models.
        /// </summary>
        static readonly JsonSerializerOptions _jsonCfg = new() { PropertyNameCaseInsensitive = true };

        // ==========================
        // GET /api/SolicitudVehiculo/ByProfesional/{idProfesional}
        // Opcional: ?page=1&pageSize=50&soloActivas=true
        // ==========================
        public static async Task<List<SolicitudVehiculoDetail>>
            GetByProfesionalAsync(int idProfesional, int page = 1, int pageSize = 50, bool soloActivas = true)
        {
            // soloActivas is written as lowercase text because bool.ToString gives "True". For
            // example, (45338, 2, 20, false) gives
            // api/SolicitudVehiculo/ByProfesional/45338?page=2&pageSize=20&soloActivas=false.
            string q = $"api/SolicitudVehiculo/ByProfesional/{idProfesional}?page={page}&pageSize={pageSize}&soloActivas={(soloActivas ? "true" : "false")}";
            // The relative path has no leading slash. It is added under BaseUrl's last segment
            // only when BaseUrl ends with "/"; otherwise it replaces that last segment.
            Uri uri = new Uri(new Uri(BaseUrl), q);

            Debug.WriteLine($"[GET ByProfesional] {uri}");
            HttpResponseMessage rsp = await _cli.GetAsync(uri);
            Debug.WriteLine($"[GET ByProfesional] Status: {(int)rsp.StatusCode} - {rsp.ReasonPhrase}");

            // The status is checked before any parsing, so an error page never reaches the JSON
            // parser. The error body goes into the exception message, so that message can hold a
            // whole HTML page.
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
                // 204 counts as a success code, so it passes the check above. It returns an empty
                // list rather than null, so callers can iterate without a null check.
                Debug.WriteLine("[GET ByProfesional] 204 No Content");
                return new List<SolicitudVehiculoDetail>();
            }

            // --- Lectura robusta ---
            string raw = await rsp.Content.ReadAsStringAsync();
            Debug.WriteLine($"[GET ByProfesional] Raw body: {raw}");
            Debug.WriteLine($"[GET ByProfesional] Len={raw?.Length ?? 0}");

            // A 200 reply whose body is empty or only whitespace also means no data, not invalid
            // JSON.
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
                // A JSON literal null becomes an empty list. Any parse error, including an object
                // where an array is expected, is rethrown below as InvalidOperationException
                // carrying only the parser's message.
                list = JsonSerializer.Deserialize<List<SolicitudVehiculoDetail>>(raw, _jsonCfg)
                       ?? new List<SolicitudVehiculoDetail>();
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[GET ByProfesional] JSON INVALIDO: {ex.Message}");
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
            // JsonContent.Create uses the web defaults, so the DTO is sent with camelCase names as
            // in the example above, and a null FechaHoraRealRetorno is sent as null.
            req.Content = JsonContent.Create(dto);

            Debug.WriteLine($"[PATCH marcar-retorno] {url}");
            var rsp = await _cli.SendAsync(req);
            // The body is read only for the log. An error status gives false rather than an
            // exception, so callers must check the result.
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
            // The logged text uses _jsonCfg, which keeps the declared property names.
            // PostAsJsonAsync below uses the web defaults (camelCase names), so the log and the
            // body actually sent differ in name casing.
            Debug.WriteLine($"[POST] Payload: {JsonSerializer.Serialize(solicitud, _jsonCfg)}");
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
            // The whole object is sent, not just the state, so any property the caller leaves
            // unset goes out as null or zero.
            Uri url = new Uri(new Uri(BaseUrl), $"api/SolicitudVehiculo/{idSolicitud}");
            Debug.WriteLine($"[PUT] {url}");
            Debug.WriteLine($"[PUT] Payload: {JsonSerializer.Serialize(solicitud, _jsonCfg)}");
            // As in the POST, the body is serialized with the web defaults rather than with
            // _jsonCfg.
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
            string t = s.TrimStart();
            // The start is matched after trimming leading whitespace and ignoring case, so "
            // <HTML lang=..." counts. Text that holds "<head>" or "<body>" anywhere also counts as
            // HTML.
            return t.StartsWith("<!DOCTYPE html", StringComparison.OrdinalIgnoreCase)
                || t.StartsWith("<html", StringComparison.OrdinalIgnoreCase)
                || t.Contains("<head>", StringComparison.OrdinalIgnoreCase)
                || t.Contains("<body>", StringComparison.OrdinalIgnoreCase);
        }
    }
}
