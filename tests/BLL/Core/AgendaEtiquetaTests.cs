/*
 * Saves product validity dates and a label layout through the BLL, then reads them back through
 * the start page's list, the stock report and the label's get. Every validity a test saves is
 * recorded in validades so that Dispose deletes it, and the label's Ide is kept for the same
 * reason. The constructor logs in as superuser before each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BLL.Reports;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Core
{
    /// <summary>
    /// Two jobs of MibeVio's frame on the SQL Server stand-in: the start page's products about to
    /// expire, and a label layout with its printer, DAV kind and photo options.
    /// </summary>
    [Collection("ArqID.txt")]
    public class AgendaEtiquetaTests : IDisposable
    {
        readonly List<Guid> validades = new List<Guid>();
        Guid etiqueta;

        public AgendaEtiquetaTests() => CoreLogin.entrar(superusuario: true);

        public void Dispose()
        {
            // Dispose runs after each test. etiqueta stays Guid.Empty in the tests that save no
            // label, so no label is deleted for them.
            validades.ForEach(ProdutoValidadeBLL.del);
            if (etiqueta != Guid.Empty) EtiquetaReportBLL.del(etiqueta);
        }

        ProdutoValidade validade(int dias)
        {
            // Each date hangs on a new random product id, coded TV plus its day offset, in the
            // logged branch.
            var obj = new ProdutoValidade { Ide = Guid.NewGuid(), Produto__Ide = Guid.NewGuid(), Produto__Codigo = "TV" + dias, Validade = DateTime.Today.AddDays(dias), Filial = Login.get.Filial.Codigo };
            ProdutoValidadeBLL.save(obj);
            validades.Add(obj.Ide);
            return obj;
        }

        [Fact]
        public void the_start_page_lists_the_branch_validities_ending_within_the_days_asked_nearest_first()
        {
            var cinco = validade(5);
            var hoje = validade(0);
            validade(20);
            validade(-1);

            // Rows not made by this test are filtered out and the list's own order is kept. Within
            // 10 days the dates of today and +5 are in and those of +20 and yesterday are not,
            // with today's first.
            var lista = RelEstoqueProdutoVencerBLL.listByAgenda(10).Select(i => i.Ide).Where(validades.Contains).ToList();

            Assert.Equal(new[] { hoje.Ide, cinco.Ide }, lista);
        }

        /// <summary>
        /// A date whose branch cell was left empty (branch 0, as ProdutoUI's row handler leaves it)
        /// is in the branch's lists: the start page's and the stock report's (EstoqueRelUI).
        /// </summary>
        [Fact]
        public void a_date_without_branch_is_listed_for_the_logged_branch()
        {
            // The date is saved with the branch first and then saved again with branch 0. It is
            // already in validades, so Dispose removes it.
            var sem = validade(20);
            sem.Filial = 0;
            ProdutoValidadeBLL.save(sem);
            var produto = Mv.MovimentoDados.produto("IOGURTE");
            // This date is left with no branch set and sits on a product made by MovimentoDados,
            // unlike the random product ids that validade() uses.
            var relatorio = new ProdutoValidade { Ide = Guid.NewGuid(), Produto__Ide = produto.Ide, Produto__Codigo = produto.Codigo, Validade = DateTime.Today.AddDays(20) };
            ProdutoValidadeBLL.save(relatorio);
            validades.Add(relatorio.Ide);

            Assert.Contains(sem.Ide, RelEstoqueProdutoVencerBLL.listByAgenda(30).Select(i => i.Ide));
            // The report's DataSemVenda range runs from today to 30 days on, which covers the +20
            // date.
            var lista = RelEstoqueProdutoVencerBLL.list(new global::Entity.Parameters.Reports.Estoque.RelEstoqueProdutoVencerParameter(Login.get.Filial, new global::Entity.Collections.ClassificacaoCollection(), false, new Classificacao_Mercadologica())
                { DataSemVenda = new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today.AddDays(30)), Zerado = true });
            Assert.Contains(relatorio.Ide, lista.Select(i => i.ProdutoValidade.Ide));
        }

        [Fact]
        public void a_label_layout_keeps_its_printer_dav_kind_and_photo_options()
        {
            var obj = new EtiquetaReport { Nome = "ETIQUETA TESTE", Tipo = EtiquetaReport.TIPO.Entrega.toInt(), Report = new byte[] { 1 }, Impressora = "ZEBRA", TipoDav = 2, CarregarFotos = true, CarregarFotosDoProduto = true };
            EtiquetaReportBLL.saveTransaction(obj);
            etiqueta = obj.Ide;

            var lida = EtiquetaReportBLL.get(obj.Ide);

            Assert.Equal("ZEBRA", lida.Impressora);
            Assert.Equal(2, lida.TipoDav);
            Assert.True(lida.CarregarFotos && lida.CarregarFotosDoProduto);
            Assert.True(lida.isTipoEntrega());
        }
    }
}
