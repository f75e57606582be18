/*
 * Carries the document and client id used to look up a passenger user.
 */
namespace MelnoRen.Data.Model.Parameters
{
    public class PUsuarioPasajeroPorDocumento
    {
        public string documento { get; set; }
        public int clienteId { get; set; }
    }
}
