/*
 * Holds a request kept on the device as plain text only: every property, including ids, the birth
 * date, the token and the preliminary result, is a string. Nothing here parses, validates or
 * converts a value, so whoever reads or fills it must handle formats and empty values.
 */
namespace Estación_de_trabajo.Models
{
    /// <summary>
    /// Request saved on the device; qrVehiculo holds the JSON that the QR shows.
    /// </summary>
    public class SolicitudVehiculoQrRapido
    {
        public string documento { get; set; }
        public string idTipoVictima { get; set; }
        public string enviarQr { get; set; }
        public string tipoIdentificacionVictima { get; set; }
        public string nombres { get; set; }
        public string apellidos { get; set; }
        public string fechaNacimeinto { get; set; }
        public string celularVictima { get; set; }
        public string telFijoVictima { get; set; }
        public string idViaLlegada { get; set; }
        public string idEps { get; set; }
        public string qrVehiculo { get; set; }
        public string idUser { get; set; }
        public string token { get; set; }
        public string res_prelim { get; set; }
    }
}
