/*
 * Holds a program with its subprogram name, Prefactura text and integer active value.
 */
namespace MelnoRen.Data.Model.Local
{
    public class Programas
    {
        public int Id { get; set; }
        public string Programa { get; set; }
        public string SubPrograma { get; set; }
        public string Prefactura { get; set; }
        public int Activo { get; set; }
    }
}
