/*
 * Extends the ProdutoInsumo reader to a deeper join. One reader row supplies the insumo, its
 * Produto, and that Produto's tax class, CEST, print area and sale unit. Call
 * buildIndexJoinProdutos before fillJoinProdutos, because each fill reads from the column
 * positions that indexing stored.
 */
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using Util;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public partial class ProdutoInsumoCoreDR : DataRecord<ProdutoInsumo>
    {
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();


        public ProdutoInsumo fillJoinProdutos(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Produto = ProdutoDR.fill(dr);
            obj.Produto.ClasseImposto = ProdutoDR.ClasseImpostoDR.fill(dr);
            obj.Produto.CESTobj = ProdutoDR.CestDR.fill(dr);
            obj.Produto.Area_Impressao = ProdutoDR.Area_ImpressaoDR.fill(dr);
            obj.Produto.Unidade = ProdutoDR.Unidade_VendaDR.fill(dr);
            
            return obj;
        }

        /// <summary>
        /// The nested readers are indexed without the alias, so only this record's own columns are
        /// looked up under it.
        /// </summary>
        public void buildIndexJoinProdutos(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
            ProdutoDR.ClasseImpostoDR.buildIndex(dr);
            ProdutoDR.CestDR.buildIndex(dr);
            ProdutoDR.Area_ImpressaoDR.buildIndex(dr);
            ProdutoDR.Unidade_VendaDR.buildIndex(dr);
        }
    }
}
