/*
 * Holds one passenger user: credentials and reset tokens, contact details, location, role, client,
 * cost centre and document type. Related records are exposed through virtual navigation properties
 * next to their nullable keys. The only logic is the computed NombreCompleto.
 */
using System.Text.Json.Serialization;

namespace MelnoRen.Data.Model.Local
{
    public class UsuariosPasajeros
    {
        /// <summary>
        /// The model carries two separate integer identifiers, UsuarioPasajeroID and Id, and
        /// nothing here ties them together.
        /// </summary>
        public int UsuarioPasajeroID { get; set; }
        public int Id { get; set; }
        public string Clave { get; set; }
        public bool? PasswordReset { get; set; }
        public DateTime? FechaCambioClave { get; set; }
        public Guid? TokenRecuperarContrasena { get; set; }
        public Guid? Token { get; set; }
        public DateTime? ExpireToken { get; set; }
        /// <summary>
        /// The failed-attempt count is nullable, so a user with no recorded attempts can read null
        /// instead of 0.
        /// </summary>
        public int? IntentosFallidos { get; set; }
        public bool Pasajero { get; set; }
        public bool Activo { get; set; }
        public int? RolId { get; set; }
        public virtual Roles Rol { get; set; }
        public int? ClienteId { get; set; }
        public virtual Clientes Cliente { get; set; }
        public int? CentroDeCostosId { get; set; }
        public virtual CentrosCostos CentroCostos { get; set; }
        public string Nombres { get; set; }
        public string Apellidos { get; set; }
        public string Documento { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Celular { get; set; }
        public string Email { get; set; }
        public string Foto { get; set; }
        public double? Latitud { get; set; }
        public double? Longitud { get; set; }
        public int? TipoDocumentoId { get; set; }
        public virtual TipoDocumentos TipoDocumento { get; set; }
        public DateTime? FechaNacimiento { get; set; }
        /// <summary>
        /// CiudadId is non-nullable, while PaisId is optional.
        /// </summary>
        public int CiudadId { get; set; }
        public virtual Ciudades Ciudad { get; set; }
        public int? PaisId { get; set; }
        public virtual Paises Pais { get; set; }
        public Guid? TokenConfirmacionServicio { get; set; }
        public Guid? TokenConfirmacionVale { get; set; }
        public int? IndicativoPais { get; set; }
        /// <summary>
        /// Joins first and last names with one space. For example, Nombres "Ana" and Apellidos
        /// "Ruiz" give "Ana Ruiz". A null part concatenates as empty, so a missing Apellidos yields
        /// "Ana " with a trailing space.
        /// </summary>
        public string NombreCompleto => Nombres + " " + Apellidos;
    }
}
