/*
 * Holds one service record as a plain property bag with no behaviour of its own. It carries origin
 * and destination addresses and coordinates, the assigned vehicle and driver, a breakdown of
 * charges, cancellation and rating details, and several Guid tokens, each paired with an expiry
 * time. Related records are reached through virtual navigation properties that sit beside their
 * integer foreign keys.
 */
using System.Text.Json.Serialization;

namespace MelnoRen.Data.Model.Local   
{
    public class Servicios
    {
        public int Id { get; set; }
        public DateTime? Fecha { get; set; }
        /// <summary>
        /// The passenger id is a non-nullable int, so every record carries one, unlike the vehicle,
        /// driver and city keys below.
        /// </summary>
        public int UsuarioPasajeroId { get; set; }
        public virtual UsuariosPasajeros UsuarioPasajero { get; set; }
        /// <summary>
        /// The vehicle, driver-vehicle and driver keys are nullable, so a record can exist with
        /// none of them set.
        /// </summary>
        public int? VehiculoId { get; set; }
        public virtual Vehiculos Vehiculo { get; set; }
        public int? ConductorVehiculoId { get; set; }
        public virtual ConductorVehiculo ConductorVehiculo { get; set; }
        public int? ConductorId { get; set; }
        public virtual Conductores Conductor { get; set; }
        public string DireccionOrigen { get; set; }
        public string DireccionDestino { get; set; }
        public double? Km { get; set; }
        public int? Duracion { get; set; }
        public string ObservacionesCliente { get; set; }
        public string ObservacionesConductor { get; set; }
        public string ObservacionesCentral { get; set; }
        public double? Valor { get; set; }
        /// <summary>
        /// Estado is a bare int, and no enum for its values is defined among these models.
        /// </summary>
        public int Estado { get; set; }
        public int? Consolidar { get; set; }
        public double? CalificacionCliente { get; set; }
        public double? CalificacionConductor { get; set; }
        /// <summary>
        /// Origin and destination coordinates are non-nullable doubles, so an unset value reads as
        /// 0 rather than null. The final-position pairs further down are nullable.
        /// </summary>
        public double LatitudOrigen { get; set; }
        public double LongitudOrigen { get; set; }
        public double LatitudDestino { get; set; }
        public double LongitudDestino { get; set; }
        public int? ClaseVehiculoId { get; set; }
        public virtual ClaseVehiculos ClaseVehiculo { get; set; }
        public int? Cantidad { get; set; }
        public string Pasajero { get; set; }
        public double? TiempoEstimado { get; set; }
        public int? SolicitoId { get; set; }
        public string CamposAdicionales { get; set; }
        public DateTime? Fechaterminacion { get; set; }
        public double? Latfinal { get; set; }
        public double? Lngfinal { get; set; }
        public DateTime? Fechainicio { get; set; }
        /// <summary>
        /// The charge fields mix nullable int and double types. Callers must unwrap each one
        /// separately before doing any arithmetic.
        /// </summary>
        public double? Factor { get; set; }
        public int? Adicionales { get; set; }
        public int? Comision { get; set; }
        public int? Valordistacion { get; set; }
        public double? Valortiempo { get; set; }
        public double? Valorfactor { get; set; }
        public double? Total { get; set; }
        public double? ValorAdicionales { get; set; }
        public double? ValorComision { get; set; }
        public double? LatitudFinal { get; set; }
        public double? LongitudFinal { get; set; }
        public double? ValorDistacia { get; set; }
        public bool? Facturado { get; set; }
        public int? ServicioConsolidadoId { get; set; }
        public int? Siac { get; set; }
        public string ObservacionSiac { get; set; }
        public string Rechazado { get; set; }
        public int? CiudadId { get; set; }
        public virtual Ciudades Ciudad { get; set; }
        public int? PaisId { get; set; }
        public virtual Paises Pais { get; set; }
        public DateTime? FechaHoraCreacion { get; set; }
        /// <summary>
        /// OrigenServicio is raw bytes, not text, and nothing here interprets it.
        /// </summary>
        public byte[] OrigenServicio { get; set; }
        public DateTime? FechaHoraEdicion { get; set; }
        public string Edicion { get; set; }
        public DateTime? FechaHoraCancelacion { get; set; }
        public string ObservacionCancelacion { get; set; }
        public string TipoCancelacion { get; set; }        
        /// <summary>
        /// These amounts are nullable longs, while the other charges use double or int.
        /// </summary>
        public long? TiempoParaCancelacion { get; set; }
        public long? ValorPreliquidacion { get; set; }
        public long? ValorParqueaderos { get; set; }
        public long? ValorPeajes { get; set; }
        public long? ValorConductor { get; set; }
        public string ComentariosConductorFacturacion { get; set; }
        /// <summary>
        /// Each Guid token is paired with a nullable DateTime expiry. Both are optional, so a token
        /// may exist with no expiry set.
        /// </summary>
        public Guid? TokenAsignacion { get; set; }
        public DateTime? ExpireTokenAsignacion { get; set; }
        public Guid? TokenConfirmacion { get; set; }
        public DateTime? ExpireTokenConfirmacion { get; set; }
        public string AerolineaVuelo { get; set; }
        public string NumeroCelular { get; set; }
        public string ObservacionUsuarioPasajero { get; set; }
        public string ObservacionCalificacionSolicitante { get; set; }
        public int? CalificacionSolicitante { get; set; }
        public DateTime? FechaHoraCalificacionSolicitante { get; set; }
        public Guid? TokenCalificacionSolicitante { get; set; }
        public DateTime? ExpireTokenCalificacionSolicitante { get; set; }
        public string NombreCalificadorServicio { get; set; }
        public double? ValorRutaAdicional { get; set; }
        public double? ValorTiempoAdicional { get; set; }
        public bool? ServicioNoShow { get; set; }
        public string OrigenLiquidacion { get; set; }
        public string DestinoLiquidacion { get; set; }
        public int? IndicativoPais { get; set; }
        public int? UsuarioPasajeroCreadorID { get; set; }
        /// <summary>
        /// This is the only navigation property here with an explicit nullable annotation, matching
        /// its nullable creator id.
        /// </summary>
        public virtual UsuariosPasajeros? UsuarioPasajeroCreador { get; set; }

        /// <summary>
        /// Variable opcional para definir si el servicio se va a acepter o rechazar el envio del vale electronico.
        /// </summary>
        public bool SeAceptaEnviaVale { get; set; }

        /// <summary>
        /// Variable opcional para definir si el servicio se va a acepter o rechazar el pago con tarjeta de credito.
        /// </summary>
        public bool SeAceptaPagoTC { get; set; }

        /// <summary>
        /// Variable opcional para definir si el servicio es pagado con TC.
        /// </summary>
        public bool SeHaraPagoTC { get; set; }

        /// <summary>
        /// Secuencia que permite identificar el pago que se hace con TC.
        /// </summary>

        public string PagoTCID { get; set; }
        /// <summary>
        /// The card-payment token and the voucher token follow the same token-and-expiry pairing as
        /// the ones above.
        /// </summary>
        public Guid? TokenPagoTC { get; set; }
        public DateTime? ExpireTokenPagoTC { get; set; }
        public Guid? TokenValeLiquidacion { get; set; }
        public DateTime? ExpireTokenValeLiquidacion { get; set; }

        public double? ValorLiquidadoTransportador { get; set; }
        /// <summary>
        /// URLValeElectronico is stored as a nullable string, not a Uri, so nothing checks its
        /// format.
        /// </summary>
        public string? URLValeElectronico { get; set; }
        
    }
}
