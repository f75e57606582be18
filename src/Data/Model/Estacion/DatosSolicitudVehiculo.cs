namespace Estación_de_trabajo.Models
{
    /// <summary>
    /// Body of a vehicle request sent to the workstation service.
    /// </summary>
    public class DatosSolicitudVehiculo
    {
        public string nombre_programa { get; set; }
        public string documento { get; set; }
        public string nombre_funcionario { get; set; }
        public string celular_funcionario { get; set; }
        public string cargo { get; set; }
        public string id_ips { get; set; }
        public string usuario_solicitante { get; set; }
    }
}
