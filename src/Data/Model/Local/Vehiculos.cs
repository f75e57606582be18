/*
 * Holds one vehicle: plate, line, model year, current position, affiliation and retirement notes,
 * city and owner. Its property names are lower camel case, and its navigation properties are not
 * virtual, unlike Servicios.
 */
using System.Text.Json.Serialization;

namespace MelnoRen.Data.Model.Local
{
    public class Vehiculos
    {
        public int id { get; set; }
        public string placa { get; set; }
        public int lineaId { get; set; }
        public Lineas linea { get; set; }
        public int modelo { get; set; }
        /// <summary>
        /// The position and all four date fields are non-nullable. If a record never sets them, the
        /// coordinates read 0 and the dates read DateTime.MinValue.
        /// </summary>
        public double latitudActual { get; set; }
        public double longitudActual { get; set; }
        /// <summary>
        /// servicioHasta is kept as a string, not a DateTime, so any date in it is not parsed.
        /// </summary>
        public string servicioHasta { get; set; }
        public bool estado { get; set; }
        public DateTime fechaUbicacionActual { get; set; }
        public string numeroInterno { get; set; }
        public string estadoAfiliacion { get; set; }
        public DateTime fechaAfiliacion { get; set; }
        public string observacionGeneral { get; set; }
        public string observacionRetiro { get; set; }
        public string observacionNovedad { get; set; }
        public DateTime fechaIngreso { get; set; }
        public int ciudadId { get; set; }
        public Ciudades ciudad { get; set; }
        public int propietarioId { get; set; }
        public Propietarios propietario { get; set; }
    }
}
