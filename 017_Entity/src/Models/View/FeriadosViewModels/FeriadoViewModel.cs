/*
 * One holiday for a filial, with its date, its name and a recurrence flag.
 */
using System;

namespace Entity.Models.View.FeriadosViewModels
{
    public class FeriadoViewModel
    {
        public int Filial__Codigo { get; set; }

        public DateTime Data { get; set; }

        public bool Recorrencia { get; set; }

        public string Nome { get; set; }
    }
}
