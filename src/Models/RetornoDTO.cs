using System;

namespace MelnoRen.Models
{
    /// <summary>
    /// Return of a request's vehicle; a null FechaHoraRealRetorno leaves the time to the API.
    /// </summary>
    public class RetornoDTO
    {
        public DateTime? FechaHoraRealRetorno { get; set; }
        public string EstadoRetorno { get; set; }
        public bool QuedaParaTrasbordo { get; set; }
        public string ObservacionesRetorno { get; set; }
    }
}
