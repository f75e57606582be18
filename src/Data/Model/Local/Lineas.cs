/*
 * Holds a vehicle line that belongs to one brand and one vehicle class, each linked by id with an
 * optional navigation object.
 */
namespace MelnoRen.Data.Model.Local
{
    public class Lineas
    {
        public int id { get; set; }
        public int marcaVehiculoId { get; set; }
        public marcaVehiculos? marcaVehiculo { get; set; }
        public string nombre { get; set; }
        public bool estado { get; set; }
        public int claseVehiculoId { get; set; }
        public ClaseVehiculos? claseVehiculo { get; set; }
    }
}
