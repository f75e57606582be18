using MelnoRen.Data.Model.Parameters;                            // Importa los tipos o clases que usa esta interfaz
using MelnoRen.Data.Model.Local;

namespace MelnoRen.Data.Interfaces
{
    public interface IServiciosMidenexTurnosService
    {
        /// <summary>
        /// Two ways to set a vehicle: the next vehicle in turn, or a fixed one. Each returns the
        /// shift as updated.
        /// </summary>
        Task<ServiciosMidenexTurnos> UpdateAsignarSiguienteVehiculoEnTurno(PUpdateAsignarSiguienteVehiculoEnTurno data);
        Task<ServiciosMidenexTurnos> UpdateAsignarVehiculoFijoEnTurno(PUpdateAsignarVehiculoFijoEnTurno data);
    }
}
