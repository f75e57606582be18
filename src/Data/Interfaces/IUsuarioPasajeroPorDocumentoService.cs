using MelnoRen.Data.Model.Parameters;                              // Importa los tipos o clases que usa esta interfaz
using MelnoRen.Data.Model.Result;

namespace MelnoRen.Data.Interfaces
{
    public interface IUsuarioPasajeroPorDocumentoService
    {
        /// <summary>
        /// Looks up a passenger by ID document.
        /// </summary>
        Task<ResultUsuarioPasajeroPorDocumento> GetRCDUsuarioPasajeroPorDocumento(PUsuarioPasajeroPorDocumento data);
    }
}
