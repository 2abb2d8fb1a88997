/*
 * One component of a freight payment: its Ide, its kind, its value and its description.
 */
using Entity.Enumerators.TransporteEnumerators;
using System;
using Util.Extensions;

namespace Entity.Models.View.MdfeViewModels
{
    public class ComponentePagamentoFreteViewModel
    {
        public Guid IdeComponente { get; set; }

        public int TipoComponente { get; set; }

        public decimal ValorComponente { get; set; }

        public string DescricaoComponente { get; set; }

        public ComponentePagamentoFreteViewModel()
        {
            IdeComponente = Guid.Empty;
            // TipoComponente stores the enum as an int, starting at None.toInt(), so compare it
            // against toInt() values.
            TipoComponente = TipoComponentePagamentoFreteEnumerator.None.toInt();
            ValorComponente = 0;
            DescricaoComponente = string.Empty;
        }
    }
}
