/*
 * Wraps five GET calls to one web service. Each call turns the JSON reply into a model type
 * through GetFromJsonAsync, and all of them share one HttpClient with a fixed base address. Each
 * method returns the task without awaiting it, so HTTP errors and JSON errors show up only when
 * the caller awaits the task.
 */
using System.Collections.ObjectModel;
using System.Net.Http.Json;

namespace Estación_de_trabajo.Models
{
    /// <summary>
    /// Client for the workstation service's lists (clinics, staff, programmes, professions).
    /// </summary>
    public class ApiService
    {
        /// <summary>
        /// The trailing slash is needed: without it, the relative paths below would replace the
        /// last segment "ws" instead of being added after it.
        /// </summary>
        const string urlBase = "https://sci.example/ReportesvvE/v05/ws/";

        readonly HttpClient _client = new() { BaseAddress = new Uri(urlBase) };

        public Task<ObservableCollection<IPSNuevo>> GetListaResultadoIps() =>
            _client.GetFromJsonAsync<ObservableCollection<IPSNuevo>>("lista_ips.php");

        /// <summary>
        /// idIps goes into the query string unchanged; for example, 7 gives
        /// funcionarios_ips.php?id_ips=7.
        /// </summary>
        public Task<ObservableCollection<Profesional>> GetFuncionariosPorIps(int idIps) =>
            _client.GetFromJsonAsync<ObservableCollection<Profesional>>($"funcionarios_ips.php?id_ips={idIps}");

        public Task<List<Programa>> GetProgramas() =>
            _client.GetFromJsonAsync<List<Programa>>("programas.php");

        public Task<List<Profesion>> GetProfesiones() =>
            _client.GetFromJsonAsync<List<Profesion>>("profesiones.php");

        public Task<PaginadoFuncionarios> LLamarPaginadoFuncionarios() =>
            _client.GetFromJsonAsync<PaginadoFuncionarios>("funcionarios.php");
    }
}
