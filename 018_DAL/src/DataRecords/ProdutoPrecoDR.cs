/*
 * Maps product-price rows from a SqlDataReader into entities or view models in paired steps. First
 * a buildIndex method stores column ordinals on this record and its nested records. Then the
 * matching fill method reads each row by those ordinals. Each index step must run on the same
 * reader before its fill partner, because fill reads only the ordinal fields the index step
 * stored. The nested TabelaPrecoDR, ProdutoDR and ProdutoPromocaoDR keep their own ordinals and
 * build the related entities.
 */
using DALCore.Databases.SqlRecords;
using Entity.Models.View.ProdutoPrecoViewModels;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class ProdutoPrecoDR : DALCore.DataRecords.ProdutoPrecoCoreDR
    {
        public ProdutoPrecoDR() : base() { }

        public TabelaPrecoDR TabelaPrecoDR = new TabelaPrecoDR();
        public ProdutoDR ProdutoDR;
        public ProdutoPromocaoDR ProdutoPromocaoDR = new ProdutoPromocaoDR();

        /// <summary>
        /// Indexes this record's own columns, with the optional alias, and then the Mercos-specific
        /// columns of the price table and the product.
        /// </summary>
        public void buildIndexProdutoPrecoForMercos(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.TabelaPrecoDR.buildIndexProdutoPrecoForMercos(dr);
            this.ProdutoDR.buildIndexProdutoPrecoForMercos(dr);
        }

        /// <summary>
        /// Builds the base price entity and attaches the TabelaPreco and Produto read by the nested
        /// records' Mercos fill methods.
        /// </summary>
        public Entity.ProdutoPreco fillProdutoPrecoForMercos(SqlDataReader dr)
        {
            var obj = this.fill(dr);
            obj.TabelaPreco = TabelaPrecoDR.fillProdutoPrecoForMercos(dr);
            obj.Produto = ProdutoDR.fillProdutoPrecoForMercos(dr);
            return obj;
        }

        /// <summary>
        /// Uses the plain buildIndex of the nested records, so it pairs only with
        /// fillProdutoPrecoJoinProdutoPromocao.
        /// </summary>
        public void buildIndexProdutoPrecoJoinProdutoPromocao(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            TabelaPrecoDR.buildIndex(dr);
            ProdutoPromocaoDR.buildIndex(dr);
        }

        public Entity.ProdutoPreco fillProdutoPrecoJoinProdutoPromocao(SqlDataReader dr)
        {
            var obj = this.fill(dr);
            obj.TabelaPreco = TabelaPrecoDR.fill(dr);
            obj.ProdutoPromocao = ProdutoPromocaoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// The SPED path selects only the Preco column, so buildIndexForSped and fillForSped deal
        /// with that single ordinal.
        /// </summary>
        public string selectForSped() => SqlField.get(() => Preco) + "";
        /// <summary>
        /// Reuses the Preco field to hold the column ordinal, which fillForSped then reads as a
        /// decimal.
        /// </summary>
        public void buildIndexForSped(SqlDataReader dr) => Preco = SqlFunction.getIndex(() => Preco, dr);
        public decimal fillForSped(SqlDataReader dr) => dr.toDecimal(Preco);

        /// <summary>
        /// Overwrites the ordinal fields on this record and on ProdutoDR. Any later fill on this
        /// instance therefore uses positions from this reader.
        /// </summary>
        public void buildIndexForRecalculoTabelaCalculada(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            TabelaPreco__Ide = SqlFunction.getIndex(() => TabelaPreco__Ide, dr);
            Preco = SqlFunction.getIndex(() => Preco, dr);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr);
            Produto__Codigo = SqlFunction.getIndex(() => Produto__Codigo, dr);
            ProdutoDR.Preco_Decimal = SqlFunction.getIndex(() => ProdutoDR.Preco_Decimal, dr);
        }

        public RecalcularTabelaCalculadaViewModel fillForRecalculoTabelaCalculada(SqlDataReader dr)
        {
            RecalcularTabelaCalculadaViewModel obj = new RecalcularTabelaCalculadaViewModel();
            obj.ProdutoPreco__Ide = dr.toGuid(Ide);
            obj.TabelaPreco__Ide = dr.toGuid(TabelaPreco__Ide);
            obj.Preco = dr.toDecimal(Preco);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.Produto__Codigo = dr.toString(Produto__Codigo);
            // Preco_Decimal is read as an int, not as a decimal price.
            obj.Produto__PrecoDecimal = dr.toInt(ProdutoDR.Preco_Decimal);
            return obj;
        }
    }
}
