/*
 * Holds a country with its name, numeric dialing prefix and integer active value.
 */
namespace MelnoRen.Data.Model.Local
{
    public class Paises
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public int indicativoPais { get; set; }
        public int activo { get; set; }
    }
}
