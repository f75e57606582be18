/*
 * Holds one document-type entry with a name and two flags. UsuariosPasajeros.TipoDocumento refers
 * to this type.
 */
using System.Text.Json.Serialization;

namespace MelnoRen.Data.Model.Local
{
    public class TipoDocumentos
    {
        public int id { get; set; }                        
        public string nombre { get; set; }                 
        public bool activo { get; set; }                    
        public bool defaultPersonas { get; set; }         
    }
}
