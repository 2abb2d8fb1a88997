using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using BLL.Configs;
using DAL;
using Entity;
using Entity.Configs;
using Entity.Parameter;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// A plain product as the product window saves it (no ProdutoGrade nor ProdutoImendes row) in
    /// "Verificar/Ajustar EAN", "Exportar Produtos" and the Bridge's iMendes batch.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ProdutoSemGradeTests
    {
        static Produto salvar(bool comEan = false)
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var obj = ProdutoBLL.createProdutoBaseParaCadastro();
            obj.Codigo = Tests.BLL.Mv.MovimentoDados.codigo().ToString();
            obj.Nome = "PRODUTO SIMPLES " + obj.Codigo;
            var ean = "789" + obj.Codigo.PadLeft(9, '0');
            obj.Codigo_EAN = comEan ? ean + (10 - ean.Select((c, i) => (c - '0') * (i % 2 == 0 ? 1 : 3)).Sum() % 10) % 10 : string.Empty;
            new UnidadeMedidaDAL().save(obj.Unidade = new UnidadeMedida { Ide = Guid.NewGuid(), Codigo = "UN", Nome = "UNIDADE" });
            new ClasseImpostoDAL().save(obj.ClasseImposto = new ClasseImposto { Ide = Guid.NewGuid(), Nome = "TRIBUTADO" });
            ProdutoBLL.saveForProdutoUITransaction(obj, ProdutoConfigBLL.get());
            return obj;
        }

        [Fact]
        public void the_ean_check_lists_a_plain_product_with_an_ean()
        {
            var p = salvar(comEan: true);
            // ProdutoUIAjustarEan: both dates default to now.
            Assert.Contains(ProdutoBLL.listProdutoWithGradeByDataAlteracao(new DateRangeVr(DateTime.Now, DateTime.Now)), i => i.Ide == p.Ide);
        }

        [Fact]
        public void exporting_the_searched_products_writes_a_plain_product()
        {
            var p = salvar();
            var arquivo = Path.GetTempFileName();
            // Produto_View with no row selected: its search text, every field checked, a fresh advanced search.
            ProdutoBLL.exportListProdutoToTxt(p.Nome, string.Empty, Produto_Search_ConfigBLL.get(Produto_Search_Config.WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO).Fields,
                Enum.GetValues(typeof(FieldsForSearch)).Cast<FieldsForSearch>().Distinct().ToList(), new SuperBuscaProdutoParameter(null, false, false, null), new List<Produto>(), arquivo);
            Assert.Contains(p.Codigo + "|" + p.Nome, File.ReadAllLines(arquivo));
        }

        /// <summary>
        /// Produto_View's batch edit with no row selected (ProdutoUI_EditarSequencia): tax class
        /// TRIBUTADO to ISENTO for every product holding it; a deleted product keeps TRIBUTADO.
        /// </summary>
        [Fact]
        public void the_batch_tax_class_change_leaves_a_deleted_product_alone()
        {
            var (ativo, apagado) = (salvar(), salvar());
            apagado.ClasseImposto = ativo.ClasseImposto;
            apagado.Status = (int)global::Util.Enumerators.Registro.Status.Excluido;
            new ProdutoDAL().save(apagado);
            var isento = new ClasseImposto { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "ISENTO" };
            new ClasseImpostoDAL().save(isento);

            ProdutoBLL.updateCamposEmLote(global::Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.ClasseImposto, ativo.ClasseImposto, isento, new List<Produto>());

            var db = new ProdutoDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<System.Data.SqlClient.SqlParameter> { DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, apagado.Ide) };
            Assert.Equal((isento.Ide, ativo.ClasseImposto.Ide), (ProdutoBLL.getOnlyProduto(ativo.Ide).ClasseImposto__Ide, db.get().ClasseImposto__Ide));
        }

        [Fact]
        public void the_imendes_batch_picks_a_product_never_sent()
        {
            var p = salvar();
            // The bridge's LimiteItensImendes, here above the products of the shared database.
            Assert.Contains(ProdutoBLL.listForImendes(int.MaxValue), i => i.Ide == p.Ide);
        }
    }
}
