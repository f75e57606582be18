namespace Estación_de_trabajo.Models
{
    /// <summary>
    /// Profession, named by its position (cargo).
    /// </summary>
    public class Profesion
    {
        public string cargo { get; set; }
    }
}
