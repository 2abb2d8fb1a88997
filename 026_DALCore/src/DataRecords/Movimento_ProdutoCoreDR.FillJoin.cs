/*
 * Builds one Movimento_Produto from the current row of a joined query, filling the movement
 * itself, then its product with the product's related records, its selected grade, its seller and
 * its composition. Each nested record reader reads from the same row.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;
using Util;

namespace DALCore.DataRecords
{
    public partial class Movimento_ProdutoCoreDR : DataRecord<Movimento_Produto>
    {
        /// <summary>
        /// Overrides the base fillJoin, so the query that produced dr must return the columns that
        /// every record reader below expects.
        /// </summary>
        public override Movimento_Produto fillJoin(SqlDataReader dr)
        {
            var movProduto = fill(dr);
            // Produto is assigned before any of its properties are set, since the following lines
            // write into this object.
            movProduto.Produto = ProdutoDR.fill(dr);
            movProduto.Produto.Unidade = ProdutoDR.Unidade_VendaDR.fill(dr);
            movProduto.Produto.Fator_Unidade = ProdutoDR.Unidade_FatorDR.fill(dr);
            movProduto.Produto.UnidadeTributavel = ProdutoDR.UnidadeTributavelDR.fill(dr);
            movProduto.Produto.objClasse = ProdutoDR.ClasseDR.fill(dr);
            movProduto.Produto.objSubclasse = ProdutoDR.SubclasseDR.fill(dr);
            movProduto.Produto.objFamilia = ProdutoDR.FamiliaDR.fill(dr);
            movProduto.Produto.objGrupo = ProdutoDR.GrupoDR.fill(dr);
            movProduto.Produto.Classificacao_Mercadologica = ProdutoDR.Classificacao_MercadologicaDR.fill(dr);
            movProduto.Produto.Combinado_Classificacao = ProdutoDR.Combinado_ClassificacaoDR.fill(dr);
            movProduto.Produto.CESTobj = ProdutoDR.CestDR.fill(dr);
            movProduto.Produto.objMarca = ProdutoDR.MarcaDR.fill(dr);
            movProduto.Produto.Area_Impressao = ProdutoDR.Area_ImpressaoDR.fill(dr);
            movProduto.Produto.ClasseImposto = ProdutoDR.ClasseImpostoDR.fill(dr);
            // SelectedGrade must be filled before its Tamanho and Cor are set on the next two
            // lines.
            movProduto.Produto.SelectedGrade = ProdutoGradeDR.fill(dr);
            movProduto.Produto.SelectedGrade.Tamanho = ProdutoGradeDR.TamanhoDR.fill(dr);
            movProduto.Produto.SelectedGrade.Cor = ProdutoGradeDR.CorDR.fill(dr);
            // Vendedor is filled before CaixaPadrao, which is stored on the returned seller
            // object.
            movProduto.Vendedor = VendedorDR.fill(dr);
            movProduto.Vendedor.CaixaPadrao = VendedorDR.CaixaDR.fill(dr);
            movProduto.Composicao = ProdutoComposicaoDR.fill(dr);
            movProduto.Produto.InformacaoNutricional = ProdutoDR.InformacaoNutricionalDR.fill(dr);
            return movProduto;
        }
    }
}
