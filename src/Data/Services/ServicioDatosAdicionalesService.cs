/*
 * Posts an IpsId filter to the remote API with the stored bearer token and deserializes the reply
 * into ResultServiciosDatosAdicionales entries. Callers must handle three outcomes: a list on
 * success, null on an error status, and an empty list when the request or parsing throws.
 */
using MelnoRen.Data.Interfaces;
using MelnoRen.Data.Model.Local;
using MelnoRen.Data.Model.Parameters;
using MelnoRen.Data.Model.Result;
using Microsoft.Maui.Storage;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;

namespace MelnoRen.Data.Services

{
    public class ServicioDatosAdicionalesService : IServicioDatosAdicionalesService
    {
        HttpClient _client;
        JsonSerializerOptions _serializerOptions;
        HttpClientHandler handler = new HttpClientHandler();

        public ServicioDatosAdicionalesService()
        {
            _client = new HttpClient();
            // These options are used only to read the reply. They expect camel-case keys such as
            // "ipsId" and "nombresProfesional", matched case-sensitively.
            _serializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true
            };
        }

        public async Task<List<ResultServiciosDatosAdicionales>> PostLeeProfesionalesEnTurnosServiciosProgramados(PPostLeeProfesionalesEnTurnosServiciosProgramados data)
        {
            try
            {
                Uri uri = new Uri(string.Format(Constants.Services_Selberio_API_NG, "api/ServiciosDatosAdicionales/LeeProfesionalesEnTurnosServiciosProgramados", string.Empty));

                if (_client.DefaultRequestHeaders != null)
                {
                    // Removing first keeps exactly one Authorization value on the reused client
                    // when the method is called repeatedly.
                    _client.DefaultRequestHeaders.Remove("Authorization");
                }
                _client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Preferences.Default.Get<string>("Token", ""));

                // The body is serialized by PostAsJsonAsync with its own defaults, not with
                // _serializerOptions.
                HttpResponseMessage response = await _client.PostAsJsonAsync(uri, data);

                if (response.IsSuccessStatusCode)
                {
                    // The getter-only NombreCompletoProfesional and FechaHoraServicio are not
                    // filled from the reply; they are computed on the object.
                    return JsonSerializer.Deserialize<List<ResultServiciosDatosAdicionales>>(await response.Content.ReadAsStringAsync(), _serializerOptions);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return new List<ResultServiciosDatosAdicionales>();

            }
        }
    }
}
