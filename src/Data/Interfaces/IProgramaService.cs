using MelnoRen.Data.Model.Local;                              // Importa los tipos o clases que usa esta interfaz
using MelnoRen.Data.Model.Result;                             // Importa los tipos o clases que usa esta interfaz

namespace MelnoRen.Data.Interfaces
{
    public interface IProgramaService
    {
        /// <summary>
        /// Returns the programs used when a shift is set up.
        /// </summary>
        Task<List<Programas>> GetProgramas();
    }
}
