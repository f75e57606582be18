/*
 * Holds a client's identity and contact data, its registration timestamp, and several boolean
 * settings stored per client; the settings have no behavior here and only carry values.
 */
using System;

namespace MelnoRen.Data.Model.Local
{
    public class Clientes
    {
        public int Id { get; set; }
        public bool Activo { get; set; }
        public string RazonSocial { get; set; }
        public string NIT { get; set; }
        public DateTime FechaRegistro { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Contacto { get; set; }
        public string Email { get; set; }
        public bool ManejoManualCC { get; set; }
        public bool ManejoValeElectronico { get; set; }
        public bool ManejoPagoTC { get; set; }
        public bool MuestraValoresVE { get; set; }
        public bool PermitePasajerosExternos { get; set; }
        public bool ManejoSMS { get; set; }
    }
}
