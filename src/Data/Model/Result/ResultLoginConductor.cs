/*
 * Holds a driver login outcome: a success flag and message, the driver's id, name, token and city,
 * and a list of ResultListaPlacas entries.
 */
using System.Collections.Generic;

namespace MelnoRen.Data.Model.Result
{
    public class ResultLoginConductor
    {
        public bool Resultado { get; set; }
        public int ConductorID { get; set; }
        public string NombreConductor { get; set; }
        public string Token { get; set; }
        public string Mensaje { get; set; }
        public int CiudadId { get; set; }
        public string NombreCiudad { get; set; }
        public List<ResultListaPlacas> ListaPlacas { get; set; }
    }
}
