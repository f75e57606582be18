namespace MelnoRen.Models
{
    /// <summary>
    /// Vehicle request as the request API lists it: its number (NUConsecutivo, the id its calls take) and
    /// its state's code (QA_ESTADO) and name (NOM_ESTADO).
    /// </summary>
    public class SolicitudVehiculoDetail : SolicitudVehiculo
    {
        public int NUConsecutivo { get; set; }
        public string QA_ESTADO { get; set; }
        public string NOM_ESTADO { get; set; }
    }
}
