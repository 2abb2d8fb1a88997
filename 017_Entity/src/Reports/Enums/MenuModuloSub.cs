/*
 * Identifies report submenus numbered 1 to 27, with names prefixed by MenuModulo member names such
 * as COMERCIAL_ or FINANCEIRO_. A second block gives more names to values already defined, so
 * several names map to one number. Enum.ToString is not guaranteed to pick a particular name for a
 * shared value, so code should compare values rather than names. A switch can hold only one case
 * per number.
 */
using System.ComponentModel;

namespace Entity.Reports.Enums
{
    public enum MenuModuloSub
    {
        /// <summary>
        /// COMERCIAL_ items take 1 to 8, and later modules continue the same count, so no value
        /// range marks out a module.
        /// </summary>
        [Description("Vendas por clientes")]
        COMERCIAL_CLIENTE = 1,
        [Description("Gráfico de vendas")]
        COMERCIAL_GRAFICO = 2,
        [Description("Movimentos")]
        COMERCIAL_MOVIMENTO = 3,
        [Description("Lucratividade")]
        COMERCIAL_LUCRATIVIDADE = 4,
        [Description("Comissões")]
        COMERCIAL_COMISSAO = 5,
        [Description("Vendas por produto")]
        COMERCIAL_PRODUTO = 6,
        [Description("OS")]
        COMERCIAL_OS = 7,
        [Description("Empréstimo - Saída")]
        COMERCIAL_ACERTO_EMPRESTIMO = 8,

        [Description("Inventário")]
        ESTOQUE_INVENTARIO = 9,
        [Description("Preços")]
        ESTOQUE_PRECO = 10,
        [Description("Entrada")]
        ESTOQUE_ENTRADA = 11,
        [Description("Transferência")]
        ESTOQUE_TRANSFERENCIA = 12,

        [Description("Cadastro de CRM")]
        CRM_CADASTRO = 13,

        /// <summary>
        /// FINANCEIRO_ items run from 14 to 22 without gaps, but GraficoFinanceiro (27) and its
        /// alias lie outside that range.
        /// </summary>
        [Description("Movimento de caixa")]
        FINANCEIRO_MOVIMENTO_CAIXA = 14,
        [Description("Caixa diário")]
        FINANCEIRO_CAIXA_DIARIO = 15,
        [Description("Recebíveis em aberto")]
        FINANCEIRO_RECEBIVEIS_ABERTO = 16,
        [Description("Recebíveis pagos")]
        FINANCEIRO_RECEBIVEIS_PAGOS = 17,
        [Description("Análise financeira")]
        FINANCEIRO_ANALISE_FINANCEIRA = 18,
        [Description("Contas a pagar")]
        FINANCEIRO_CONTA_PAGAR = 19,
        [Description("Contas pagas")]
        FINANCEIRO_CONTA_PAGAS = 20,
        [Description("Créditos")]
        FINANCEIRO_CREDITO = 21,
        [Description("Conta bancária")]
        FINANCEIRO_CONTA_BANCARIA = 22,

        /// <summary>
        /// Comes after the FINANCEIRO_ block, so COMERCIAL_NOTA_FISCAL (23) and
        /// ESTOQUE_ACERTO_EMPRESTIMO (25) sit outside the earlier ranges of their modules;
        /// renumbering would change what any cast integer maps to.
        /// </summary>
        [Description("Nota fiscal")]
        COMERCIAL_NOTA_FISCAL = 23,
        /// <summary>
        /// This PERSONALIZADOS is 24, while MenuModulo.PERSONALIZADOS is 5; the two enums are
        /// separate types and their numbers are not interchangeable.
        /// </summary>
        [Description("Personalizados")]
        PERSONALIZADOS = 24,

        [Description("Empréstimo - Entrada")]
        ESTOQUE_ACERTO_EMPRESTIMO = 25,

        [Description("Produtos")]
        PRODUTOS = 26,

        [Description("Gráficos financeiro")]
        GraficoFinanceiro = 27,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Entrada")] Estoque = ESTOQUE_ENTRADA,
        /// <summary>
        /// An alias name need not carry its target's prefix: Financeiro equals
        /// COMERCIAL_LUCRATIVIDADE (4), so testing a value against Financeiro is the same test as
        /// testing it against COMERCIAL_LUCRATIVIDADE.
        /// </summary>
        [System.ComponentModel.Description("Produtos")] PRODUTO = PRODUTOS,
        [Description("Gráfico de vendas")] Comercial = COMERCIAL_GRAFICO,
        [Description("Vendas por produto")] Vendas = COMERCIAL_PRODUTO,
        [Description("Vendas por clientes")] ComercialRelVendasCliente = COMERCIAL_CLIENTE,
        [Description("Comissões")] Comercial_Vendas_Comissoes = COMERCIAL_COMISSAO,
        [Description("Movimentos")] SaidaMovimentos = COMERCIAL_MOVIMENTO,
        [Description("Empréstimo - Entrada")] Entrada_Estoque = ESTOQUE_ACERTO_EMPRESTIMO,
        [Description("Empréstimo - Saída")] VendasRelatorio = COMERCIAL_ACERTO_EMPRESTIMO,
        [Description("Lucratividade")] Financeiro = COMERCIAL_LUCRATIVIDADE,
        [Description("Nota fiscal")] NF_Emitida = COMERCIAL_NOTA_FISCAL,
        [System.ComponentModel.Description("Análise financeira")] AnaliseFinanceira = FINANCEIRO_ANALISE_FINANCEIRA,
        [System.ComponentModel.Description("Cadastro de CRM")] CRMDemandas = CRM_CADASTRO,
        [System.ComponentModel.Description("Contas pagas")] Conta_Pagar_Relatorio = FINANCEIRO_CONTA_PAGAS,
        [System.ComponentModel.Description("Movimento de caixa")] FinanceiroCaixa = FINANCEIRO_MOVIMENTO_CAIXA,
        [System.ComponentModel.Description("Conta bancária")] FinanceiroContaBancaria = FINANCEIRO_CONTA_BANCARIA,
        [System.ComponentModel.Description("Contas a pagar")] Financeiro_ContaPagar = FINANCEIRO_CONTA_PAGAR,
        [System.ComponentModel.Description("Gráficos financeiros")] GraficosFinanceiro = GraficoFinanceiro,
        [System.ComponentModel.Description("Recebíveis em aberto")] RecebiveisAbertos = FINANCEIRO_RECEBIVEIS_ABERTO
    }

}
