/*
 * Fetches the active professions from the remote API with the stored bearer token and deserializes
 * the JSON reply. An error status or any exception yields an empty list instead.
 */
using MelnoRen;
using MelnoRen.Data.Interfaces;
using MelnoRen.Data.Model.Local;
using Microsoft.Maui.Storage;
using System.Text.Json;

namespace MelnoRen.Data.Services

{
    public class ProfesionesService : IProfesionesService
    {
        #region V1
        HttpClient _client;
        JsonSerializerOptions _serializerOptions;
        HttpClientHandler handler = new HttpClientHandler();

        public ProfesionesService()
        {
            _client = new HttpClient();
            // Camel-case naming makes deserialization expect keys such as "id" and "nombre" for Id
            // and Nombre. Matching is case-sensitive, so a key "Nombre" in the reply would stay
            // unset. WriteIndented affects only serialization.
            _serializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true
            };
        }

        public async Task<List<Profesiones>> GetProfesionesActivas()
        {
            try
            {
                Uri uri = new Uri(string.Format(Constants.Services_Selberio_API_NG, "api/profesiones/GetProfesionesActivas", string.Empty));

                if (_client.DefaultRequestHeaders != null)
                {
                    // The headers live on the client, which is reused across calls, so the
                    // previous call's Authorization value is dropped before the current token is
                    // added.
                    _client.DefaultRequestHeaders.Remove("Authorization");
                }
                _client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Preferences.Default.Get<string>("Token",""));

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    // A reply body of JSON null returns null, while an empty or malformed body
                    // throws and ends in the catch's empty list.
                    return  JsonSerializer.Deserialize<List<Profesiones>>(await response.Content.ReadAsStringAsync(), _serializerOptions);
                }
                else
                {
                    return new List<Profesiones>();
                }
            }
            catch (Exception ex)
            {
                return new List<Profesiones>();
            }
        }
        #endregion
    }
}
