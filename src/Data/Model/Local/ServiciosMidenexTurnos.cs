/*
 * Holds one scheduled turn as a flat record: its times, descriptive names stored as plain strings,
 * and the ids of the service, driver, vehicle and program. Both update methods of
 * IServiciosMidenexTurnosService return this type.
 */
using System;

namespace MelnoRen.Data.Model.Local
{
    public class ServiciosMidenexTurnos
    {
        public int Id { get; set; }
        public DateTime FechaHoraServicioTurno { get; set; }
        public DateTime FechaHoraLlegada { get; set; }
        public DateTime FechaHoraCreacionRegistro { get; set; }
        public string NombreIps { get; set; }
        public string NombreConductor { get; set; }
        public string Placa { get; set; }
        /// <summary>
        /// Both flags are explicitly initialised to false, which is also the bool default. A newly
        /// built turn therefore starts neither started nor cancelled.
        /// </summary>
        public bool AgendaIniciada { get; set; } = false;
        public bool TurnoCanceladoConductor { get; set; } = false;
        public string NombreProfesional { get; set; }
        public string Documento { get; set; }
        public int ProfesionId { get; set; }
        public string Profesion { get; set; }
        public int UsuarioPasajeroId { get; set; }
        public int ProgramaId { get; set; }

        public string Programa { get; set; }
        public int ServicioId { get; set; }        
        public int ConductorId { get; set; }       
        public int VehiculoId { get; set; }
        public int ConductorVehiculoId { get; set; }
        
    }
}
