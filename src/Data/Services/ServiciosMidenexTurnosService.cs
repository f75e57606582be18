/*
 * Sends shift vehicle-assignment requests to the remote API: one asks for the next vehicle, the
 * other for a fixed vehicle tied to a servicioId. Both methods share one HttpClient whose
 * Authorization header is replaced with the stored token on each call. Each serializes the request
 * with the camel-case options and deserializes the reply into ServiciosMidenexTurnos. An error
 * status or any exception yields null, so callers must check for null before use.
 */
using MelnoRen.Data.Interfaces;
using MelnoRen.Data.Model.Local;
using MelnoRen.Data.Model.Parameters;
using Microsoft.Maui.Storage;
using System.Text;
using System.Text.Json;

namespace MelnoRen.Data.Services
{
    public class ServiciosMidenexTurnosService : IServiciosMidenexTurnosService
    {
        #region v1
        HttpClient _client;
        JsonSerializerOptions _serializerOptions;
        HttpClientHandler handler = new HttpClientHandler();

        public ServiciosMidenexTurnosService()
        {
            _client = new HttpClient();
            // These options are used in both directions here. Outgoing names are camel-cased
            // (IpsId as "ipsId", DIT as "dit") and indented, and reply keys must match the same
            // camel-case form exactly.
            _serializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true
            };
        }

        public async Task<ServiciosMidenexTurnos> UpdateAsignarSiguienteVehiculoEnTurno(PUpdateAsignarSiguienteVehiculoEnTurno data)
        {
            try
            {
                Uri uri = new Uri(string.Format(Constants.Services_Selberio_API_NG, "api/ServiciosMidenexTurnos/UpdateAsignarSiguienteVehiculoEnTurno", string.Empty));

                if (_client.DefaultRequestHeaders != null)
                {
                    _client.DefaultRequestHeaders.Remove("Authorization");
                }
                // The token is refreshed on this client per call.
                _client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Preferences.Default.Get<string>("Token",""));

                // Unlike the PostAsJsonAsync calls in the other services, this body is built with
                // _serializerOptions, so its naming matches the form the reply is read with.
                var content = new StringContent(JsonSerializer.Serialize(data, _serializerOptions), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await _client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    return JsonSerializer.Deserialize<ServiciosMidenexTurnos>(await response.Content.ReadAsStringAsync(), _serializerOptions);
                }
                else
                {
                    // An error status and a thrown exception both end in null, so the caller
                    // cannot tell them apart.
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public async Task<ServiciosMidenexTurnos> UpdateAsignarVehiculoFijoEnTurno(PUpdateAsignarVehiculoFijoEnTurno data)
        {
            try
            {
                Uri uri = new Uri(string.Format(Constants.Services_Selberio_API_NG, "api/ServiciosMidenexTurnos/UpdateAsignarVehiculoFijoEnTurno", string.Empty));

                if (_client.DefaultRequestHeaders != null)
                {
                    _client.DefaultRequestHeaders.Remove("Authorization");
                }
                _client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Preferences.Default.Get<string>("Token",""));

                // This also serializes servicioId along with the shared fields; otherwise the
                // request follows the same steps as the next-vehicle call.
                var content = new StringContent(JsonSerializer.Serialize(data, _serializerOptions), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await _client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    return JsonSerializer.Deserialize<ServiciosMidenexTurnos>(await response.Content.ReadAsStringAsync(), _serializerOptions);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion

    }

}
