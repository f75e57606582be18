/*
 * Holds a driver's personal data, location coordinates, document-type and city links, login
 * credentials and token fields, and exposes a computed full name.
 */
using System;

namespace MelnoRen.Data.Model.Local
{
    public class Conductores
    {
        public int id { get; set; }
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
        public DateTime fechaNacimiento { get; set; }
        public int ciudadId { get; set; }
        public Ciudades? ciudad { get; set; }
        public string clave { get; set; }
        public bool passwordReset { get; set; }
        public DateTime fechaCambioClave { get; set; }
        public string tokenRecuperarContrasena { get; set; }
        public string token { get; set; }
        public DateTime expiretoken { get; set; }
        public int intentosFallidos { get; set; }
        public bool activo { get; set; }
        public string tokenConfirmacionAsignacion { get; set; }

        /// <summary>
        /// Joins nombres and apellidos with one space, and a null part counts as empty, so nombres
        /// "Ana" with apellidos null gives "Ana " with a trailing space. Because it has only a
        /// getter, System.Text.Json writes it when serializing but never reads it back.
        /// </summary>
        public string NombreCompleto { get { return nombres + " " + apellidos; }  }
    }
}
