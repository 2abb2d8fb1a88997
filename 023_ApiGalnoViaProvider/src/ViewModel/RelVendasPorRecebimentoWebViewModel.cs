/*
 * Carries one sales-by-payment record as public auto-properties with no logic or validation, so
 * nothing here checks one amount against another. Members left unfilled keep C# defaults: zero for
 * numbers, null for strings, Guid.Empty and DateTime.MinValue.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// RelVendasPorRecebimento as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class RelVendasPorRecebimentoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public string Tipo_Operacao { get; set; }
        /// <summary>
        /// All amounts are decimal, so base-10 values such as 0.10 are held exactly, with no binary
        /// rounding.
        /// </summary>
        public decimal TotalDinheiro { get; set; }
        public decimal TotalCheque { get; set; }
        public decimal TotalCartaoCred { get; set; }
        public decimal TotalCartaoDeb { get; set; }
        public decimal TotalParcelamento { get; set; }
        public decimal TotalPix { get; set; }
        public decimal TotalOutros { get; set; }
        public decimal Troco { get; set; }
        public decimal Credito { get; set; }
        public decimal CreditoTroca { get; set; }
        public decimal CreditoDevolucao { get; set; }
        public decimal EntradaDinheiro { get; set; }
        public decimal ContaBancaria { get; set; }
        public decimal ContaBancariaEntrada { get; set; }
        public decimal TrocoEntrada { get; set; }
        public decimal ContaPagar { get; set; }
        public decimal SubTotal { get; set; }
        public decimal TotalFinal { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataAlteracao { get; set; }
        /// <summary>
        /// Status is a bare int, and nothing here limits its range.
        /// </summary>
        public int Status { get; set; }
    }
}
