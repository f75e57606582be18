/*
 * Holds a city record with its id, name, integer active value and CodTercero.
 */
namespace MelnoRen.Data.Model.Local
{
    public class Ciudades
    {
        public int CiudadId { get; set; }
        public string Nombre { get; set; }
        public int Activo { get; set; }
        public string CodTercero { get; set; }


    }
}
