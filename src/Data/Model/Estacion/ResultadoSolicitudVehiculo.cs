namespace Estación_de_trabajo.Models
{
    /// <summary>
    /// Answer of the workstation service about a request: codigo "1" accepts it, estado is its status.
    /// </summary>
    public class ResultadoSolicitudVehiculo
    {
        public string codigo { get; set; }
        public string estado { get; set; }
        public string nombre { get; set; }
        public string nombre_conductor { get; set; }
        public string nombre_usuario_solicitante { get; set; }
    }
}
