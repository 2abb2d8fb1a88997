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
            validades.ForEach(ProdutoValidadeBLL.del);
            if (etiqueta != Guid.Empty) EtiquetaReportBLL.del(etiqueta);
        }

        ProdutoValidade validade(int dias)
        {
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

            var lista = RelEstoqueProdutoVencerBLL.listByAgenda(10).Select(i => i.Ide).Where(validades.Contains).ToList();

            Assert.Equal(new[] { hoje.Ide, cinco.Ide }, lista);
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
