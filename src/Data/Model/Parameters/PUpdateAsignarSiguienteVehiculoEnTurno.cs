/*
 * Carries passenger, IPS, professional, program and profession data plus the DIT, MOT, YET, HOT
 * and MIT integers, posted by the next-vehicle assignment call in ServiciosMidenexTurnosService.
 */
namespace MelnoRen.Data.Model.Parameters
{
    public class PUpdateAsignarSiguienteVehiculoEnTurno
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
        /// <summary>
        /// Under the camelCase policy this goes out as "dit".
        /// </summary>
        public int DIT { get; set; }
        public int MOT { get; set; }
        public int YET { get; set; }
        public int HOT { get; set; }
        public int MIT { get; set; }

    }
}
