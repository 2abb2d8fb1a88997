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
            var veiculo = new Veiculo { Codigo = Livre.codigo("Veiculo", 1, 9000), Tipo = 1, Placa = "ABC1D23" };
            VeiculoBLL.save(veiculo);
            var romaneio = RomaneioBLL.getFull(Guid.Empty);
            romaneio.Veiculo = veiculo;
            romaneio.Filial__Codigo = loja.Filial.Codigo;
            romaneio.Descricao = "ENTREGAS DO DIA";
            romaneio.Situacao = Romaneio.SITUACAO.ANDAMENTO.toInt();
            romaneio.Data = DateTime.Today;

            RomaneioBLL.saveTransaction(romaneio);

            var lido = RomaneioBLL.getFull(romaneio.Ide);
            Assert.Equal((romaneio.Ide, Login.get.User.Ide), (lido.Ide, lido.SituacaoAlteradoPor.Ide));
            // Its printout as RomaneioUIPrintResult builds it.
            var impresso = new MibeVio.Comercial.TransporteUIs.RomaneioUIs.RomaneioUIPrintSource { DataSource = new System.Collections.Generic.List<Romaneio> { lido } };
            Assert.Equal(new object[] { lido.Numero, lido.Data, "ABC1D23", "ENTREGAS DO DIA" }, Tests.BLL.Rel.VendasPostadas.celulas(impresso));
            Assert.Contains(RomaneioBLL.list(DateTime.Today, DateTime.Today, Romaneio.SITUACAO.Todos.toInt(), "", 0, 1000), i => i.Ide == romaneio.Ide);
            RomaneioBLL.concluirMovimento(RomaneioBLL.get(romaneio.Ide));
            Assert.Equal(Romaneio.SITUACAO.Concluido.toInt(), RomaneioBLL.get(romaneio.Ide).Situacao);
        }
    }
}
