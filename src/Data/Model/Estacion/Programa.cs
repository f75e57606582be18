namespace Estación_de_trabajo.Models
{
    /// <summary>
    /// Programme with its code.
    /// </summary>
    public class Programa
    {
        public int CodPrograma { get; set; }
        public string Nombre { get; set; }
    }
}
