using MelnoRen.Data.Model.Local;                              // Importa los tipos o clases que usa esta interfaz
using MelnoRen.Data.Model.Result;                            // Importa los tipos o clases que usa esta interfaz
using MelnoRen.Data.Model.Parameters;

namespace MelnoRen.Data.Interfaces
{
    public interface IProfesionesService
    {
        /// <summary>
        /// Returns only active professions, as the method name states.
        /// </summary>
        Task<List<Profesiones>> GetProfesionesActivas();
    }
}
