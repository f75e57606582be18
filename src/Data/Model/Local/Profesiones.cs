/*
 * Holds a profession with its id, name and active flag.
 */
namespace MelnoRen.Data.Model.Local
{
    public class Profesiones
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public bool Activo { get; set; }
    }
}
