/*
 * Carries the IpsId that ServicioDatosAdicionalesService posts to read professionals on shifts.
 */
namespace MelnoRen.Data.Model.Parameters
{
    public class PPostLeeProfesionalesEnTurnosServiciosProgramados
    {
        public int IpsId { get; set; }
    }
}
