/*
 * Identifies individual screens under the sections of MenuModuloTela, with Nenhum as 0 for an
 * unset value and every other name prefixed by its section, from Inicio through Outros. Values run
 * from 1 to 45 with no gaps or duplicates, but the numbering does not follow the section blocks.
 */
using System.ComponentModel;

namespace Entity.Reports.Enums
{

    public enum MenuModuloSubTela
    {
        [Description("Nenhum")]
        Nenhum = 0,

        [Description("Tela inicial")]
        InicioTelaInicial = 1,
        [Description("Agenda Inicial")]
        InicioAgendaInicial = 2,

        // ESTOQUE +++++++++++++++
        [Description("Produtos")]
        EstoqueProdutos = 3,
        [Description("Entradas")]
        EstoqueEntradas = 4,
        [Description("Produção")]
        EstoqueProducao = 5,
        [Description("Transferência")]
        EstoqueTransferencia = 6,
        [Description("Empréstimo")]
        EstoqueEmprestimo = 7,

        // COMERCIAL +++++++++++++++
        [Description("Saída")]
        ComercialSaidas = 8,
        [Description("Ordem de Serviço")]
        ComercialOrdemDeServico = 9,
        [Description("Transporte")]
        ComercialTransporte = 10,

        // FINANCEIRO +++++++++++++++
        [Description("Caixa")]
        FinanceiroCaixa = 11,
        /// <summary>
        /// Financeiro screens take 11 to 16 in this block and also 41 and 42, so a value range does
        /// not pick out a section; match the name prefix or list the values instead.
        /// </summary>
        [Description("Recebíveis")]
        FinanceiroRecebiveis = 12,
        [Description("Contas a Pagar")]
        FinanceiroContasPagar = 13,
        [Description("Crédito")]
        FinanceiroCredito = 14,
        [Description("Contas Bancárias")]
        FinanceiroContasBancarias = 15,
        [Description("Budget")]
        FinanceiroBudget = 16,

        // CRM
        [Description("Cliente e Fornecedor")]
        CRMClienteFornecedor = 17,

        // CONFIGURAÇÕES +++++++++++++++
        [Description("Filial")]
        ConfiguracoesFilial = 18,
        [Description("Funcionario")]
        ConfiguracoesFuncionario = 19,
        [Description("Impressão e e-mail")]
        ConfiguracoesImpressaoEmail = 20,
        [Description("Operação")]
        ConfiguracoesOperacao = 21,

        // RELATÓRIOS +++++++++++++++
        [Description("Estoque")]
        RelatoriosEstoque = 22,
        [Description("Comercial")]
        RelatoriosComercial = 23,
        [Description("Financeiro")]
        RelatoriosFinanceiro = 24,
        [Description("CRM")]
        RelatoriosCRM = 25,
        /// <summary>
        /// The Relatorios screens follow the order of MenuModulo (Estoque, Comercial, Financeiro,
        /// CRM, Personalizados), but with values 22 to 26 instead of 1 to 5.
        /// </summary>
        [Description("Personalizados")]
        RelatoriosPersonalizados = 26,

        // OUTROS +++++++++++++++
        [Description("Backup")]
        OutrosBackup = 27,
        [Description("Busca preço")]
        OutrosBuscaPreco = 28,
        [Description("Bridge")]
        OutrosBridge = 29,
        [Description("Cemetery")]
        OutrosCemetery = 30,
        [Description("Fuel")]
        OutrosFuel = 31,
        [Description("Gourmet")]
        OutrosGourmet = 32,
        [Description("Importa texto")]
        OutrosImportaTexto = 33,
        [Description("PDV")]
        OutrosPDV = 34,
        [Description("Utilitário de banco")]
        OutrosUtilitariosBanco = 35,
        [Description("SPED")]
        OutrosSped = 36,
        [Description("SPED Prosoft")]
        OutrosSpedProsoft = 37,
        [Description("Sintegra")]
        OutrosSintegra = 38,
        [Description("Gourmet Droid")]
        OutrosGourmetDroid = 39,
        /// <summary>
        /// InicioBenchmark is 40, although the other Inicio screens use 1 and 2.
        /// </summary>
        [Description("Benchmark")]
        InicioBenchmark = 40,

        /// <summary>
        /// Placed after the Outros block, so these two Financeiro screens are found by their
        /// prefix, not by their value.
        /// </summary>
        [Description("Contratos")]
        FinanceiroContratos = 41,
        [Description("Calendário")]
        FinanceiroCalendario = 42,
        [Description("Monitor Kds")]
        OutrosMonitorKds = 43,
        [Description("Catraca")]
        OutrosCatraca = 44,

        /// <summary>
        /// C# allows the trailing comma; appending a new screen here as 46 leaves every existing
        /// number unchanged.
        /// </summary>
        [Description("Web")]
        OutrosWeb = 45,
    }
}
