namespace MelnoRen.Models
{
    /// <summary>
    /// The professional using the app; FK_Persona is the id the request API knows them by.
    /// </summary>
    public class ProfesionalClass
    {
        public int FK_Persona { get; set; }
        public string NombreCompleto { get; set; }
    }
}
