/*
 * Holds a service id as text, a timestamp and a code string.
 */
using System;

namespace MelnoRen.Data.Model.Local
{
    public class QrInfo
    {
        public  string IdServicio { get; set; }
        public DateTime fecha { get; set; }
        public string Codigo { get; set; }
    }
}
