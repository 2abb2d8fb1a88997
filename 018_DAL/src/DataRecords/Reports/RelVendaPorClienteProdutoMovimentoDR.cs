/*
 * Reads rows of two sales-by-customer reports, one per product and one per movement, into
 * RelVendaPorClienteProdutoMovimento entities. Each int field holds a reader column ordinal.
 * buildIndex finds the customer and sum columns that both reports share, and buildIndexPorProduto
 * or buildIndexPorMovimento adds the product or movement columns on top. The matching fill method
 * then reads one row through those ordinals, with fillPorProduto and fillPorMovimento starting
 * from the entity that fill returns. Indexing must run on the same reader before any fill, and the
 * Por variant that is filled must be the one that was indexed.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// Read-only report record of the sales by customer reports per product and per movement: the
    /// customer's columns with the product's (buildIndexPorProduto/fillPorProduto) or the
    /// movement's (buildIndexPorMovimento/fillPorMovimento), and the sums the BLL selects under
    /// this record's Qtde and Valor. Insert, update and table members are not implemented.
    /// </summary>
    public class RelVendaPorClienteProdutoMovimentoDR : DataRecord<RelVendaPorClienteProdutoMovimento>
    {
        /// <summary>
        /// These are column ordinals, not values. Data and Sequencia are set only by
        /// buildIndexPorMovimento, and the two Produto fields only by buildIndexPorProduto.
        /// </summary>
        public int Cliente__Codigo;
        public int Cliente__Nome;
        public int Data;
        public int Sequencia;
        public int Produto__Codigo;
        public int Produto__Nome;
        public int Qtde;
        public int Valor;

        public Cli_ForDR Cli_ForDR = new Cli_ForDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendaPorClienteProdutoMovimento obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>The customer and the sums, the columns both reports select.</summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The customer columns are looked up by Cli_ForDR's Codigo and Nome, while Qtde and
            // Valor are looked up by this record's own names, so the query has to name its sums
            // Qtde and Valor.
            Cliente__Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr, alias);
            Cliente__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendaPorClienteProdutoMovimento fill(SqlDataReader dr)
        {
            // The customer code is read as a long. The product and movement members are not set
            // here.
            return new RelVendaPorClienteProdutoMovimento
            {
                Cliente__Codigo = dr.toLong(Cliente__Codigo),
                Cliente__Nome = dr.toString(Cliente__Nome),
                Qtde = dr.toDecimal(Qtde),
                Valor = dr.toDecimal(Valor)
            };
        }
        public override RelVendaPorClienteProdutoMovimento fillJoin(SqlDataReader dr) => fill(dr);

        public void buildIndexPorProduto(SqlDataReader dr)
        {
            buildIndex(dr);
            // Unlike buildIndex, these lookups get no alias, so the product columns are searched
            // by ProdutoDR's names alone.
            Produto__Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr);
            Produto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr);
        }

        public RelVendaPorClienteProdutoMovimento fillPorProduto(SqlDataReader dr)
        {
            var obj = fill(dr);
            // The product code is read as a string, unlike the customer's numeric code.
            obj.Produto__Codigo = dr.toString(Produto__Codigo);
            obj.Produto__Nome = dr.toString(Produto__Nome);
            return obj;
        }

        public void buildIndexPorMovimento(SqlDataReader dr)
        {
            buildIndex(dr);
            Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr);
            Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr);
        }

        public RelVendaPorClienteProdutoMovimento fillPorMovimento(SqlDataReader dr)
        {
            var obj = fill(dr);
            // If buildIndexPorMovimento never ran on this instance, Data and Sequencia still hold
            // 0, or the ordinals from an earlier reader.
            obj.Data = dr.toDateTime(Data);
            obj.Sequencia = dr.toInt(Sequencia);
            return obj;
        }
    }
}
