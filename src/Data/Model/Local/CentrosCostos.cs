/*
 * Holds one cost center of a client, optionally pointing to a parent cost center by id and by
 * name, with an active flag.
 */
namespace MelnoRen.Data.Model.Local
{
    public class CentrosCostos
    {
        public int id { get; set; }
        public int? centroCostoPadreId { get; set; }
        public string? centroCostoPadre { get; set; }
        public string nombre { get; set; }
        public string? codigo { get; set; }
        public int clienteId { get; set; }
        public Clientes? cliente { get; set; }
        public bool activo { get; set; }
    }
}
