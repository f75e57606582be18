// Stand-in data and logic of the Selberio API: clinics, professionals on duty, professions, programs,
// passengers, driver-vehicle links, the shift queue (round robin) and the fixed vehicle of each service.
namespace MelnoRen.Stubs.Api
{
    public class DatosSelberio
    {
        public const int ClienteId = 26;

        public record Ips(int Id, string IpsNombre, int CiudadId, bool CicloCorto, bool CicloLargo);
        public record ProgramaDato(int Id, string Programa, string SubPrograma, string Prefactura, int Activo);
        public record Profesion(int Id, string Nombre, bool Activo);
        public record Profesional(int Id, int ServicioId, int IpsId, int ProgramaId, string Nombres, string Apellidos, string Documento, int UsuarioPasajeroId, int? Hora);
        public record Pasajero(int Id, int ClienteId, string Documento, string Nombres, string Apellidos, string Direccion, string Celular);
        public record Conductor(int Id, string Nombres, string Apellidos, string Documento, string Celular);
        public record ConductorVehiculo(int Id, Conductor Conductor, int VehiculoId, string Placa);

        public List<Ips> Clinicas { get; } = new()
        {
            new(1, "IPS NORTE", 1, true, false),
            new(2, "IPS SUR", 1, false, true),
        };

        public List<ProgramaDato> Programas { get; } = new()
        {
            new(1, "DOMICILIARIO", "DOMICILIARIO: (PALIATIVOS, AGUDOS, CRÓNICOS)", "POR HORAS", -1),
            new(2, "CRONICOS", "CRÓNICOS", "POR VISITA", -1),
            new(3, "TERAPIAS", "TERAPIAS DOMICILIARIAS", "POR SESION", -1),
        };

        public List<Profesion> Profesiones { get; } = new()
        {
            new(1, "MEDICO", true),
            new(2, "ENFERMERA", true),
            new(3, "FISIOTERAPEUTA", true),
            new(4, "PSICOLOGO", false),
        };

        public List<Profesional> EnTurno { get; } = new()
        {
            new(101, 5001, 1, 1, "ANA MARIA", "GOMEZ LOPEZ", "52000001", 301, 7),
            new(102, 5002, 1, 2, "CARLOS", "RUIZ DIAZ", "79000002", 302, 8),
            new(201, 6001, 2, 3, "LUISA", "MARTINEZ SOTO", "1010000003", 303, 9),
            new(202, 6002, 2, 1, "JORGE", "PEREZ VELEZ", "1020000004", 304, 10),
        };

        public List<Pasajero> Pasajeros { get; } = new()
        {
            new(301, ClienteId, "52000001", "ANA MARIA", "GOMEZ LOPEZ", "ENFERMERA", "3101000001"),
            new(302, ClienteId, "79000002", "CARLOS", "RUIZ DIAZ", "MEDICO", "3101000002"),
            new(303, ClienteId, "1010000003", "LUISA", "MARTINEZ SOTO", "FISIOTERAPEUTA", "3101000003"),
            new(304, ClienteId, "1020000004", "JORGE", "PEREZ VELEZ", "", "3101000004"),
            new(399, 27, "52000001", "ANA", "OTRA EMPRESA", "MEDICO", "3101000099"),
        };

        public List<ConductorVehiculo> Vinculos { get; } = new()
        {
            new(901, new(1, "PEDRO", "CASTRO", "80000001", "3001112233"), 11, "ABC123"),
            new(902, new(2, "JUAN", "MORA", "80000002", "3004445566"), 12, "DEF456"),
            new(903, new(3, "LUIS", "VARGAS", "80000003", "3007778899"), 13, "GHI789"),
        };

        /// <summary>Driver-vehicle links in the order the shift queue hands them out.</summary>
        public List<int> ColaTurno { get; } = new() { 902, 903 };

        /// <summary>The fixed vehicle of each service (CicloCorto).</summary>
        public Dictionary<int, int> VehiculoFijo { get; } = new() { [5001] = 901, [5002] = 901 };

        readonly HashSet<int> ocupados = new();
        int siguiente;

        /// <summary>
        /// The next free link of the queue from where the last one was taken, round robin; null when none is free.
        /// </summary>
        public ConductorVehiculo SiguienteEnTurno()
        {
            lock (ocupados)
            {
                for (int i = 0; i < ColaTurno.Count; i++)
                {
                    int id = ColaTurno[(siguiente + i) % ColaTurno.Count];
                    if (ocupados.Add(id))
                    {
                        siguiente = (siguiente + i + 1) % ColaTurno.Count;
                        return Vinculos.First(v => v.Id == id);
                    }
                }
                return null;
            }
        }

        static object Servicio(Profesional p) => new
        {
            id = p.ServicioId,
            fecha = p.Hora == null ? (DateTime?)null : DateTime.Today.AddHours(p.Hora.Value),
            usuarioPasajeroId = p.UsuarioPasajeroId,
        };

        object Turno(SolicitudTurno turno, int servicioId, ConductorVehiculo vinculo) => new
        {
            id = servicioId,
            fechaHoraServicioTurno = new DateTime(turno.YET, turno.MOT, turno.DIT, turno.HOT, turno.MIT, 0),
            fechaHoraCreacionRegistro = DateTime.Now,
            nombreIps = turno.NombreIPS,
            nombreConductor = vinculo == null ? "" : vinculo.Conductor.Nombres + " " + vinculo.Conductor.Apellidos,
            placa = vinculo == null ? "Sin Definir" : vinculo.Placa,
            nombreProfesional = turno.NombreProfesional,
            documento = turno.Documento,
            profesionId = turno.ProfesionId,
            profesion = Profesiones.FirstOrDefault(p => p.Id == turno.ProfesionId)?.Nombre,
            usuarioPasajeroId = turno.UsuarioPasajeroId,
            programaId = turno.ProgramaId,
            programa = Programas.FirstOrDefault(p => p.Id == turno.ProgramaId)?.SubPrograma,
            servicioId,
            conductorId = vinculo?.Conductor.Id ?? 0,
            vehiculoId = vinculo?.VehiculoId ?? 0,
            conductorVehiculoId = vinculo?.Id ?? 0,
        };

        public static void Mapear(WebApplication app)
        {
            app.MapGet("/api/ipss/getipss", (DatosSelberio d) => d.Clinicas);

            app.MapPost("/api/ServiciosDatosAdicionales/LeeProfesionalesEnTurnosServiciosProgramados", (DatosSelberio d, FiltroIps filtro) =>
                d.EnTurno.Where(p => p.IpsId == filtro.IpsId).Select(p => new
                {
                    id = p.Id,
                    servicioId = p.ServicioId,
                    servicio = Servicio(p),
                    ipsId = p.IpsId,
                    ips = d.Clinicas.First(c => c.Id == p.IpsId),
                    programaId = p.ProgramaId,
                    programa = d.Programas.First(g => g.Id == p.ProgramaId),
                    apellidosProfesional = p.Apellidos,
                    nombresProfesional = p.Nombres,
                    documentoProfesional = p.Documento,
                }));

            app.MapGet("/api/profesiones/GetProfesionesActivas", (DatosSelberio d) => d.Profesiones.Where(p => p.Activo));

            app.MapGet("/api/programas/getprogramas", (DatosSelberio d) => d.Programas);

            app.MapPost("/api/UsuarioPasajeros/GetRCDUsuarioPasajeroPorDocumento", (DatosSelberio d, FiltroDocumento filtro) =>
            {
                var p = d.Pasajeros.FirstOrDefault(x => x.Documento == filtro.documento && x.ClienteId == filtro.clienteId);
                return p == null ? Results.NotFound() : Results.Ok(new
                {
                    id = p.Id,
                    clienteId = p.ClienteId,
                    documento = p.Documento,
                    nombres = p.Nombres,
                    apellidos = p.Apellidos,
                    direccion = p.Direccion,
                    celular = p.Celular,
                    nombreCompleto = p.Nombres + " " + p.Apellidos,
                });
            });

            app.MapGet("/api/ConductorVehiculos/GetConductorVehiculo/{id:int}", (DatosSelberio d, int id) =>
            {
                var v = d.Vinculos.FirstOrDefault(x => x.Id == id);
                return v == null ? Results.NotFound() : Results.Ok(new
                {
                    id = v.Id,
                    conductorId = v.Conductor.Id,
                    conductor = new { id = v.Conductor.Id, nombres = v.Conductor.Nombres, apellidos = v.Conductor.Apellidos, documento = v.Conductor.Documento, celular = v.Conductor.Celular, activo = true },
                    vehiculoId = v.VehiculoId,
                    estado = true,
                });
            });

            app.MapPost("/api/ServiciosMidenexTurnos/UpdateAsignarSiguienteVehiculoEnTurno", (DatosSelberio d, SolicitudTurno turno) =>
            {
                int servicioId = d.EnTurno.FirstOrDefault(p => p.UsuarioPasajeroId == turno.UsuarioPasajeroId && p.IpsId == turno.IpsId)?.ServicioId ?? 0;
                return d.Turno(turno, servicioId, d.SiguienteEnTurno());
            });

            app.MapPost("/api/ServiciosMidenexTurnos/UpdateAsignarVehiculoFijoEnTurno", (DatosSelberio d, SolicitudTurno turno) =>
                d.VehiculoFijo.TryGetValue(turno.servicioId, out int vinculo)
                    ? Results.Ok(d.Turno(turno, turno.servicioId, d.Vinculos.First(v => v.Id == vinculo)))
                    : Results.NotFound());
        }
    }

    public class FiltroIps
    {
        public int IpsId { get; set; }
    }

    public class FiltroDocumento
    {
        public string documento { get; set; }
        public int clienteId { get; set; }
    }

    public class SolicitudTurno
    {
        public string NombreIPS { get; set; }
        public string NombreProfesional { get; set; }
        public int UsuarioPasajeroId { get; set; }
        public string Documento { get; set; }
        public string Celular { get; set; }
        public int ProgramaId { get; set; }
        public int ProfesionId { get; set; }
        public int IpsId { get; set; }
        public int DIT { get; set; }
        public int MOT { get; set; }
        public int YET { get; set; }
        public int HOT { get; set; }
        public int MIT { get; set; }
        public int servicioId { get; set; }
    }
}
