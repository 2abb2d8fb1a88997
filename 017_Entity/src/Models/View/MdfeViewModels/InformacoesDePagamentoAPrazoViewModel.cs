/*
 * One installment in the ListPrazo of InformacaoPagamentoFreteViewModel: number, due date and
 * value, starting at 0, Tool.getDefaultDateTime and 0.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Models.View.MdfeViewModels
{
    public class InformacoesDePagamentoAPrazoViewModel
    {
        public int NumeroParcela { get; set; }

        public DateTime DataVencimento { get; set; }

        public decimal ValorParcela { get; set; }

        public InformacoesDePagamentoAPrazoViewModel()
        {
            this.NumeroParcela = 0;
            this.DataVencimento = Tool.getDefaultDateTime();
            this.ValorParcela = 0;
        }
    }
}
