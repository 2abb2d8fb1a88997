/*
 * One installment option of a payment method: the installment count, the total as a decimal and as
 * text, and the texts for the first and remaining installments.
 */
using Entity.Models.View.ContaBancariaViewModels;
using System;
using Util.Extensions;

namespace Entity.Models.View.DroidViewModels
{
    public class FormaPagamentoParcelaDroidViewModel
    {
        public Guid Ide { get; set; }
        public int Parcela { get; set; }
        public string TotalFormat { get; set; }
        public decimal ValorTotal { get; set; }
        public string DemaisParcela { get; set; }
        public string PrimeiraParcela { get; set; }
    }
}
