/*
 * Extends the product-composition record with reads that join the product and its sale unit or
 * prices, plus a narrow SPED path. Each buildIndex method must run on a reader before the fill
 * method that reads the same columns, since the fields hold column positions.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Sped.ViewModel;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class ProdutoComposicaoDR : DALCore.DataRecords.ProdutoComposicaoCoreDR
    {
        public ProdutoComposicao fillJoinUnidade(SqlDataReader dr)
        {
            // Builds the composition, its product and the product's sale unit from one joined row;
            // buildIndexJoinUnidade must have run on this reader.
            ProdutoComposicao entity = fill(dr);
            entity.Produto = ProdutoDR.fill(dr);
            entity.Produto.Unidade = ProdutoDR.Unidade_VendaDR.fill(dr);
            return entity;
        }

        public void buildIndexJoinUnidade(SqlDataReader dr, string alias = null)
        {
            // The alias reaches only this record's own index; the product and unit columns are
            // indexed without one.
            buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
            ProdutoDR.Unidade_VendaDR.buildIndex(dr);
        }

        public void buildIndexJoinPrecos(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
            ProdutoPrecoDR.buildIndexJoin(dr);
        }

        /// <summary>
        /// Comma-joined column lists of both tables, matching the join from joinForJoinProduto.
        /// </summary>
        public string allFieldsForJoinProduto() => allFields() + ", " + ProdutoDR.allFields();

        /// <summary>
        /// Joins the product table where Produto__Ide equals the product's Ide; a null from
        /// SqlJoin.join becomes an empty string.
        /// </summary>
        public string joinForJoinProduto() => SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, ProdutoDR.TABLE_ALIAS, () => Produto__Ide, () => ProdutoDR.Ide, TABLE_ALIAS) ?? "";

        /// <summary>
        /// Indexes only Ide, BaixarEstoque and TipoBaixaComposicao, matching selectForSped.
        /// </summary>
        public void buildIndexForSped(SqlDataReader dr)
        {
            Ide = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Ide, dr);
            BaixarEstoque = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => BaixarEstoque, dr);
            TipoBaixaComposicao = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => TipoBaixaComposicao, dr);
        }

        public ProdutoComposicaoSpedViewModel fillForSped(SqlDataReader dr)
        {
            ProdutoComposicaoSpedViewModel spedViewModel = new ProdutoComposicaoSpedViewModel();

            spedViewModel.Ide = dr.toGuid(Ide);
            spedViewModel.BaixarEstoque = dr.toBool(BaixarEstoque);
            spedViewModel.TipoBaixaComposicao = dr.toInt(TipoBaixaComposicao);

            return spedViewModel;
        }

        public string selectForSped()
        {
            return $@"{SqlField.get(() => Ide)},
                      {SqlField.get(() => BaixarEstoque)},
                      {SqlField.get(() => TipoBaixaComposicao)}";
        }
    }
}
