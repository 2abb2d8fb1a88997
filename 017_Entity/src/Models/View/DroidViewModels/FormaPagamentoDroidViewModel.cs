/*
 * Describes a payment method as offered to the Droid client. It combines the type, installment
 * kind, condition values and behavior flags with the linked card administrator and bank account.
 * The constructor puts every member in a known state: Tipo starts as the NONE description,
 * TipoParcelamento as the CARTEIRA description, and Comportamento as the integer of FIXA. Both
 * nested objects start as new instances.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.DroidViewModels
{
    public class FormaPagamentoDroidViewModel
    {
        public Guid Ide { get; set; }
        public string Tipo { get; set; }
        public string TipoParcelamento { get; set; }
        public string Descricao { get; set; }
        /// <summary>
        /// Despite their get prefix, these two are plain settable string properties, not computed
        /// values.
        /// </summary>
        public string getFormatCondicaoPagamentoOnlyParcelas { get; set; }
        public string getCondicaoPagamentoOnlyTotal { get; set; }
        public bool IsDinheiroComDesconto { get; set; }
        public bool SolicitarCliente { get; set; }
        public decimal ValorCondicao { get; set; }
        public bool ComEntradaObrigatoria { get; set; }
        public bool UtilizarTef { get; set; }
        public int Comportamento { get; set; }
        public decimal ValorRestanteVendaCondicao { get; set; }
        public AdministradoraCartaoDroidViewModel AdministradoraCartao { get; set; }
        public ContaBancariaDroidViewModel ContaBancaria { get; set; }
        public bool FinanciadoAdministradora { get; set; }
        public FormaPagamentoDroidViewModel()
        {
            Ide = Guid.Empty;
            // Tipo and TipoParcelamento store enum description texts as strings, so comparing them
            // needs those same description texts rather than enum values.
            Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.NONE.toStringDescription();
            TipoParcelamento = Financeiro_Conta.TIPO_CONTA.CARTEIRA.toStringDescription();
            getFormatCondicaoPagamentoOnlyParcelas = getCondicaoPagamentoOnlyTotal = Descricao = string.Empty;
            SolicitarCliente = IsDinheiroComDesconto = false;
            ValorRestanteVendaCondicao = ValorCondicao = 0.00M;
            UtilizarTef = ComEntradaObrigatoria = false;
            // Comportamento is stored as the enum's integer value, not as its description.
            Comportamento = FormaPagamento.COMPORTAMENTO.FIXA.toInt();
            // Nested objects start as new instances, so readers can reach AdministradoraCartao and
            // ContaBancaria.Carteira without null checks.
            AdministradoraCartao = new AdministradoraCartaoDroidViewModel();
            ContaBancaria = new ContaBancariaDroidViewModel();
            FinanciadoAdministradora = false;
        }
    }
}
