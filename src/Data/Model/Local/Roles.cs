/*
 * Holds a role owned by one client, with active and administrator flags and an optional qryWhere
 * string.
 */
namespace MelnoRen.Data.Model.Local
{
    public class Roles
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public bool activo { get; set; }
        public bool administrador { get; set; }
        public int clienteid { get; set; }
        public Clientes? cliente { get; set; }
        public string? qryWhere { get; set; }
    }
}
