/*
 * Holds extra data for one service: links to the service, IPS and program, a PIN with a
 * coordinator flag, the professional's identity and a generated URL, plus two computed properties.
 */
using MelnoRen.Data.Model.Local;
using System;

namespace MelnoRen.Data.Model.Result
{
    public class ResultServiciosDatosAdicionales
    {
        public int Id { get; set; }
        public int ServicioId { get; set; }
        public virtual Servicios? Servicio { get; set; }
        public int IpsId { get; set; }
        public virtual IPSs? IPS { get; set; }
        public int ProgramaId { get; set; }
        public virtual Programas? Programa { get; set; }
        public int Pin { get; set; }
        public bool PinCoordinador { get; set; }
        public string ApellidosProfesional { get; set; }
        public string NombresProfesional { get; set; }
        public string DocumentoProfesional { get; set; }
        public string URLTokenProfesionalGenerado { get; set; }
        public string NombreCompletoProfesional
        {
            get
            {
                // Returns "" unless both parts are non-null and non-empty, so "Ana" and "Ruiz"
                // give "Ana Ruiz", but a part made only of whitespace still passes.
                if (ApellidosProfesional != null && NombresProfesional != null && ApellidosProfesional != "" && NombresProfesional != "")
                {
                    return NombresProfesional + " " + ApellidosProfesional;
                }
                else
                {
                    return "";
                }
            }
        }
        public DateTime FechaHoraServicio
        {
            get
            {
                // This is always MinValue, whatever the other properties hold. Because it has only
                // a getter, deserialization never sets it.
                return DateTime.MinValue;
            }
        }
    }
}
