/*
 * Holds a vehicle class with its name, capacity, status flag, optional icon and a default-class
 * flag.
 */
namespace MelnoRen.Data.Model.Local
{
    public class ClaseVehiculos
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public int capacidad { get; set; }
        public bool estado { get; set; }
        public string? icono { get; set; } = null;
        
        public bool defaultClaseVehiculo { get; set; }
    }
}
