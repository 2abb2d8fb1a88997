/*
 * Drives a delivery manifest through the BLL calls its screens make. The first test saves one with
 * a new vehicle, reads it back, checks its printout cells, finds it in the day's list and
 * concludes it. The second puts a sale of two grade combinations and a plain product on a manifest
 * and starts its dispatch. Each step reads the manifest again by its Ide instead of reusing the
 * object in hand, so the assertions check what was stored.
 */
using System;
using System.Linq;
using BLL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Com
{
    /// <summary>
    /// A delivery manifest saved by its screen (RomaneioUi.saveForm: the stored copy or a new one,
    /// the vehicle, branch, situation and date, then saveTransaction) is read back, listed and
    /// concluded from the list (RomaneioView), each read joined to who changed its situation.
    /// </summary>
    [Collection("ArqID.txt")]
    public class RomaneioTests
    {
        [Fact]
        public void a_saved_manifest_is_found_listed_and_concluded()
        {
            var loja = new ComercialLoja();
            // The vehicle is saved before the manifest that points at it, and its plate is the
            // third cell the printout is expected to show.
            var veiculo = new Veiculo { Codigo = Livre.codigo("Veiculo", 1, 9000), Tipo = 1, Placa = "ABC1D23" };
            VeiculoBLL.save(veiculo);
            // getFull with Guid.Empty gives the blank manifest that the screen fills for a new
            // one.
            var romaneio = RomaneioBLL.getFull(Guid.Empty);
            romaneio.Veiculo = veiculo;
            romaneio.Filial__Codigo = loja.Filial.Codigo;
            romaneio.Descricao = "ENTREGAS DO DIA";
            romaneio.Situacao = Romaneio.SITUACAO.ANDAMENTO.toInt();
            romaneio.Data = DateTime.Today;

            RomaneioBLL.saveTransaction(romaneio);

            var lido = RomaneioBLL.getFull(romaneio.Ide);
            // The tuple checks both that the read matches the saved Ide and that the logged user
            // is recorded as having changed the situation.
            Assert.Equal((romaneio.Ide, Login.get.User.Ide), (lido.Ide, lido.SituacaoAlteradoPor.Ide));
            // Its printout as RomaneioUIPrintResult builds it.
            var impresso = new MibeVio.Comercial.TransporteUIs.RomaneioUIs.RomaneioUIPrintSource { DataSource = new System.Collections.Generic.List<Romaneio> { lido } };
            Assert.Equal(new object[] { lido.Numero, lido.Data, "ABC1D23", "ENTREGAS DO DIA" }, Tests.BLL.Rel.VendasPostadas.celulas(impresso));
            // The list is asked for today to today, every situation, no text and the arguments 0
            // and 1000, and the saved manifest must be among the rows.
            Assert.Contains(RomaneioBLL.list(DateTime.Today, DateTime.Today, Romaneio.SITUACAO.Todos.toInt(), "", 0, 1000), i => i.Ide == romaneio.Ide);
            // The manifest is concluded on a fresh read, then read once more so the assertion sees
            // the stored situation.
            RomaneioBLL.concluirMovimento(RomaneioBLL.get(romaneio.Ide));
            Assert.Equal(Romaneio.SITUACAO.Concluido.toInt(), RomaneioBLL.get(romaneio.Ide).Situacao);
        }

        /// <summary>
        /// A sale of CAMISA P x 2, M x 1 and a plain product x 1 on a manifest, dispatched by the
        /// manifest (ExpedicaoSaidaUI.iniciarExpedicao): a line per combination, and M's scan is taken.
        /// </summary>
        [Fact]
        public void a_manifest_dispatch_keeps_each_combination_of_a_grade_product()
        {
            var loja = new ComercialLoja();
            var camisa = loja.produto("CAMISA");
            // The shirt is marked as a grade product and written straight through the DAL before
            // any combination is added to it.
            camisa.Tipo = Produto.TIPO.GRADE.toStringDescription();
            new global::DAL.ProdutoDAL().save(camisa);
            // Each combination gets a new size with code codigo (named T1, T2) and a blue colour
            // of code 3, takes its code from genCodigo, and is saved with its stock set up against
            // a fresh read of the shirt.
            ProdutoGrade grade(int codigo)
            {
                var g = new ProdutoGrade { Ide = Guid.NewGuid(), Filial = loja.Filial.Codigo, Produto__Codigo = camisa.Codigo, Produto__Ide = camisa.Ide,
                    Tamanho = new Tamanho { Ide = Guid.NewGuid(), Codigo = codigo, Nome = "T" + codigo }, Cor = new Cor { Ide = Guid.NewGuid(), Codigo = 3, Nome = "AZUL" } };
                g.genCodigo();
                ProdutoGradeBLL.saveComInicializacaoEstoqueTransaction(ProdutoBLL.get(camisa.Ide), g);
                return g;
            }
            var (p, m, meia) = (grade(1), grade(2), loja.produto("MEIA"));
            // The sale lines use each combination's sale code: P twice and M once at 10.00, and
            // the plain MEIA once at 5.00.
            var venda = loja.venda((ProdutoBLL.getAllCodigoForMovimento(p.Codigo), 2, 10m), (ProdutoBLL.getAllCodigoForMovimento(m.Codigo), 1, 10m), (meia, 1, 5m));
            var romaneio = RomaneioBLL.getFull(Guid.Empty);
            (romaneio.Veiculo, romaneio.Filial__Codigo, romaneio.Situacao, romaneio.Data) = (new Veiculo { Codigo = Livre.codigo("Veiculo", 1, 9000), Tipo = 1, Placa = "GRD1A23" }, loja.Filial.Codigo, Romaneio.SITUACAO.ANDAMENTO.toInt(), DateTime.Today);
            VeiculoBLL.save(romaneio.Veiculo);
            RomaneioBLL.saveTransaction(romaneio);
            RomaneioBLL.associarMovimentoTransaction(romaneio, venda);

            var lido = RomaneioBLL.getRomaneioFullToExpedicao(romaneio.Ide);
            var config = global::BLL.Configs.ExpedicaoConfigBLL.get();
            var expedicao = ExpedicaoBLL.iniciarExpedicao(new Movimento(), lido, config, Login.get.User);
            // The plain product is expected with Guid.Empty for its combination. Both sides are
            // sorted by their text, so line order doesn't matter.
            Assert.Equal(new[] { (camisa.Ide, p.Ide, 2m), (camisa.Ide, m.Ide, 1m), (meia.Ide, Guid.Empty, 1m) }.OrderBy(i => i.ToString()),
                expedicao.ProdutosExpedidos.Select(i => (i.MovimentoProdutoRelacionado.Produto__Ide, i.MovimentoProdutoRelacionado.ProdutoGrade__Ide, i.Quantidade)).OrderBy(i => i.ToString()));
            // This scans one unit of M. There is no assertion, so the test fails here only if the
            // call throws.
            ExpedicaoBLL.incrementarItemExpedicaoAndRetornarMovimentoAtualizadoTransaction(expedicao, ProdutoBLL.getAllCodigoForMovimento(m.Codigo), 1, config, new Movimento(), out _);
        }
    }
}
