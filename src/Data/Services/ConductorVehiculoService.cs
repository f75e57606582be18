/*
 * Fetches one conductor-vehicle record from the backend by its numeric id and returns it as a
 * ConductorVehiculo. Each call builds the address from the shared template in Constants, swaps in
 * a bearer token read from Preferences under "Token", sends a GET and deserializes the body with
 * camel-case options. A failed status and every exception alike yield null.
 */
using MelnoRen.Data.Interfaces;
using MelnoRen.Data.Model.Local;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace MelnoRen.Data.Services
{
    public class ConductorVehiculoService : IConductorVehiculoService
    {

        HttpClient _client;
        JsonSerializerOptions _serializerOptions;
        HttpClientHandler handler = new HttpClientHandler();

        public ConductorVehiculoService()
        {
            _client = new HttpClient();
            _serializerOptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true
            };
        }

        public async Task<ConductorVehiculo> ConductorVehiculosGetConductorVehiculoId(int data)
        {
            try
            {
                // With data = 7 the address becomes the base address plus
                // api/ConductorVehiculos/GetConductorVehiculo/7. The extra string.Empty argument
                // matches no placeholder and is ignored.
                Uri uri = new Uri(string.Format(Constants.Services_Selberio_API_NG, "api/ConductorVehiculos/GetConductorVehiculo/" + data.ToString(), string.Empty));
                if (_client.DefaultRequestHeaders != null)
                {
                    // Default headers persist on this instance's HttpClient, so the previous token
                    // is removed first. Adding without removing would stack a second Authorization
                    // value.
                    _client.DefaultRequestHeaders.Remove("Authorization");
                }
                _client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Preferences.Default.Get("Token", ""));


                HttpResponseMessage _Response = await _client.GetAsync(uri);

                if (_Response.IsSuccessStatusCode)
                {
                    var content = await _Response.Content.ReadAsStringAsync();
                    // The camel-case policy also applies when reading, mapping camel-case JSON
                    // names onto the model's PascalCase properties.
                    return JsonSerializer.Deserialize<ConductorVehiculo>(content, _serializerOptions);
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
