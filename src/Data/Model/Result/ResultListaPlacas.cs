/*
 * Holds one plate entry: a driver-vehicle link id, the vehicle id, the plate text and the driver
 * id.
 */
namespace MelnoRen.Data.Model.Result
{
    public class ResultListaPlacas
    {
        public int ConductorVehiculoId { get; set; }
        public int VehiculoId { get; set; }
        public string Placa { get; set; }
        public int ConductorId { get; set; }
    }
}
