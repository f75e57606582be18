/*
 * Holds an owner's identification, contact, city and bank account data, a second identity block
 * (documentosPagos, nombresPagos, dvPagos, tipoIdentificacionPagos) and an entry date.
 */
using System;

namespace MelnoRen.Data.Model.Local
{
    public class Propietarios
    {
        public int id { get; set; }
        /// <summary>
        /// This is a long rather than an int, so identification numbers above 2,147,483,647, such
        /// as 9001234567, still fit.
        /// </summary>
        public long numIdentificacionPropietario { get; set; }
        public string nombrePropietario { get; set; }
        public string direccionPropietario { get; set; }
        public string celularesPropietario { get; set; }
        public int ciudadId { get; set; }
        public Ciudades ciudad { get; set; }
        public string emailPropietario { get; set; }
        public string nombreBanco { get; set; }
        public string tipoCuenta { get; set; }
        public string numeroCuenta { get; set; }
        public string tipoIdentificacionPropietario { get; set; }
        public string envioNotificacion { get; set; }
        public int documentosPagos { get; set; }
        public string nombresPagos { get; set; }
        public int dvPagos { get; set; }
        public string tipoIdentificacionPagos { get; set; }
        public DateTime fechaIngreso { get; set; }
    }
}
