/*
 * Holds a passenger user returned by a document lookup: credentials and token state, links to the
 * role, client, cost center, document type, city and country, personal and contact data, and
 * location.
 */
using MelnoRen.Data.Model.Local;
using System;

namespace MelnoRen.Data.Model.Result
{
    public class ResultUsuarioPasajeroPorDocumento
    {
        /// <summary>
        /// When the lookup returns an error status or throws, UsuarioPasajeroPorDocumentoService
        /// returns a fresh instance, so in that case Id is 0 and all strings are null.
        /// </summary>
        public int Id { get; set; }
        public string Clave { get; set; }
        public bool passwordReset { get; set; }
        public DateTime fechaCambioClave { get; set; }
        public string tokenRecuperarContrasena { get; set; }
        public string token { get; set; }
        public DateTime expireToken { get; set; }
        public int intentosFallidos { get; set; }
        public bool pasajero { get; set; }
        public bool activo { get; set; }
        public int rolId { get; set; }
        public Roles? rol { get; set; }
        public int clienteId { get; set; }
        public Clientes? cliente { get; set; }
        public int centroDeCostosId { get; set; }
        public CentrosCostos? centroCostos { get; set; }
        public string nombres { get; set; }
        public string apellidos { get; set; }
        public string documento { get; set; }
        public string direccion { get; set; }
        public string telefono { get; set; }
        public string celular { get; set; }
        public string email { get; set; }
        public string foto { get; set; }
        public double latitud { get; set; }
        public double longitud { get; set; }
        public int tipoDocumentoId { get; set; }
        public TipoDocumentos? tipoDocumento { get; set; }
        /// <summary>
        /// This is nullable, so a JSON null is accepted here, where a non-nullable DateTime would
        /// fail deserialization.
        /// </summary>
        public DateTime? fechaNacimiento { get; set; }
        public int ciudadId { get; set; }
        public Ciudades? ciudad { get; set; }
        public int paisId { get; set; }
        public Paises? pais { get; set; }
        public string tokenConfirmacionServicio { get; set; }
        public string tokenConfirmacionVale { get; set; }
        public int indicativoPais { get; set; }
        /// <summary>
        /// This is a plain settable value read from the response, not computed from nombres and
        /// apellidos as Conductores.NombreCompleto is.
        /// </summary>
        public string nombreCompleto { get; set; }
    }
}
