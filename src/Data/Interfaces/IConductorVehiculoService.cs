/*
 * Declares an async lookup that returns one ConductorVehiculo for an integer.
 */
using MelnoRen.Data.Model.Local;

namespace MelnoRen.Data.Interfaces
{
    public interface IConductorVehiculoService
    {
        Task<ConductorVehiculo> ConductorVehiculosGetConductorVehiculoId(int data);
    }
}
