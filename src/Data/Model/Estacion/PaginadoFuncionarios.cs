using System.Collections.Generic;

namespace Estación_de_trabajo.Models
{
    /// <summary>
    /// One page of the staff list.
    /// </summary>
    public class PaginadoFuncionarios
    {
        public List<Profesional> filasFuncionarios { get; set; } = new();
    }
}
