/*
 * Plain data carriers for the CalvaTro integration: a received payment split into interest, late
 * fee, discount and surcharge amounts, a forecast entry, and a receipt entry. None of the three
 * types shares state with another or sets defaults, so their strings start null and their dates
 * start at DateTime.MinValue. Only PrevisaoViewModel has logic: it builds a display label and
 * decides whether another forecast lines up with this one.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.CalvaTroViewModels
{
    /// <summary>
    /// One received payment as exchanged with the CalvaTro finance integration, with its interest,
    /// late fee, discount and surcharge parts.
    /// </summary>
    public class PagamentoRecebimentoCalvaTro
    {
        public String ContaPagamento { get; set; }
        public String PagamentoUid { get; set; }
        public String RecebimentoUid { get; set; }
        public decimal ValorRecebido { get; set; }
        public decimal ValorJuros { get; set; }
        public decimal ValorMora { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorDescontoPermitido { get; set; }
        public decimal ValorDescontoIndevido { get; set; }
        public decimal ValorAcrescimo { get; set; }
        public DateTime DataGeracao { get; set; }
        public DateTime DataIntegracao { get; set; }
    }

    public class PrevisaoViewModel
    {
        public String ContaPrevisao { get; set; }
        public String Categoria { get; set; }
        public int CentroCusto { get; set; }
        public int Empresa { get; set; }
        public long Participante { get; set; }
        public decimal Valor { get; set; }
        public String Tipo { get; set; }
        public DateTime DataLancamento { get; set; }
        public DateTime DataPrevisao { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime DataGeracao { get; set; }
        public DateTime DataIntegracao { get; set; }
        public String PrevisaoOriginalUid { get; set; }
        public String Uid { get; set; }

        /// <summary>
        /// Joins the account and the category with a spaced hyphen, so ContaPrevisao "3.1" and
        /// Categoria "Vendas" give "3.1 - Vendas". A null part is concatenated as an empty string,
        /// not as an error.
        /// </summary>
        public String getPlanoCategoria() => this.ContaPrevisao + " - " + this.Categoria;
        /// <summary>
        /// True only when ContaPrevisao, Categoria, DataPrevisao and DataVencimento all equal those
        /// of compare and this instance's Valor passes isGreaterThanZero; compare's own Valor is
        /// never read. The string checks are case-sensitive and call Equals on this instance. A
        /// null compare, or a null ContaPrevisao or Categoria on this side once it is reached,
        /// throws NullReferenceException, while a null on the compare side just gives false.
        /// DateTime.Equals compares ticks only, so a differing Kind does not matter.
        /// </summary>
        public bool hasRegistroAssociado(PrevisaoViewModel compare) => this.ContaPrevisao.Equals(compare.ContaPrevisao)
                    && this.Categoria.Equals(compare.Categoria)
                    && this.DataPrevisao.Equals(compare.DataPrevisao)
                    && this.DataVencimento.Equals(compare.DataVencimento)
                    ? this.Valor.isGreaterThanZero() : false;
    }

    public class RecebimentoViewModel
    {
        public String ContaPrevisao { get; set; }
        public String Categoria { get; set; }
        public int CentroCusto { get; set; }
        public int Empresa { get; set; }
        public int Participante { get; set; }
        public decimal ValorDevido { get; set; }
        public decimal ValorRecebido { get; set; }
        public decimal ValorJuros { get; set; }
        public decimal ValorMora { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorDescontoPermitido { get; set; }
        public decimal ValorDescontoIndevido { get; set; }
        public decimal ValorAcrescimo { get; set; }
        public DateTime DataLancamento { get; set; }
        public DateTime DataRecebimento { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime DataGeracao { get; set; }
        public DateTime DataIntegracao { get; set; }
        public String PrevisaoUid { get; set; }
        public String RecebimentoOriginalUid { get; set; }
        public String Uid { get; set; }
    }
}
