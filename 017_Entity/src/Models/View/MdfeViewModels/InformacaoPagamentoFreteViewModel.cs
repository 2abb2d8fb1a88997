/*
 * Freight payment information: who pays, a list of value components, the contract and advance
 * values, three flags, an installment schedule, and bank or Pix details.
 */
using Entity.Enumerators.TransporteEnumerators;
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace Entity.Models.View.MdfeViewModels
{
    public class InformacaoPagamentoFreteViewModel
    {
        public Guid IdeResponsavelPagamento { get; set; }

        public string NomeResponsavelPagamento { get; set; }

        public string CodigoResponsavelPagamento { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, as ListPrazo does, although the setters still
        /// allow assigning null.
        /// </summary>
        public List<ComponentePagamentoFreteViewModel> ListComponentes { get; set; }

        /// <summary>
        /// A standalone value; nothing here sums ListComponentes or ListPrazo into it.
        /// </summary>
        public decimal ValorContrato { get; set; }

        public bool IndicadorAltoDesempenho { get; set; }

        public bool IndicadorFormaPagamento { get; set; }

        public decimal ValorAdiantamento { get; set; }

        public bool IndicadorDeConcordancia { get; set; }

        public List<InformacoesDePagamentoAPrazoViewModel> ListPrazo { get; set; }

        /// <summary>
        /// Holds the enum as an int; the constructor sets it to NaoPermiteAntecipar.
        /// </summary>
        public int TipoPermissaoAntecipacao { get; set; }

        public string NumeroBanco { get; set; }

        public string NumeroAgencia { get; set; }

        public string CnpjInstituicao { get; set; }

        public string ChavePix { get; set; }

        public InformacaoPagamentoFreteViewModel()
        {
            IdeResponsavelPagamento = Guid.Empty;
            ListComponentes = new List<ComponentePagamentoFreteViewModel>();
            // One chained assignment sets all six strings to empty.
            CnpjInstituicao = ChavePix = NumeroAgencia = NumeroBanco = CodigoResponsavelPagamento = NomeResponsavelPagamento = string.Empty;
            IndicadorFormaPagamento = IndicadorAltoDesempenho = IndicadorDeConcordancia = false;
            ListPrazo = new List<InformacoesDePagamentoAPrazoViewModel>();
            ValorAdiantamento = ValorContrato = 0;
            TipoPermissaoAntecipacao = TipoPermissaoAntecipacaoPagamentoPrazoEnumerator.NaoPermiteAntecipar.toInt();
        }
    }
}
