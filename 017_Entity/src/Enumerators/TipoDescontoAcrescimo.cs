/*
 * Where a discount or surcharge applies: Movimento (1), MovimentoProduto (2) or FinanceiroConta
 * (3), with 0 unnamed. Every later member is a second name for one of these, with its label.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
    public enum TipoDescontoAcrescimo
    {
        [Description("Movimento")]
        Movimento = 1,
        [Description("Movimento produto")]
        MovimentoProduto = 2,
        [Description("Financeiro conta")]
        FinanceiroConta = 3,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Movimento")] DESCONTO = Movimento,
        /// <summary>
        /// Venda, DESCONTO, Desconto, DescontoMovimento and PorCancelamento are all 1, so a switch
        /// cannot list two of them as separate cases; C# rejects the duplicate case value.
        /// </summary>
        [System.ComponentModel.Description("Movimento")] Venda = Movimento,
        [System.ComponentModel.Description("Movimento produto")] Grid = MovimentoProduto,
        [System.ComponentModel.Description("Financeiro conta")] Contas = FinanceiroConta,
        // The names the Gourmet's callers use
        [System.ComponentModel.Description("Movimento produto")] DescontoItem = MovimentoProduto,
        [System.ComponentModel.Description("Movimento")] DescontoMovimento = Movimento,
        [System.ComponentModel.Description("Movimento")] Desconto = Movimento,
        // The names the PDV's callers use
        [System.ComponentModel.Description("Movimento")] PorCancelamento = Movimento,
        [System.ComponentModel.Description("Movimento produto")] PorItem = MovimentoProduto
    }
}
