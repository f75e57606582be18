using MelnoRen.Data.Model.Parameters;                              // Importa los tipos o clases que usa esta interfaz
using MelnoRen.Data.Model.Result;                                 // Importa los tipos o clases que usa esta interfaz

namespace MelnoRen.Data.Interfaces
{
    public interface IServicioDatosAdicionalesService
    {        
        /// <summary>
        /// Returns professionals on scheduled shifts that match the given filter.
        /// </summary>
        Task<List<ResultServiciosDatosAdicionales>> PostLeeProfesionalesEnTurnosServiciosProgramados(PPostLeeProfesionalesEnTurnosServiciosProgramados data);
    }
}
