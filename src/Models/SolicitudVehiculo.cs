using System;

namespace MelnoRen.Models
{
    /// <summary>
    /// Vehicle request as the request API takes it; a new one carries CD_Estado "SOLICITADA".
    /// </summary>
    public class SolicitudVehiculo
    {
        public int FK_Profesional { get; set; }
        public int? FK_Programacion { get; set; }
        public DateTime FechaHoraSalidaDeseada { get; set; }
        public string DireccionOrigen { get; set; }
        public string DireccionDestino { get; set; }
        public int CantidadPasajeros { get; set; }
        public string TipoVehiculoPreferido { get; set; }
        public string MotivoSolicitud { get; set; }
        public string CD_Requisitos_Especiales { get; set; }
        public string CD_Estado { get; set; }
    }
}
