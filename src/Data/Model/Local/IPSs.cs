/*
 * Holds an IPSs record with its name, a city link through CiudadId and the optional Ciudad, and
 * two cycle flags.
 */
namespace MelnoRen.Data.Model.Local
{
    public class IPSs
    {
        public int Id { get; set; }
        public string IpsNombre { get; set; }
        public int CiudadId { get; set; }
        public virtual Ciudades? Ciudad { get; set; }
        public bool CicloLargo { get; set; }
        public bool CicloCorto { get; set; }
    }
}
