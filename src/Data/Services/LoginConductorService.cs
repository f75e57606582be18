/*
 * Sends the driver's login parameters to the backend as JSON and returns the parsed
 * ResultLoginConductor. Unlike the other services here, no Authorization header is set. A
 * non-success status or any exception returns null.
 */
using MelnoRen.Data.Interfaces;
using MelnoRen.Data.Model.Parameters;
using MelnoRen.Data.Model.Result;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace MelnoRen.Data.Services
{
    public class LoginConductorService : ILoginConductor
    {

        HttpClient _client;
        JsonSerializerOptions _serializerOptions;
        HttpClientHandler handler = new HttpClientHandler();

        public LoginConductorService()
        {
            _client = new HttpClient();
            _serializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true
            };
        }

        public async Task<ResultLoginConductor> LoginConductor(PLoginConductor data)
        {
            try
            {
                Uri uri = new Uri(string.Format(Constants.Services_Selberio_API_NG, "api/login/loginconductorLG04", string.Empty));

                // PostAsJsonAsync without options serializes with web defaults, which already use
                // camel-case names, so _serializerOptions only shapes how the response is read.
                HttpResponseMessage _Response = await _client.PostAsJsonAsync<PLoginConductor>(uri, data);

                if (_Response.IsSuccessStatusCode)
                {
                    var content = await _Response.Content.ReadAsStringAsync();
                    // A successful body that is the JSON literal null also deserializes to null,
                    // which callers cannot tell apart from a failure.
                    return JsonSerializer.Deserialize<ResultLoginConductor>(content, _serializerOptions);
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

    }
}
