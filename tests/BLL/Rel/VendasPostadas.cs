using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BLL;
using DAL;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Configs;
using Tests.BLL.Mv;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// A branch of its own on the SQL Server stand-in with two posted sales of today, paid in cash,
    /// both by the seller Ana: to Cliente A two cafés (20, cost 8, commission 1), to Cliente B a
    /// bolo (30, cost 15, commission 3) and a café (10, cost 4, commission 0.50), the costs by the
    /// default cost table (CAFE 4.00, BOLO 15.00), the second sale
    /// through the commissioned customer Arquiteto (5%, 2.00). And a report window's result as its
    /// MakeFactory builds it for a parameter (the window itself is not shown: WPF does not run here).
    /// </summary>
    class VendasPostadas
    {
        public readonly Filial Filial;
        public readonly Operacao Venda;
        public readonly Funcionario Vendedor;
        public readonly Cli_For ClienteA, ClienteB, Comissionado;
        public readonly Produto Cafe, Bolo;
        public readonly Movimento Venda1, Venda2;
        public readonly DateRangeVr Hoje = new DateRangeVr(DateTime.Today, DateTime.Today);
        public readonly DateRangeVr Ontem = new DateRangeVr(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1));

        public VendasPostadas()
        {
            var usuario = Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 30000 + new Random().Next(9999));
            new FuncionarioDAL().save(usuario);
            Filial = Login.get.copyFilial;
            Venda = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            Vendedor = new Funcionario { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "VENDEDORA ANA", Permissao_Grupo = usuario.Permissao_Grupo };
            new FuncionarioDAL().save(Vendedor);
            Cli_For cliente(string nome, string tipo, decimal comissao = 0)
            {
                var c = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = nome, Tipo = tipo, Comissao = comissao };
                new Cli_ForDAL().save(c);
                return c;
            }
            ClienteA = cliente("CLIENTE A", Cli_For.TIPO.CLIENTE.toStringDescription());
            ClienteB = cliente("CLIENTE B", Cli_For.TIPO.CLIENTE.toStringDescription());
            Comissionado = cliente("ARQUITETO", Cli_For.TIPO.COMISSIONADO.toStringDescription(), 5m);
            Cafe = MovimentoDados.produto("CAFE");
            Bolo = MovimentoDados.produto("BOLO");
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO" };
            new TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            foreach (var (p, c) in new[] { (Cafe, 4m), (Bolo, 15m) })
                new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = p.Ide, Produto__Codigo = p.Codigo, TabelaPreco = custo, Preco = c });
            var caixa = new Caixa { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CAIXA RELATORIO" };
            new CaixaDAL().save(caixa);
            var dinheiro = new FormaPagamento { Ide = Guid.NewGuid(), Descricao = "DINHEIRO " + caixa.Codigo, Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() };
            new FormaPagamentoDAL().save(dinheiro);

            // A sale as the sale screen adds its items (SaidaUI_Itens: addItemForSaida, at the price
            // typed), each item's seller and commission worked out, saved, paid in cash and posted.
            Movimento vender(Cli_For cli, Cli_For comissionado, params (Produto produto, decimal qtde, decimal unitario, decimal comissao)[] itens)
            {
                var m = MovimentoDados.movimento(Venda);
                foreach (var i in itens)
                    MovimentoBLL.addItemForSaida(m, i.produto, Vendedor, i.qtde, null, Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), valorCampanha: i.unitario);
                for (int i = 0; i < itens.Length; i++)
                {
                    var p = m.Produtos[i];
                    p.Valor_Final = p.Valor_Total;
                    p.Comissao = itens[i].comissao;
                    p.Vendedor = Vendedor;
                    if (comissionado != null) p.ValorComissaoComissionado1 = (p.Valor_Final * comissionado.Comissao / 100).getRound();
                }
                m.calcTotais();
                m.Cli_For = cli;
                if (comissionado != null) m.ClienteComissionado1 = comissionado;
                m.Vendedor = Vendedor;
                m.Caixa = caixa;
                m.Operador = Login.get.copyUser;
                m.Sequencia = MovimentoDados.codigo();
                m = MovimentoBLL.saveTransaction(m, validarEstoque: false);
                Movimento_FinanceiroBLL.saveAndAdd(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = m.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1,
                    Vencimento = DateTime.Today, Valor = m.Total_Final, Forma_Pagamento = dinheiro }, m, true);
                return MovimentoBLL.efetivarSaidaTransaction(m, Movimento_Financeiro.TIPO.TROCO, false);
            }
            Venda1 = vender(ClienteA, null, (Cafe, 2m, 10m, 1m));
            Venda2 = vender(ClienteB, Comissionado, (Bolo, 1m, 30m, 3m), (Cafe, 1m, 10m, 0.5m));
        }

        /// <summary>
        /// The rows of the report the result window T builds for the parameter (its MakeFactory,
        /// on the window as its constructor leaves it before the preview is drawn).
        /// </summary>
        public static IList relatorio<T>(object parameter) => (IList)report<T>(parameter).DataSource;

        public static XtraReport report<T>(object parameter)
        {
            var janela = FormatterServices.GetUninitializedObject(typeof(T));
            try { return (XtraReport)typeof(T).GetMethod("MakeFactory", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, new[] { parameter }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>
        /// A list preview as it is laid out: its title lines one under another, a header row over
        /// the detail's one row of cells (a table row sets its cells side by side), none showing a
        /// type name; what the cells show for row n (the first by default).
        /// </summary>
        public static List<object> celulas(XtraReport report, int n = 0)
        {
            var linha = Assert.IsType<XRTable>(Assert.Single(report.Bands.OfType<DetailBand>().Single().Controls)).Rows.Single();
            var cabecalho = report.Bands.OfType<PageHeaderBand>().Single().Controls.OfType<XRTable>().Single().Rows.Single();
            Assert.Equal(linha.Cells.Count, cabecalho.Cells.Count(i => !string.IsNullOrEmpty(i.Text)));
            var titulo = report.Bands.OfType<ReportHeaderBand>().Single().Controls;
            Assert.Equal(titulo.Count, titulo.Select(i => i.TopF).Distinct().Count());
            object item = ((IList)report.DataSource)[n];
            var valores = linha.Cells.Select(c => c.ExpressionBindings.Single().Expression.Trim('[', ']').Split('.').Aggregate(item, (o, p) => o.GetType().GetProperty(p).GetValue(o))).ToList();
            Assert.DoesNotContain(valores, v => v != null && v.ToString() == v.GetType().ToString());
            return valores;
        }

        /// <summary>What the cells show for every row the preview prints.</summary>
        public static List<object[]> impressas(XtraReport report) => Enumerable.Range(0, ((IList)report.DataSource).Count).Select(n => celulas(report, n).ToArray()).ToList();

        /// <summary>
        /// A layout that prints one line per group (its group header's fields): for each group of
        /// rows, what the header's cells show ([F] the group's value, sumSum([F]) the group's sum).
        /// </summary>
        public static List<object[]> grupos(XtraReport report)
        {
            var banda = report.Bands.OfType<GroupHeaderBand>().Single();
            object valor(object i, string campo) => (i.GetType().GetProperty(campo) ?? throw new MissingMemberException(i.GetType().Name, campo)).GetValue(i);
            return ((IList)report.DataSource).Cast<object>().GroupBy(i => valor(i, banda.GroupFields.Single().FieldName)).Select(g => banda.Controls.OfType<XRTable>().Single().Rows.Single().Cells
                .Select(c => c.ExpressionBindings.Single().Expression).Select(e => e.StartsWith("sumSum(") ? g.Sum(i => (decimal)valor(i, e.Substring(8, e.Length - 10))) : valor(g.First(), e.Trim('[', ']'))).ToArray()).ToList();
        }

        /// <summary>The rows as tuples of what the test reads of them.</summary>
        public static List<R> linhas<L, R>(IList lista, Func<L, R> campos)
        {
            var r = new List<R>();
            foreach (L i in lista) r.Add(campos(i));
            return r;
        }
    }
}
