/*
 * Carries the same fields as PUpdateAsignarSiguienteVehiculoEnTurno plus servicioId, posted by the
 * fixed-vehicle assignment call in ServiciosMidenexTurnosService.
 */
namespace MelnoRen.Data.Model.Parameters
{
    public class PUpdateAsignarVehiculoFijoEnTurno
    {
        public string NombreIPS { get; set; }
        public string NombreProfesional { get; set; }
        public int UsuarioPasajeroId { get; set; }
        public string Documento { get; set; }
        public string Apellidos { get; set; }
        public string Nombres { get; set; }
        public string Celular { get; set; }
        public int ProgramaId { get; set; }
        public int ProfesionId { get; set; }
        public int IpsId { get; set; }
        public int DIT { get; set; }
        public int MOT { get; set; }
        public int YET { get; set; }
        public int HOT { get; set; }
        public int MIT { get; set; }
        /// <summary>
        /// The name is already camelCase, so the naming policy sends it unchanged as "servicioId",
        /// while IpsId becomes "ipsId".
        /// </summary>
        public int servicioId { get; set; }

    }
}
