namespace Estación_de_trabajo.Models
{
    /// <summary>
    /// Clinic as the workstation service lists it.
    /// </summary>
    public class IPSNuevo
    {
        public int idIPS { get; set; }
    }
}
