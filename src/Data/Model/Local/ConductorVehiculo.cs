/*
 * Links one driver to one vehicle by their ids, with an optional navigation object for each and a
 * status flag.
 */
namespace MelnoRen.Data.Model.Local
{
    public class ConductorVehiculo
    {
        public int id { get; set; }
        public int conductorId { get; set; }
        public Conductores? conductor { get; set; }
        public int vehiculoId { get; set; }
        public Vehiculos? Vehiculo { get; set; }
        public bool estado { get; set; }
    }

}
