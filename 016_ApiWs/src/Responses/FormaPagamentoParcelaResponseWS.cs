/*
 * Response with payment installment view models; the list is null until assigned.
 */
using Entity.Models.View.DroidViewModels;
using System.Collections.Generic;
namespace ApiWs.Responses
{
    public class FormaPagamentoParcelaResponseWs : BaseResponseWS
    {
        public List<FormaPagamentoParcelaDroidViewModel> FormaPagamentoParcela { get; set; }

        public FormaPagamentoParcelaResponseWs()
        { }
    }
}
