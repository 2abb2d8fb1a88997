/*
 * Builds a fixed catalogue of report menu entries and can add entries on demand for custom
 * reports. Each built-in entry has a numeric code, a title, and the module and submodule it sits
 * under; each custom entry is keyed by a Guid. Every entry made through the protected constructors
 * adds itself to the shared static list Reports, and code-based entries also go into the values
 * dictionary keyed by code. The static lookups (by submodule, by code, by custom report, sorted by
 * title) read Reports, while the implicit conversions from int and string read values, so custom
 * entries can only be found through Reports. All built-in entries are created in declaration order
 * when the type's static initializers first run, which is why the two collections are declared
 * above them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Reports.Enums;

namespace Entity.Reports {

    /// <summary>
    /// The first access to any static member, including a conversion operator or a lookup method,
    /// runs every static initializer below. So by the time any lookup executes, all 138 built-in
    /// entries are already registered.
    /// </summary>
    [Serializable]
    public class MenuReportItem {
        #region Propriedades
        /// <summary>
        /// Set only by the code-based constructor, with values from 1 to 138 for built-in entries.
        /// Custom entries keep the default 0, so the int conversion yields 0 for them.
        /// </summary>
        public int Codigo { get; set; }
        /// <summary>
        /// Custom entries start with the CustomReport's title, and getByCustomReport overwrites it
        /// on later calls. Built-in titles are fixed at initialization unless a caller assigns this
        /// property.
        /// </summary>
        public string Nome { get; set; }
        /// <summary>
        /// Assigned only by the CustomReport constructor, and getByCustomReport matches custom
        /// entries by it. Built-in entries leave it at its default and are never looked up by it.
        /// </summary>
        public Guid Ide { get; set; }

        /// <summary>
        /// The grouping used by getBySubModulo. Several submodules are filled from entries
        /// scattered through the list, not from one contiguous block.
        /// </summary>
        public MenuModuloSub MenuModuloSub { get; set; }

        /// <summary>
        /// Only the code-based constructor sets this. Custom entries leave it at its default.
        /// </summary>
        public MenuModulo MenuModulo { get; set; }

        #endregion

        #region Construtor
        /// <summary>
        /// Registers nothing, so an instance made here (for example by a serializer) is in neither
        /// Reports nor values. It is invisible to every static lookup and conversion.
        /// </summary>
        public MenuReportItem() {

        }
        /// <summary>
        /// Adds the entry to both collections. Dictionary.Add throws ArgumentException on a code
        /// that is already present, so each code in the list below must be unique, or the type's
        /// static initialization fails and the type becomes unusable.
        /// </summary>
        protected MenuReportItem(int codigo, string nome, MenuModuloSub menuModuloSub, MenuModulo menuModulo) {
            Codigo = codigo;
            Nome = nome;
            MenuModuloSub = menuModuloSub;
            MenuModulo = menuModulo;

            // Mantém lógica antiga- por compatibilidade
            values.Add(codigo, this);
            
            // Nova lógica
            Reports.Add(this);
        }

        /// <summary>
        /// Custom entries are added to Reports only, never to values. As a result, the int and
        /// string conversions cannot return them, while getBySubModulo, getByCodigo and
        /// ReportsOrderByNome can.
        /// </summary>
        protected MenuReportItem(CustomReport report, MenuModuloSub menuModuloSub) {
            Ide = report.Ide;
            Nome = report.Nome;
            MenuModuloSub = menuModuloSub;

            Reports.Add(this);
        }


        #endregion

        #region Casting

        /// <summary>
        /// Reads Codigo directly, so the item must not be null; a null reference throws
        /// NullReferenceException here. Custom entries convert to 0.
        /// </summary>
        public static implicit operator int(MenuReportItem reportItem) {
            return reportItem.Codigo;
        }

        /// <summary>
        /// Looks only in values. For example, 5 yields NfPorClientes, while a code with no entry,
        /// such as 999, leaves status at its default and returns null instead of throwing.
        /// </summary>
        public static implicit operator MenuReportItem(int codigo) {
            MenuReportItem status;
            values.TryGetValue(codigo, out status);
            return status;
        }

        /// <summary>
        /// Null maps to null. Otherwise the result is the item's title, Nome.
        /// </summary>
        public static implicit operator string(MenuReportItem reportItem) {
            // Reads the property instead of any collection, so custom entries convert to their
            // current title just like built-in ones.
            return reportItem == null ? null : reportItem.Nome;
        }

        public static implicit operator MenuReportItem(string nome) {
            // The comparison ignores case under the current culture and searches built-in entries
            // only. Several titles repeat: "Por Plano de Contas" is used by codes 74, 80 and 96,
            // and "Por Administradora de cartão" by 111 and 112. For such a title only one entry
            // comes back, chosen by the dictionary's enumeration order.
            return nome == null ? null: values.Values.FirstOrDefault(item => nome.Equals(item.Nome, StringComparison.CurrentCultureIgnoreCase));
        }


        #endregion

        #region Propriedades auxiliares
        /// <summary>
        /// Builds a new sorted copy on every access, so changes to the returned list do not affect
        /// Reports. OrderBy is stable, so entries with equal titles keep their registration order.
        /// </summary>
        public static List<MenuReportItem> ReportsOrderByNome => Reports.OrderBy(o => o.Nome).ToList();

        #endregion


        #region Metodos auxiliares

        /// <summary>
        /// Where keeps list order. Built-in entries therefore come back in declaration order, and
        /// custom entries follow in the order they were first registered. For COMERCIAL_COMISSAO
        /// the result is codes 16 to 22, then 102, 115 and 119.
        /// </summary>
        public static List<MenuReportItem> getBySubModulo(MenuModuloSub menuModuloSub) {
            return Reports.Where(i => i.MenuModuloSub.Equals(menuModuloSub)).ToList();
        }


        /// <summary>
        /// Searches Reports, not values, so custom entries take part with their Codigo of 0.
        /// getByCodigo(0) returns the first registered custom entry, or null if there is none. For
        /// codes 1 to 138 it returns the same item as the int conversion.
        /// </summary>
        public static MenuReportItem getByCodigo(int codigo) {
            return Reports.FirstOrDefault(i => i.Codigo.Equals(codigo));
        }

        /// <summary>
        /// A CustomReport already passed in before returns its registered item, with its title
        /// refreshed; otherwise a new item is built and registered. The report argument must not
        /// be null, because its Ide and Nome are read right away.
        /// </summary>
        public static MenuReportItem getByCustomReport(CustomReport report) {
            // Both conditions must hold: an entry needs the PERSONALIZADOS submodule and the
            // report's Ide to match. Built-in entries never use PERSONALIZADOS, so they cannot be
            // returned here.
            MenuReportItem existente = Reports.FirstOrDefault(i => i.MenuModuloSub.Equals(MenuModuloSub.PERSONALIZADOS) && i.Ide.Equals(report.Ide));
            if (existente == null) {
                // The constructor appends the new entry to Reports itself. A second call with the
                // same Ide therefore finds it at the line above and does not create a duplicate.
                return new MenuReportItem(report, MenuModuloSub.PERSONALIZADOS);
            }
            // The entry is the single shared instance held in Reports. Renaming it here changes
            // the title seen by every holder, by the string conversion of that item, and by the
            // next ReportsOrderByNome.
            existente.Nome = report.Nome;
            return existente;
        }

        #endregion


        #region Relatorios
        /// <summary>
        /// Keyed by Codigo and filled only by the code-based constructor. It must stay declared
        /// above the entries, because static initializers run in text order and the constructors
        /// call Add on it.
        /// </summary>
        protected static readonly IDictionary<int, MenuReportItem> values = new Dictionary<int, MenuReportItem>();
        /// <summary>
        /// Shared by all callers. It grows with each custom report first passed to
        /// getByCustomReport and is never pruned here. Like values, it must be initialized before
        /// the entries that follow.
        /// </summary>
        public static List<MenuReportItem> Reports = new List<MenuReportItem>();

        // Comercial/Cliente
        public static readonly MenuReportItem VendasPorCliente = new MenuReportItem(1, "Vendas por cliente", MenuModuloSub.COMERCIAL_CLIENTE, MenuModulo.COMERCIAL);
        /// <summary>
        /// Target-typed new calls the protected code-based constructor, so each declaration both
        /// creates and registers its entry. Codes run consecutively in declaration order from 1.
        /// </summary>
        public static readonly MenuReportItem VendasPorProduto = new(2, "Vendas por produtos", MenuModuloSub.COMERCIAL_CLIENTE, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorMovimento = new(3, "Vendas por movimento", MenuModuloSub.COMERCIAL_CLIENTE, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem ClientesAbc = new(4, "Clientes ABC", MenuModuloSub.COMERCIAL_CLIENTE, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem NfPorClientes = new(5, "NF por clientes", MenuModuloSub.COMERCIAL_CLIENTE, MenuModulo.COMERCIAL);

        // Comercial/Gráfico
        public static readonly MenuReportItem VendasPorDiaSemanaResumido = new(6, "Vendas por dia da semana resumido", MenuModuloSub.COMERCIAL_GRAFICO, MenuModulo.COMERCIAL);

        // Comercial/Movimento
        public static readonly MenuReportItem AgrupadoPorMovimento = new(7, "Agrupado por movimento", MenuModuloSub.COMERCIAL_MOVIMENTO, MenuModulo.COMERCIAL);
        /// <summary>
        /// COMERCIAL_MOVIMENTO holds only codes 7, 8 and 9, so getBySubModulo returns exactly these
        /// three, in this order.
        /// </summary>
        public static readonly MenuReportItem AgrupadoPorProduto = new(8, "Agrupado por produto", MenuModuloSub.COMERCIAL_MOVIMENTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem ProdutoResumido = new(9, "Produto resumido", MenuModuloSub.COMERCIAL_MOVIMENTO, MenuModulo.COMERCIAL);

        // Comercial/Lucratividade
        public static readonly MenuReportItem LucratividadeAgrupada = new(10, "Lucratividade agrupada", MenuModuloSub.COMERCIAL_LUCRATIVIDADE, MenuModulo.COMERCIAL);
        /// <summary>
        /// LucratividadeAgrupada above and these five make up COMERCIAL_LUCRATIVIDADE: codes 10 to
        /// 15.
        /// </summary>
        public static readonly MenuReportItem LucratividadePorProdutoDetalhado = new(11, "Lucratividade por produto - detalhado", MenuModuloSub.COMERCIAL_LUCRATIVIDADE, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem LucratividadePorProdutoAgrupado = new(12, "Lucratividade por produto - agrupado", MenuModuloSub.COMERCIAL_LUCRATIVIDADE, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem RankingDeLucratividade = new(13, "Ranking de lucratividade", MenuModuloSub.COMERCIAL_LUCRATIVIDADE, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem LucratividadePorVendaDetalhado = new(14, "Lucratividade por venda - detalhado", MenuModuloSub.COMERCIAL_LUCRATIVIDADE, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem LucratividadePorVendaResumido = new(15, "Lucratividade por venda - resumido", MenuModuloSub.COMERCIAL_LUCRATIVIDADE, MenuModulo.COMERCIAL);

        // Comercial/Comissão
        public static readonly MenuReportItem ComissaoPorProduto = new(16, "Por produtos/serviços", MenuModuloSub.COMERCIAL_COMISSAO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem ComissaoPorVenda = new(17, "Por vendas", MenuModuloSub.COMERCIAL_COMISSAO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem ComissaoPorCliente = new(18, "Por cliente", MenuModuloSub.COMERCIAL_COMISSAO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem ComissaoResumoPorVendedor = new(19, "Resumo por vendedor", MenuModuloSub.COMERCIAL_COMISSAO, MenuModulo.COMERCIAL);
        /// <summary>
        /// The same title is used again for code 86 under FINANCEIRO_ANALISE_FINANCEIRA. The string
        /// conversion can return only one of the two.
        /// </summary>
        public static readonly MenuReportItem ComissaoPorRecebiveisEfetivados = new(20, "Comissões por recebíveis efetivados", MenuModuloSub.COMERCIAL_COMISSAO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem ComissaoResumido = new(21, "Comissão resumido", MenuModuloSub.COMERCIAL_COMISSAO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendedorAbc = new(22, "Vendedor ABC", MenuModuloSub.COMERCIAL_COMISSAO, MenuModulo.COMERCIAL);

        // Comercial/Produto
        public static readonly MenuReportItem Vendas = new(23, "Vendas", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        /// <summary>
        /// COMERCIAL_PRODUTO starts with codes 23 to 39 here. It later gains 116, 118, 120, 122,
        /// 131 and 136, which getBySubModulo appends after 39 in that order.
        /// </summary>
        public static readonly MenuReportItem VendasDiariasComDesconto = new(24, "Vendas diárias com desconto", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasMensaisComDesconto = new(25, "Vendas mensais com desconto", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorRecebimento = new(26, "Por tipo de recebimento", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorRecebimentoAgrupado = new(27, "Por tipo de recebimento agrupado", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorFormaDePagamento = new(28, "Por forma de pagamento", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorProdutoComDesconto = new(29, "Produtos com desconto", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorProdutoComAcrescimo = new(30, "Produtos com acréscimo", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorPordutoDiario = new(31, "Produtos diários", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorProdutoPorDiaDaSemana = new(32, "Produtos por dia da semana", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorDiaDaSemana = new(33, "Vendas por dia da semana", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorProdutoCancelados = new(34, "Produtos cancelados", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasRomaneioDeCompras = new(35, "Romaneio de compra", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasTotalizadorDeVendas = new(36, "Totalizador de vendas", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasTicketMedio = new(37, "Ticket médio", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasProdutosAbc = new(38, "Produtos ABC", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem VendasPorClassificacao = new(39, "Vendas por classificacao", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);

        // Comercial/OS
        public static readonly MenuReportItem OsTipoPorCliente = new(40, "Tipos de OS por cliente", MenuModuloSub.COMERCIAL_OS, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem OsDetalhada = new(41, "Ordem de serviço detalhada", MenuModuloSub.COMERCIAL_OS, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem OsServicoTecnico = new(42, "Serviços por técnico", MenuModuloSub.COMERCIAL_OS, MenuModulo.COMERCIAL);

        // Comercial/Acerto Empréstimo
        public static readonly MenuReportItem EmprestimoPorCliente = new(43, "Emprestimo por cliente em aberto - Saída", MenuModuloSub.COMERCIAL_ACERTO_EMPRESTIMO, MenuModulo.COMERCIAL);
        /// <summary>
        /// COMERCIAL_ACERTO_EMPRESTIMO holds 43, 44, 45 and later 121. The
        /// ESTOQUE_ACERTO_EMPRESTIMO entries 107 to 109 reuse these titles with a different suffix.
        /// </summary>
        public static readonly MenuReportItem ProdutosEmprestadosEmAberto = new(44, "Produtos emprestados em aberto - Saída", MenuModuloSub.COMERCIAL_ACERTO_EMPRESTIMO, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem TotalProdutosEmprestadosEmAberto = new(45, "Total de produtos emprestados em aberto - Saída", MenuModuloSub.COMERCIAL_ACERTO_EMPRESTIMO, MenuModulo.COMERCIAL);

        // Estoque/Inventário
        public static readonly MenuReportItem EstoqueInventario = new(46, "Registros de inventário", MenuModuloSub.ESTOQUE_INVENTARIO, MenuModulo.ESTOQUE);
        /// <summary>
        /// ESTOQUE_INVENTARIO spans codes 46 to 51 plus 110 and 124, which are declared much
        /// further down.
        /// </summary>
        public static readonly MenuReportItem EstoqueInventarioPorFilial = new(47, "Registros de inventário por filial", MenuModuloSub.ESTOQUE_INVENTARIO, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueInventarioComDuasTabelas = new(48, "Estoque com duas tabelas de preços", MenuModuloSub.ESTOQUE_INVENTARIO, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueProdutoComprar = new(49, "Produtos a comprar", MenuModuloSub.ESTOQUE_INVENTARIO, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueModeloP7 = new(50, "Modelo P7", MenuModuloSub.ESTOQUE_INVENTARIO, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueProdutoVencer = new(51, "Produtos a vencer", MenuModuloSub.ESTOQUE_INVENTARIO, MenuModulo.ESTOQUE);

        // Estoque/Preço
        public static readonly MenuReportItem EstoqueAlteracaoPrecos = new(52, "Alterações de Preços", MenuModuloSub.ESTOQUE_PRECO, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueProdutoPromocoes = new(53, "Produtos em Promoção", MenuModuloSub.ESTOQUE_PRECO, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueRelatoriosPrecos = new(54, "Relatório de preços", MenuModuloSub.ESTOQUE_PRECO, MenuModulo.ESTOQUE);

        // Estoque/Entrada
        public static readonly MenuReportItem EstoqueEntradaDetalhado = new(55, "Entradas - Detalhado", MenuModuloSub.ESTOQUE_ENTRADA, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueEntradaResumido = new(56, "Entradas - Resumido", MenuModuloSub.ESTOQUE_ENTRADA, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueDesempenhoDeCompras = new(57, "Desempenho de compras", MenuModuloSub.ESTOQUE_ENTRADA, MenuModulo.ESTOQUE);

        // Estoque/Transferencia
        public static readonly MenuReportItem EstoqueTransferenciaPorFilial = new(58, "Resumo de transferências efetivadas por filial", MenuModuloSub.ESTOQUE_TRANSFERENCIA, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueExtratoProdutos = new(59, "Extrato de produtos", MenuModuloSub.ESTOQUE_TRANSFERENCIA, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueTransferenciasDetalhadas = new(60, "Transferências detalhadas", MenuModuloSub.ESTOQUE_TRANSFERENCIA, MenuModulo.ESTOQUE);

        // CRM/Cadastro
        public static readonly MenuReportItem CrmTelefone = new(61, "Relatório por dia de nascimento", MenuModuloSub.CRM_CADASTRO, MenuModulo.CRM);
        /// <summary>
        /// CRM_CADASTRO holds codes 61 to 65 only. The CRM module has no other submodule in this
        /// list.
        /// </summary>
        public static readonly MenuReportItem CrmDetalhado = new(62, "Relatório detalhado", MenuModuloSub.CRM_CADASTRO, MenuModulo.CRM);
        public static readonly MenuReportItem CrmCidade = new(63, "Relatório de clientes por cidade", MenuModuloSub.CRM_CADASTRO, MenuModulo.CRM);
        public static readonly MenuReportItem CrmBairro = new(64, "Relatório de totais por bairro", MenuModuloSub.CRM_CADASTRO, MenuModulo.CRM);
        public static readonly MenuReportItem CrmDependente = new(65, "Relatório de dependentes", MenuModuloSub.CRM_CADASTRO, MenuModulo.CRM);

        // Financeiro/MovimentoCaixa
        public static readonly MenuReportItem FinanceiroCaixaFechamento = new(66, "Fechamento de caixa", MenuModuloSub.FINANCEIRO_MOVIMENTO_CAIXA, MenuModulo.FINANCEIRO);

        // Financeiro/Caixa Diario
        public static readonly MenuReportItem FinanceiroCaixaDiario = new(67, "Caixa diário", MenuModuloSub.FINANCEIRO_CAIXA_DIARIO, MenuModulo.FINANCEIRO);

        // Financeiro/Recebiveis Aberto
        public static readonly MenuReportItem RecebiveisAbertoPorVencimento = new(68, "Por Vencimento", MenuModuloSub.FINANCEIRO_RECEBIVEIS_ABERTO, MenuModulo.FINANCEIRO);
        /// <summary>
        /// FINANCEIRO_RECEBIVEIS_ABERTO holds codes 68 to 74 plus 111, declared later.
        /// </summary>
        public static readonly MenuReportItem RecebiveisAbertoPorEmissao = new(69, "Por Emissão", MenuModuloSub.FINANCEIRO_RECEBIVEIS_ABERTO, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem RecebiveisAbertoPorCliente = new(70, "Por Cliente", MenuModuloSub.FINANCEIRO_RECEBIVEIS_ABERTO, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem RecebiveisAbertoPorClienteResumido = new(71, "Por Cliente - Resumido", MenuModuloSub.FINANCEIRO_RECEBIVEIS_ABERTO, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem RecebiveisAbertoPorDiaBase = new(72, "Por Dia Base", MenuModuloSub.FINANCEIRO_RECEBIVEIS_ABERTO, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem RecebiveisAbertoPorVendedor = new(73, "Por Vendedor", MenuModuloSub.FINANCEIRO_RECEBIVEIS_ABERTO, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem RecebiveisAbertoPorPlanoConta = new(74, "Por Plano de Contas", MenuModuloSub.FINANCEIRO_RECEBIVEIS_ABERTO, MenuModulo.FINANCEIRO);

        // Financeiro/Recebiveis Pago
        public static readonly MenuReportItem RecebiveisPagosPorQuitacao = new(75, "Por Data de Quitação", MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS, MenuModulo.FINANCEIRO);
        /// <summary>
        /// FINANCEIRO_RECEBIVEIS_PAGOS holds codes 75 to 80 plus 112, 125 and 137. Code 75 shares
        /// its title with 92, and 80 shares its title with 74 and 96.
        /// </summary>
        public static readonly MenuReportItem RecebiveisPagosPorRenegociacao = new(76, "Por Data de Renegociação", MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem RecebiveisPagosPorVendedor = new(77, "Por Vendedor - Data de Quitação", MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem RecebiveisPagosQuitadoAposVencimento = new(78, "Quitados após o vencimento", MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem RecebiveisPagosPorClienteResumido = new(79, "Por cliente - Resumido", MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem RecebiveisPagosPorPlanoConta = new(80, "Por Plano de Contas", MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS, MenuModulo.FINANCEIRO);

        // Financeiro/Análise
        public static readonly MenuReportItem AnaliseFinanceiraDemonstrativoDeResultado = new(81, "Demonstrativo de resultado", MenuModuloSub.FINANCEIRO_ANALISE_FINANCEIRA, MenuModulo.FINANCEIRO);

        /// <summary>
        /// FINANCEIRO_ANALISE_FINANCEIRA holds codes 81 to 86.
        /// </summary>
        public static readonly MenuReportItem AnaliseFinanceiraFluxoCaixaDetalhado = new(82, "Fluxo de caixa efetivado - Detalhado", MenuModuloSub.FINANCEIRO_ANALISE_FINANCEIRA, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem AnaliseFinanceiraFluxoCaixaResumido = new(83, "Fluxo de caixa efetivado - Resumido", MenuModuloSub.FINANCEIRO_ANALISE_FINANCEIRA, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem AnaliseFinanceiraFluxoCaixaEmAbertoDetalhado = new(84, "Fluxo de caixa em aberto - Detalhado", MenuModuloSub.FINANCEIRO_ANALISE_FINANCEIRA, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem AnaliseFinanceiraFluxoCaixaEmAbertoResumido = new(85, "Fluxo de caixa em aberto - Resumido", MenuModuloSub.FINANCEIRO_ANALISE_FINANCEIRA, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem AnaliseFinanceiraComissoesPorRecebiveisEfetivados = new(86, "Comissões por recebíveis efetivados", MenuModuloSub.FINANCEIRO_ANALISE_FINANCEIRA, MenuModulo.FINANCEIRO);

        // Conta à Pagar
        public static readonly MenuReportItem ContaPagarPorVencimento = new(87, "Vencimento", MenuModuloSub.FINANCEIRO_CONTA_PAGAR, MenuModulo.FINANCEIRO);
        /// <summary>
        /// FINANCEIRO_CONTA_PAGAR holds codes 87 to 91.
        /// </summary>
        public static readonly MenuReportItem ContaPagarPorEmissao = new(88, "Emissao", MenuModuloSub.FINANCEIRO_CONTA_PAGAR, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem ContaPagarPorFornecedor = new(89, "Fornecedor", MenuModuloSub.FINANCEIRO_CONTA_PAGAR, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem ContaPagarPorPlanoConta = new(90, "Plano Conta", MenuModuloSub.FINANCEIRO_CONTA_PAGAR, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem ContaPagarPorDataCompetencia = new(91, "Data Competencia", MenuModuloSub.FINANCEIRO_CONTA_PAGAR, MenuModulo.FINANCEIRO);

        // Conta Paga
        public static readonly MenuReportItem ContaPagasPorQuitacao = new(92, "Por Data de Quitação", MenuModuloSub.FINANCEIRO_CONTA_PAGAS, MenuModulo.FINANCEIRO);
        /// <summary>
        /// FINANCEIRO_CONTA_PAGAS holds codes 92 to 97. Codes 92, 93 and 96 repeat titles used
        /// under FINANCEIRO_RECEBIVEIS_PAGOS.
        /// </summary>
        public static readonly MenuReportItem ContaPagasPorRenegociacao = new(93, "Por Data de Renegociação", MenuModuloSub.FINANCEIRO_CONTA_PAGAS, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem ContaPagasPorDataCompetencia = new(94, "Por Data de Competência", MenuModuloSub.FINANCEIRO_CONTA_PAGAS, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem ContaPagasPorFornecedor = new(95, "Por Fornecedor", MenuModuloSub.FINANCEIRO_CONTA_PAGAS, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem ContaPagasPorPlanoConta = new(96, "Por Plano de Contas", MenuModuloSub.FINANCEIRO_CONTA_PAGAS, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem ContaPagasPorEmissao = new(97, "Por Emissão", MenuModuloSub.FINANCEIRO_CONTA_PAGAS, MenuModulo.FINANCEIRO);

        // Financeiro/Crédito
        public static readonly MenuReportItem FinanceiroCreditoExtrato = new(98, "Extrato", MenuModuloSub.FINANCEIRO_CREDITO, MenuModulo.FINANCEIRO);
        public static readonly MenuReportItem FinanceiroCreditoSaldoAtual = new(99, "Saldo atual", MenuModuloSub.FINANCEIRO_CREDITO, MenuModulo.FINANCEIRO);

        // Financeiro/Conta Bancaria
        public static readonly MenuReportItem FinanceiroContaBancaria = new(100, "Por conta bancária", MenuModuloSub.FINANCEIRO_CONTA_BANCARIA, MenuModulo.FINANCEIRO);
        /// <summary>
        /// FINANCEIRO_CONTA_BANCARIA holds only codes 100 and 101.
        /// </summary>
        public static readonly MenuReportItem FinanceiroContaBancariaPorData = new(101, "Por data", MenuModuloSub.FINANCEIRO_CONTA_BANCARIA, MenuModulo.FINANCEIRO);

        // Comercial/Comissão
        public static readonly MenuReportItem ComissoesPorClienteComissionado = new(102, "Por cliente comissionado", MenuModuloSub.COMERCIAL_COMISSAO, MenuModulo.COMERCIAL);

        // Comercial/Nota Fiscal
        public static readonly MenuReportItem ComercialNotaFiscalEmitidas = new(103, "Notas emitidas", MenuModuloSub.COMERCIAL_NOTA_FISCAL, MenuModulo.COMERCIAL);
        /// <summary>
        /// COMERCIAL_NOTA_FISCAL holds codes 103 to 106 plus 127 and 132.
        /// </summary>
        public static readonly MenuReportItem ComercialNotaFiscalEmitidasPorCfop = new(104, "Notas emitidas agrupadas por CFOP", MenuModuloSub.COMERCIAL_NOTA_FISCAL, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem ComercialNotaFiscalVendasPorTipoRecebimento = new(105, "Vendas por tipo de recebimento", MenuModuloSub.COMERCIAL_NOTA_FISCAL, MenuModulo.COMERCIAL);
        public static readonly MenuReportItem ComercialNotaFiscalProdutoDiario = new(106, "Produto diário", MenuModuloSub.COMERCIAL_NOTA_FISCAL, MenuModulo.COMERCIAL);

        // Estoque/Acerto Empréstimo
        public static readonly MenuReportItem EstoqueEmprestimoPorCliente = new(107, "Emprestimo por cliente em aberto - Entrada", MenuModuloSub.ESTOQUE_ACERTO_EMPRESTIMO, MenuModulo.ESTOQUE);
        /// <summary>
        /// Same titles as codes 43 to 45 except for the suffix, but under the ESTOQUE module and
        /// the ESTOQUE_ACERTO_EMPRESTIMO submodule.
        /// </summary>
        public static readonly MenuReportItem EstoqueProdutosEmprestadosEmAberto = new(108, "Produtos emprestados em aberto - Entrada", MenuModuloSub.ESTOQUE_ACERTO_EMPRESTIMO, MenuModulo.ESTOQUE);
        public static readonly MenuReportItem EstoqueTotalProdutosEmprestadosEmAberto = new(109, "Total de produtos emprestados em aberto - Entrada", MenuModuloSub.ESTOQUE_ACERTO_EMPRESTIMO, MenuModulo.ESTOQUE);

        /// <summary>
        /// Placed in ESTOQUE_INVENTARIO, so getBySubModulo lists it right after code 51.
        /// </summary>
        public static readonly MenuReportItem EstoqueProdutoNCMInvalido = new(110, "Produtos com NCM inválido", MenuModuloSub.ESTOQUE_INVENTARIO, MenuModulo.ESTOQUE);

        // Financeiro/Recebiveis Aberto/ Recebiveis Pago
        public static readonly MenuReportItem RecebiveisAbertoPorAdminCartao = new(111, "Por Administradora de cartão", MenuModuloSub.FINANCEIRO_RECEBIVEIS_ABERTO, MenuModulo.FINANCEIRO);
        /// <summary>
        /// Has exactly the same title as code 111. Only the submodule tells the two apart.
        /// </summary>
        public static readonly MenuReportItem RecebiveisPagosPorAdminCartao = new(112, "Por Administradora de cartão", MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS, MenuModulo.FINANCEIRO);

        // Comercial/Grafico
        public static readonly MenuReportItem GraficoVendaPorHora = new(113, "Vendas por hora", MenuModuloSub.COMERCIAL_GRAFICO, MenuModulo.COMERCIAL);

        // Estoque/Produtos
        public static readonly MenuReportItem ProdutosPorClasseImposto = new(114, "Por operação de classe de imposto", MenuModuloSub.PRODUTOS, MenuModulo.ESTOQUE);

        // Comercial/Comissao
        public static readonly MenuReportItem ComissaoPorVendaLiquido = new(115, "Por vendas - Liquido", MenuModuloSub.COMERCIAL_COMISSAO, MenuModulo.COMERCIAL);

        // Comercial/Produtos
        public static readonly MenuReportItem VendasPorPlataforma = new(116, "Vendas por plataforma", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);

        // Estoque/Produtos
        public static readonly MenuReportItem CatalogoProduto = new(117, "Catalogo de produto", MenuModuloSub.PRODUTOS, MenuModulo.ESTOQUE);

        // Comercial/Produtos
        public static readonly MenuReportItem VendasPorPeriodos = new(118, "Vendas por períodos", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);

        /// <summary>
        /// Registered under COMERCIAL_COMISSAO, so getBySubModulo returns it with the commission
        /// entries, not with the product entries.
        /// </summary>
        public static readonly MenuReportItem VendaDiariaPorVendedor = new(119, "Vendas diária por vendedor", MenuModuloSub.COMERCIAL_COMISSAO, MenuModulo.COMERCIAL); 
        /// <summary>
        /// Registered under COMERCIAL_PRODUTO.
        /// </summary>
        public static readonly MenuReportItem VendasTopProdutos = new(120, "Top produtos vendidos por hora", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL); 

        // Comercial/AcertoEmprestimo
        public static readonly MenuReportItem MedicaoEmprestimo = new(121, "Medição empréstimos", MenuModuloSub.COMERCIAL_ACERTO_EMPRESTIMO, MenuModulo.COMERCIAL); 


        /// <summary>
        /// Registered under COMERCIAL_PRODUTO, after code 120 in that submodule's order.
        /// </summary>
        public static readonly MenuReportItem VendasSituacaoTributaria = new(122, "Vendas por situacão tributaria", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL); 

        /// <summary>
        /// FINANCEIRO_MOVIMENTO_CAIXA now holds codes 66 and 123.
        /// </summary>
        public static readonly MenuReportItem FinanceiroCaixaFechamentoComContadoDivergencia = new(123, "Fechamento de caixa com contados e divergência", MenuModuloSub.FINANCEIRO_MOVIMENTO_CAIXA, MenuModulo.FINANCEIRO); 

        /// <summary>
        /// Last entry of ESTOQUE_INVENTARIO in declaration order.
        /// </summary>
        public static readonly MenuReportItem EstoqueInventarioMultiplasFiliais = new(124, "Registros de inventário por múltiplas filiais", MenuModuloSub.ESTOQUE_INVENTARIO, MenuModulo.ESTOQUE); 
        /// <summary>
        /// Registered under FINANCEIRO_RECEBIVEIS_PAGOS, after code 112 in that submodule's order.
        /// </summary>
        public static readonly MenuReportItem RecebiveisPagosClienteEmissao = new(125, "Por emissão e cliente - resumido", MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS, MenuModulo.FINANCEIRO); 
        /// <summary>
        /// The GraficoFinanceiro submodule holds codes 126, 133 and 135.
        /// </summary>
        public static readonly MenuReportItem RelatorioGraficoResumoDeMovimento = new(126, "Gráfico resumo de movimento", MenuModuloSub.GraficoFinanceiro, MenuModulo.FINANCEIRO); 
        /// <summary>
        /// Registered under COMERCIAL_NOTA_FISCAL, after code 106 in that submodule's order.
        /// </summary>
        public static readonly MenuReportItem ComercialNotaFiscalEmitidasPorCst = new(127, "Notas agrupadas por CST", MenuModuloSub.COMERCIAL_NOTA_FISCAL, MenuModulo.COMERCIAL); 

        /// <summary>
        /// COMERCIAL_GRAFICO holds codes 6, 113, 128, 129, 130, 134 and 138, in that order.
        /// </summary>
        public static readonly MenuReportItem GraficoResumoDeVendas = new(128, "Resumo de vendas", MenuModuloSub.COMERCIAL_GRAFICO, MenuModulo.COMERCIAL); 
        /// <summary>
        /// Registered under COMERCIAL_GRAFICO.
        /// </summary>
        public static readonly MenuReportItem GraficoVendasPorFuncionario = new(129, "Vendas por funcionário", MenuModuloSub.COMERCIAL_GRAFICO, MenuModulo.COMERCIAL); 

        /// <summary>
        /// Its title differs from code 39's only by the accent. The string conversion compares
        /// accents, so each title finds only its own entry.
        /// </summary>
        public static readonly MenuReportItem GraficoVendasPorClassificacao = new(130, "Vendas por classificação", MenuModuloSub.COMERCIAL_GRAFICO, MenuModulo.COMERCIAL); 
        /// <summary>
        /// Registered under COMERCIAL_PRODUTO.
        /// </summary>
        public static readonly MenuReportItem RelatorioVendaProdutoCombinado = new(131, "Vendas de produto combinado", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL); 
        /// <summary>
        /// Registered under COMERCIAL_NOTA_FISCAL as that submodule's last entry.
        /// </summary>
        public static readonly MenuReportItem ComercialNotaFiscalEmitidaComTipoDePagamento = new(132, "Notas emitidas com tipo de recebimento", MenuModuloSub.COMERCIAL_NOTA_FISCAL, MenuModulo.COMERCIAL); 

        /// <summary>
        /// Registered under the GraficoFinanceiro submodule.
        /// </summary>
        public static readonly MenuReportItem GraficoBalancoMensal = new(133, "Gráfico de balanço mensal", MenuModuloSub.GraficoFinanceiro, MenuModulo.FINANCEIRO);
        /// <summary>
        /// Registered under COMERCIAL_GRAFICO.
        /// </summary>
        public static readonly MenuReportItem GraficoVendaPorTipoRecebimento = new(134, "Gráfico de vendas por tipo de recebimento", MenuModuloSub.COMERCIAL_GRAFICO, MenuModulo.COMERCIAL);
        /// <summary>
        /// Registered under the GraficoFinanceiro submodule as its last entry.
        /// </summary>
        public static readonly MenuReportItem GraficoBalancoDiario = new(135, "Gráfico de balanço diário", MenuModuloSub.GraficoFinanceiro, MenuModulo.FINANCEIRO);

        /// <summary>
        /// Registered under COMERCIAL_PRODUTO as that submodule's last entry.
        /// </summary>
        public static readonly MenuReportItem ConsumoPorMesaComanda = new(136, "Consumo por mesa e comanda", MenuModuloSub.COMERCIAL_PRODUTO, MenuModulo.COMERCIAL);
        /// <summary>
        /// Registered under FINANCEIRO_RECEBIVEIS_PAGOS as that submodule's last entry.
        /// </summary>
        public static readonly MenuReportItem RecebivelPagoPlanoContaRecebimento = new(137, "Por plano de contas - recebimento", MenuModuloSub.FINANCEIRO_RECEBIVEIS_PAGOS, MenuModulo.FINANCEIRO);
        /// <summary>
        /// Highest code in use. Any entry added after it needs a code not already used, or
        /// Dictionary.Add in the constructor throws during static initialization.
        /// </summary>
        public static readonly MenuReportItem GraficoDiarioImpostos = new(138, "Gráfico diário de impostos", MenuModuloSub.COMERCIAL_GRAFICO, MenuModulo.COMERCIAL);


        #endregion

    }
}
