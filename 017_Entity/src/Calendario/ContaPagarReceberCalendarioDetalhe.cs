/*
 * Holds one account line of a calendar day's detail list: the customer, the amount, the
 * installment sequence, pay or receive, the entry invoice number, the issue and competence dates,
 * and the discount, interest and fine amounts. Every string starts empty, so a new row carries no
 * nulls.
 */
using System;

namespace Entity.Calendario
{
    /// <summary>
    /// One account of a calendar day, as listed in the day's detail.
    /// </summary>
    public class ContaPagarReceberCalendarioDetalhe
    {
        public Guid FinanceiroConta__Ide { get; set; }
        public string NomeCliente { get; set; } = string.Empty;
        public decimal Valor { get; set; }
        public int Sequencia { get; set; }
        public string PagarReceber { get; set; } = string.Empty;
        public string Descricao { get; set; } = string.Empty;
        public int NotaEntrada { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataCompetencia { get; set; }
        public decimal Desconto { get; set; }
        public decimal Juros { get; set; }
        public decimal Multa { get; set; }
    }
}
