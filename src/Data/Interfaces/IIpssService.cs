using MelnoRen.Data.Model.Local;                              // Importa los tipos o clases que usa esta interfaz
using MelnoRen.Data.Model.Result;

namespace MelnoRen.Data.Interfaces
{
    public interface IIpssService
    {
        /// <summary>
        /// Returns the clinic list as a list of IPSs.
        /// </summary>
        Task<List<IPSs>> GetIpss();
    }
}
