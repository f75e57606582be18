/*
 * Carries driver login input: document text and an int Pin, which drops leading zeros.
 */
namespace MelnoRen.Data.Model.Parameters
{
    public class PLoginConductor
    {
        public string Documento { get; set; }
        public int Pin { get; set; }

    }
}
