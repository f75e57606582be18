/*
 * Holds a vehicle brand with its id, name and status flag.
 */
namespace MelnoRen.Data.Model.Local
{
    public class marcaVehiculos
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public bool estado { get; set; }
    }
}
