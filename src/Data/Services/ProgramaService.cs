/*
 * Fetches the program list from the remote API using the bearer token kept in preferences and
 * deserializes the JSON array. A failing status or any exception gives an empty list.
 */
using MelnoRen;
using MelnoRen.Data.Interfaces;
using MelnoRen.Data.Model.Local;
using Microsoft.Maui.Storage;
using System.Text.Json;

namespace MelnoRen.Data.Services

{
    public class ProgramaService : IProgramaService
    {
        #region V1
        HttpClient _client;
        JsonSerializerOptions _serializerOptions;
        HttpClientHandler handler = new HttpClientHandler();

        public ProgramaService()
        {
            _client = new HttpClient();
            // Deserialization maps camel-case keys, so Programa and SubPrograma are read from
            // "programa" and "subPrograma"; other casings are not matched.
            _serializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true
            };
        }

        public async Task<List<Programas>> GetProgramas()
        {
            try
            {
                Uri uri = new Uri(string.Format(Constants.Services_Selberio_API_NG, "api/programas/getprogramas", string.Empty));

                if (_client.DefaultRequestHeaders != null)
                {
                    // The client's default headers persist across calls, so the old token is
                    // removed before the freshly read one is added.
                    _client.DefaultRequestHeaders.Remove("Authorization");
                }
                _client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Preferences.Default.Get<string>("Token",""));

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    // A JSON null body yields null rather than an empty list.
                    return JsonSerializer.Deserialize<List<Programas>>(await response.Content.ReadAsStringAsync(), _serializerOptions);
                }
                else
                {
                    return new List<Programas>();
                }
            }
            catch (Exception ex)
            {
                return new List<Programas>();
            }
        }
        #endregion
    }
}
