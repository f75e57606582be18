// Stand-in for the request API of SolicitudVehiculoHttp (api/SolicitudVehiculo/...): the professionals'
// vehicle requests in memory, seeded with requests of this month and of earlier months.
namespace MelnoRen.Stubs.Api
{
    public class DatosSolicitudes
    {
        public class Solicitud
        {
            public int NUConsecutivo { get; set; }
            public int FK_Profesional { get; set; }
            public int? FK_Programacion { get; set; }
            public DateTime FechaHoraSalidaDeseada { get; set; }
            public string DireccionOrigen { get; set; }
            public string DireccionDestino { get; set; }
            public int CantidadPasajeros { get; set; }
            public string TipoVehiculoPreferido { get; set; }
            public string MotivoSolicitud { get; set; }
            public string CD_Requisitos_Especiales { get; set; }
            public string CD_Estado { get; set; }
            public string QA_ESTADO { get; set; }
            public string NOM_ESTADO { get; set; }
        }

        public class Retorno
        {
            public string EstadoRetorno { get; set; }
            public bool QuedaParaTrasbordo { get; set; }
        }

        static readonly Dictionary<string, string> nombresEstado = new()
        {
            ["SOLICITADA"] = "Solicitada",
            ["ASIGNADA"] = "Asignada",
            ["COMPLETA"] = "Completa",
            ["TRASBORDO"] = "En trasbordo",
            ["CANCELADA"] = "Cancelada",
        };

        public List<Solicitud> Solicitudes { get; } = new();

        int consecutivo = 1000;

        public DatosSolicitudes()
        {
            DateTime mes = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            Sembrar(301, mes.AddDays(9).AddHours(8), "Calle 10 # 5-20", "Hospital Central", "CAMIONETA", "Visita domiciliaria", "ASIGNADA");
            Sembrar(301, mes.AddDays(1).AddHours(7), "Sede Principal", "Barrio El Prado", "AUTOMOVIL", "Curacion de herida", "SOLICITADA");
            Sembrar(301, mes.AddDays(4).AddHours(14), "Carrera 45 # 12-30", null, "CAMIONETA", null, "COMPLETA");
            Sembrar(301, mes.AddMonths(-1).AddDays(14).AddHours(9), "Sede Principal", "Vereda La Palma", "CAMPERO", "Terapia respiratoria", "COMPLETA");
            Sembrar(301, mes.AddMonths(-2).AddDays(2).AddHours(10), "Avenida 3 # 8-15", "Clinica del Norte", "AUTOMOVIL", "Toma de muestras", "COMPLETA");
            Sembrar(301, mes.AddYears(-1).AddDays(6).AddHours(11), "Sede Principal", "Barrio San Jose", "CAMIONETA", "Control cronicos", "COMPLETA");
            Sembrar(301, mes.AddMonths(-1).AddDays(3).AddHours(15), "Sede Principal", "Barrio Centro", "AUTOMOVIL", "Visita cancelada", "CANCELADA");
            Sembrar(302, mes.AddMonths(-1).AddDays(20).AddHours(7), "Calle 80 # 20-10", "Hospital Sur", "CAMIONETA", "Traslado de equipos", "COMPLETA");
        }

        void Sembrar(int profesional, DateTime salida, string origen, string destino, string tipo, string motivo, string estado)
        {
            Insertar(new Solicitud
            {
                FK_Profesional = profesional,
                FechaHoraSalidaDeseada = salida,
                DireccionOrigen = origen,
                DireccionDestino = destino,
                CantidadPasajeros = 1,
                TipoVehiculoPreferido = tipo,
                MotivoSolicitud = motivo,
                CD_Estado = estado,
            });
        }

        Solicitud Insertar(Solicitud s)
        {
            lock (Solicitudes)
            {
                s.NUConsecutivo = ++consecutivo;
                Estado(s, s.CD_Estado);
                Solicitudes.Add(s);
                return s;
            }
        }

        static void Estado(Solicitud s, string estado)
        {
            s.CD_Estado = estado;
            s.QA_ESTADO = estado;
            s.NOM_ESTADO = nombresEstado.TryGetValue(estado, out var nombre) ? nombre : estado;
        }

        Solicitud Buscar(int id) => Solicitudes.FirstOrDefault(s => s.NUConsecutivo == id);

        public static void Mapear(WebApplication app)
        {
            app.MapGet("/api/SolicitudVehiculo/ByProfesional/{idProfesional:int}",
                (DatosSolicitudes d, int idProfesional, int? page, int? pageSize, bool? soloActivas) =>
                {
                    int tamano = Math.Max(1, pageSize ?? 50);
                    return d.Solicitudes
                        .Where(s => s.FK_Profesional == idProfesional && (soloActivas == false || s.CD_Estado != "CANCELADA"))
                        .OrderByDescending(s => s.FechaHoraSalidaDeseada)
                        .Skip((Math.Max(1, page ?? 1) - 1) * tamano)
                        .Take(tamano)
                        .ToList();
                });

            // A new request must name its professional, origin and passengers, and come as SOLICITADA.
            app.MapPost("/api/SolicitudVehiculo", (DatosSolicitudes d, Solicitud s) =>
            {
                if (s.FK_Profesional <= 0 || string.IsNullOrWhiteSpace(s.DireccionOrigen) || s.CantidadPasajeros <= 0 || s.CD_Estado != "SOLICITADA")
                {
                    return Results.BadRequest(new { mensaje = "Solicitud invalida" });
                }
                var nueva = d.Insertar(s);
                return Results.Created($"/api/SolicitudVehiculo/{nueva.NUConsecutivo}", nueva);
            });

            app.MapMethods("/api/SolicitudVehiculo/{id:int}/marcar-retorno", new[] { "PATCH" }, (DatosSolicitudes d, int id, Retorno r) =>
            {
                var s = d.Buscar(id);
                if (s == null)
                {
                    return Results.NotFound();
                }
                Estado(s, r.QuedaParaTrasbordo ? "TRASBORDO" : (string.IsNullOrEmpty(r.EstadoRetorno) ? "COMPLETA" : r.EstadoRetorno));
                return Results.Ok(s);
            });

            app.MapPut("/api/SolicitudVehiculo/{id:int}", (DatosSolicitudes d, int id, Solicitud cambio) =>
            {
                var s = d.Buscar(id);
                if (s == null)
                {
                    return Results.NotFound();
                }
                s.FK_Programacion = cambio.FK_Programacion;
                s.FechaHoraSalidaDeseada = cambio.FechaHoraSalidaDeseada;
                s.DireccionOrigen = cambio.DireccionOrigen;
                s.DireccionDestino = cambio.DireccionDestino;
                s.CantidadPasajeros = cambio.CantidadPasajeros;
                s.TipoVehiculoPreferido = cambio.TipoVehiculoPreferido;
                s.MotivoSolicitud = cambio.MotivoSolicitud;
                s.CD_Requisitos_Especiales = cambio.CD_Requisitos_Especiales;
                Estado(s, cambio.CD_Estado ?? s.CD_Estado);
                return Results.Ok(s);
            });
        }
    }
}
