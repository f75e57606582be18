using MelnoRen.Data.Model.Parameters;                     // Importa los modelos de parámetros que usa el método
using MelnoRen.Data.Model.Result;                         // Importa los modelos de resultados que devuelve el método

namespace MelnoRen.Data.Interfaces                     // Define el namespace donde vive esta interfaz
{
    public interface ILoginConductor                           // Declara la interfaz pública de autenticación de conductores
    {
        /// <summary>
        /// Authenticates a driver; the outcome comes back in ResultLoginConductor.
        /// </summary>
        Task<ResultLoginConductor> LoginConductor(PLoginConductor data);
    }
}
