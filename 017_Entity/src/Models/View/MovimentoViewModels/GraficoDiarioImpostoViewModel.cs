/*
 * Holds one day's tax values for a chart. Each tax (ICMS, CBS, PIS, COFINS, IPI, and IBS split
 * into UF and municipal parts) has a current value and a previous value. Data, DataAutorizacao and
 * DataEmissao are separate dates, and Dia holds the day as an integer.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Models.View.MovimentoViewModels
{
    public class GraficoDiarioImpostoViewModel
    {
        public DateTime Data { get; set; }
        public DateTime DataAutorizacao { get; set; }
        public DateTime DataEmissao { get; set; }
        public int Dia { get; set; }
        public decimal ValorIcmsAtual { get; set; }
        public decimal ValorIcmsAnterior { get; set; }
        public decimal ValorCbsAtual { get; set; }
        public decimal ValorCbsAnterior { get; set; }
        public decimal ValorPisAtual { get; set; }
        public decimal ValorPisAnterior { get; set; }
        public decimal ValorCofinsAtual { get; set; }
        public decimal ValorCofinsAnterior { get; set; }
        public decimal ValorIpiAtual { get; set; }
        public decimal ValorIpiAnterior { get; set; }
        public decimal ValorIbsUfAtual { get; set; }
        public decimal ValorIbsMunAtual { get; set; }
        public decimal ValorIbsUfAnterior { get; set; }
        public decimal ValorIbsMunAnterior { get; set; }

        public GraficoDiarioImpostoViewModel()
        {
            // The three dates share the value from Tool.getDefaultDateTime and every tax value
            // starts at zero, so an instance that is never filled reports zero for each tax in
            // both periods.
            DataAutorizacao = DataEmissao = Data = Tool.getDefaultDateTime();
            Dia = 0;
            ValorIcmsAtual = ValorIcmsAnterior = ValorCbsAtual = ValorCbsAnterior = ValorPisAtual = ValorPisAnterior = ValorCofinsAtual = ValorCofinsAnterior
            = ValorIpiAtual = ValorIpiAnterior = ValorIbsUfAtual = ValorIbsMunAtual = ValorIbsUfAnterior = ValorIbsMunAnterior = decimal.Zero;
        }
    }
}
