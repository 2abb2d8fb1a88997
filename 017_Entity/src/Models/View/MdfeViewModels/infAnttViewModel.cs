/*
 * Groups toll vouchers, CIOTs, contracts and freight payments into four lists. The constructor
 * creates each list empty, so callers can add to it without a null check.
 */
using System.Collections.Generic;

namespace Entity.Models.View.MdfeViewModels
{
    public class infAnttViewModel
    {
        public List<ValePedagioViewModel> ListValePedagio { get; set; }

        public List<CiotViewModel> ListCiot { get; set; }

        public List<InformacaoContratoViewModel> ListInformacaoContrato { get; set; }

        public List<InformacaoPagamentoFreteViewModel> ListInformacaoPagamentoFrete { get; set; }

        public infAnttViewModel()
        {
            ListValePedagio = new List<ValePedagioViewModel>();
            ListCiot = new List<CiotViewModel>();
            ListInformacaoContrato = new List<InformacaoContratoViewModel>();
            ListInformacaoPagamentoFrete = new List<InformacaoPagamentoFreteViewModel>();
        }
    }
}
