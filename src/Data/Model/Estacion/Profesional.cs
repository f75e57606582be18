namespace Estación_de_trabajo.Models
{
    /// <summary>
    /// Staff member of a clinic; documento is numeric.
    /// </summary>
    public class Profesional
    {
        public int documento { get; set; }
        public string nombres { get; set; }
        public string apellidos { get; set; }
        public string celular { get; set; }
    }
}
