/*
 * Builds one customer, an outgoing loan operation and three records: a pending loan of 2 drills, a
 * saw loan brought to zero pending, and a measurement of 80 for the customer. It then checks the
 * by-customer, by-product and per-product total reports, the measurement preview, and that
 * yesterday's range lists nothing. After that it builds a settlement of two more loans through
 * MovimentoEmprestimoBLL and generates a sale and a return from it. Finally it reads that
 * settlement's summary print through a non-public static method. Every report parameter reads the
 * branch that the first login call puts on Login.get.
 */
using System;
using System.Linq;
using BLL;
using BLL.Reports;
using DAL;
using Entity;
using Entity.Parameters.Reports.Comercial;
using MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs;
using Tests.BLL.Mv;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The loan report window (AcertoEmprestimoRelatorioUI, its Result's MakeFactory): open loans by
    /// customer, by product and their totals per product, and the measurements, over a pending
    /// loan, a settled one and a measurement of the customer; and a settlement's summary print.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EmprestimoRelatorioTests
    {
        [Fact]
        public void each_loan_report_lists_what_is_still_lent_and_an_empty_period_nothing()
        {
            // Logs in as superuser on a random branch from 6000 to 6998. The report parameters all
            // take Login.get.Filial, so rows left on other branches by earlier runs are filtered
            // out unless the draw repeats. The user is kept for generating the settlement's
            // movements.
            var usuario = Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 6000 + new Random().Next(999));
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CLIENTE EMPRESTIMO" };
            new Cli_ForDAL().save(cliente);
            var operacao = MovimentoDados.operacao("EMPRESTIMO", "S", Operacao.TIPO.EMPRESTIMO_SAIDA);
            // Saves a one-line loan to the customer at unit price 50 with a fresh sequence number.
            // Stock validation is off, so no prior stock is needed.
            Movimento emprestar(Produto produto, decimal qtde)
            {
                var m = MovimentoDados.movimento(operacao, (produto, qtde, 50m));
                m.Cli_For = cliente;
                m.Sequencia = MovimentoDados.codigo();
                // The reports read this as TotalPendente; setting it to the lent quantity is what
                // makes the drill's row show 2.
                m.Produtos[0].EmprestimoTotalPendente = qtde;
                MovimentoBLL.saveTransaction(m, validarEstoque: false);
                return m;
            }
            var furadeira = MovimentoDados.produto("FURADEIRA");
            var aberto = emprestar(furadeira, 2m);
            var acertado = emprestar(MovimentoDados.produto("SERRA"), 1m);
            // Drops the saw's pending quantity to 0 as of today, so the reports below must leave
            // the settled loan out while the drill stays.
            Movimento_ProdutoBLL.updateEmprestimoPendente(acertado.Produtos[0].Ide, 0m, DateTime.Today);
            // This measurement of 80, tied to the customer through PessoaMedicao, is the only row
            // the preview further down expects.
            new MovimentoEmprestimoDAL().save(new MovimentoEmprestimo { Ide = Guid.NewGuid(), Sequencia = MovimentoDados.codigo(), Tipo = MovimentoEmprestimo.TIPO.MEDICAO.toInt(),
                DataAcerto = DateTime.Now, PessoaMedicao = cliente, TotalFinal = 80m });

            var hoje = new DateRangeVr(DateTime.Today, DateTime.Today.endOfDay());
            var porCliente = EmprestimoMedicaoRelatorioBLL.list(new RelEmprestimoPorClienteParameter(Login.get.Filial, hoje) { Cliente = cliente, TipoOperacao = Operacao.TIPO.EMPRESTIMO_SAIDA });
            var porProduto = EmprestimoMedicaoRelatorioBLL.list(new RelEmprestimoPorProdutoParameter(Login.get.Filial, hoje) { Produto = furadeira, TipoOperacao = Operacao.TIPO.EMPRESTIMO_SAIDA });
            var totais = EmprestimoMedicaoRelatorioBLL.list(new RelEmprestimoTotalizadorProdutoParameter(Login.get.Filial, hoje) { TipoOperacao = Operacao.TIPO.EMPRESTIMO_SAIDA });
            // Builds the measurement preview the way the window's result builds it, filtered to
            // this customer only.
            var previa = VendasPostadas.report<AcertoEmprestimoRelatorioUIResult>(new EmprestimoParameterMedicao(Login.get.Filial, hoje) { Cliente = cliente });
            var medicoes = ((System.Collections.IList)previa.DataSource).Cast<global::Entity.Reports.EmprestimoMedicaoRelatorio>().ToList();
            // Yesterday's range: nothing was lent then, so the report must come back empty.
            var ontem = new DateRangeVr(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1).endOfDay());
            var nenhum = EmprestimoMedicaoRelatorioBLL.list(new RelEmprestimoPorClienteParameter(Login.get.Filial, ontem) { Cliente = cliente, TipoOperacao = Operacao.TIPO.EMPRESTIMO_SAIDA });

            // Valor 100 is the 2 drills at the unit price of 50 set in emprestar.
            var linha = (aberto.Sequencia, cliente.Nome, furadeira.Codigo, 2m, 100m);
            Assert.Equal(new[] { linha }, porCliente.Select(i => (i.Sequencia, i.Pessoa__Nome, i.CodigoProduto, i.TotalPendente, i.Valor)));
            Assert.Equal(new[] { linha }, porProduto.Select(i => (i.Sequencia, i.Pessoa__Nome, i.CodigoProduto, i.TotalPendente, i.Valor)));
            Assert.Equal(new[] { (furadeira.Codigo, furadeira.Nome, 2m) }, totais.Where(i => i.CodigoProduto == furadeira.Codigo).Select(i => (i.CodigoProduto, i.DescricaoProduto, i.TotalPendente)));
            Assert.Equal(new[] { (cliente.Nome, 80m) }, medicoes.Select(i => (i.Pessoa__Nome, i.Valor)));
            Assert.Equal(new object[] { medicoes[0].Sequencia, medicoes[0].Data, medicoes[0].PessoaCodigoNome, 80m }, VendasPostadas.celulas(previa));
            Assert.Empty(nenhum);

            // A settlement of two loans as AcertoEmprestimoUI makes it (the loans added, the sold and
            // returned marked, the sale and the return generated) and its summary print.
            var betoneira = MovimentoDados.produto("BETONEIRA");
            // Two fresh loans to settle: 10 BETONEIRA and 5 ANDAIME.
            var emprestimos = new[] { emprestar(betoneira, 10m), emprestar(MovimentoDados.produto("ANDAIME"), 5m) };
            var acerto = new MovimentoEmprestimo();
            // Loads the loans' lines into acerto.ListAcertos, which the next line fills in.
            MovimentoEmprestimoBLL.addMovToAcerto(acerto, emprestimos.Select(i => i.Ide).ToList());
            // The betoneira line gets 4 sold and 5 returned; the andaime line gets 3 sold and 2
            // returned.
            acerto.ListAcertos.ForEach(i => (i.Vendido, i.Devolvido) = i.MovimentoProduto.Produto__Ide == betoneira.Ide ? (4m, 5m) : (3m, 2m));
            // Generates the sale from the settlement first, then the return with an entry
            // operation.
            MovimentoEmprestimoBLL.genMovimentoByMovEmprestimo(acerto, MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA), cliente, usuario, global::Util.Tool.getDefaultDateTime());
            MovimentoEmprestimoBLL.genMovimentoByMovEmprestimo(acerto, MovimentoDados.operacao("DEVOLUCAO", "E", Operacao.TIPO.ACERTO_EMPRESTIMO_ENTRADA), cliente, usuario, global::Util.Tool.getDefaultDateTime());
            // resumo is non-public and static, so it is reached by reflection with the
            // settlement's Ide as its only argument.
            var resumo = (DevExpress.XtraReports.UI.XtraReport)typeof(AcertoEmprestimoRelatorioUIResult).GetMethod("resumo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { acerto.Ide });
            // The last column is what is still lent: 10 − 4 − 5 = 1 for BETONEIRA, and 5 − 3 − 2 =
            // 0 for ANDAIME. The printed rows are sorted by product name, so ANDAIME comes first.
            Assert.Equal(new[] { (emprestimos[1].Sequencia, "ANDAIME", 5m, 3m, 2m, 0m), (emprestimos[0].Sequencia, "BETONEIRA", 10m, 4m, 5m, 1m) },
                VendasPostadas.impressas(resumo).Select(i => ((int)i[0], (string)i[2], (decimal)i[3], (decimal)i[4], (decimal)i[5], (decimal)i[6])).OrderBy(i => i.Item2));
        }
    }
}
