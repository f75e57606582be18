/*
 * Looks up a passenger user by document and client id through the remote API, sending the stored
 * bearer token. On an error status or an exception it returns an empty
 * ResultUsuarioPasajeroPorDocumento instead of null, whose Id is 0 and whose strings are null.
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
    public class UsuarioPasajeroPorDocumentoService : IUsuarioPasajeroPorDocumentoService
    {
        HttpClient _client;
        JsonSerializerOptions _serializerOptions;
        HttpClientHandler handler = new HttpClientHandler();

        public UsuarioPasajeroPorDocumentoService()
        {
            _client = new HttpClient();
            // Reply keys are read case-sensitively in camel case, so Clave comes from "clave" and
            // expireToken from "expireToken".
            _serializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true
            };
        }

        #region V1
        public async Task<ResultUsuarioPasajeroPorDocumento> GetRCDUsuarioPasajeroPorDocumento(PUsuarioPasajeroPorDocumento data)
        {
            try
            {
                Uri uri = new Uri(string.Format(Constants.Services_Selberio_API_NG, "api/UsuarioPasajeros/GetRCDUsuarioPasajeroPorDocumento", string.Empty));

                if (_client.DefaultRequestHeaders != null)
                {
                    // Clearing the prior Authorization value keeps only the current token on this
                    // reused client.
                    _client.DefaultRequestHeaders.Remove("Authorization");
                }
                _client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Preferences.Default.Get<string>("Token",""));

                // PostAsJsonAsync serializes with its own defaults, not with the camelCase
                // _serializerOptions.
                HttpResponseMessage response = await _client.PostAsJsonAsync(uri, data);

                if (response.IsSuccessStatusCode)
                {
                    // A body of JSON null returns null here, the one path that does not yield an
                    // object.
                    return JsonSerializer.Deserialize<ResultUsuarioPasajeroPorDocumento>(await response.Content.ReadAsStringAsync(), _serializerOptions);
                }
                else
                {
                    // A non-success status and a caught exception both produce this blank
                    // instance, so the two cannot be told apart from the result.
                    return new ResultUsuarioPasajeroPorDocumento();
                }
            }
            catch (Exception ex)
            {
                return  new ResultUsuarioPasajeroPorDocumento();
            }
        }
        #endregion
    }
    }
