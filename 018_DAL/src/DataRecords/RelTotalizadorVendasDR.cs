/*
 * Maps one row of the sales totaliser query onto a RelTotalizadorVendas. buildIndex looks up, once
 * per reader, the column ordinal of each figure and keeps it in the matching int field, and has
 * the product record look up its own columns. fill then reads every row through those stored
 * ordinals, so buildIndex must run on the same reader before the first fill. buildIndexJoin and
 * fillJoin only forward to these two.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// The sales totaliser: a product (its codes and name) with the quantities and values the BLL
    /// sums for sales and for returns under this record's names, and its stock.
    /// </summary>
    public class RelTotalizadorVendasDR : DataRecord<RelTotalizadorVendas>
    {
        /// <summary>
        /// Each of these holds a column ordinal, not an amount; it stays 0 until buildIndex sets
        /// it, so a fill before buildIndex would read column 0 for every figure.
        /// </summary>
        public int QtdeVenda;
        public int TotalVenda;
        public int QtdeDevolucao;
        public int TotalDevolucao;
        public int Estoque;

        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public Estoque_AtualDR Estoque_AtualDR = new Estoque_AtualDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelTotalizadorVendas obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The product lookup is called without the alias, so the product columns are found by
            // their plain names even when an alias is passed for the figures below.
            ProdutoDR.buildIndexIdeCodigoOrdenacaoAndNome(dr);
            QtdeVenda = SqlFunction.getIndex(() => QtdeVenda, dr, alias);
            TotalVenda = SqlFunction.getIndex(() => TotalVenda, dr, alias);
            QtdeDevolucao = SqlFunction.getIndex(() => QtdeDevolucao, dr, alias);
            TotalDevolucao = SqlFunction.getIndex(() => TotalDevolucao, dr, alias);
            Estoque = SqlFunction.getIndex(() => Estoque, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelTotalizadorVendas fill(SqlDataReader dr)
        {
            var obj = new RelTotalizadorVendas();
            obj.Produto = ProdutoDR.fillIdeCodigoOrdenacaoAndNome(dr);
            // The int field only says where the column sits; the value found there is read as
            // decimal, as are all five figures.
            obj.QtdeVenda = dr.toDecimal(QtdeVenda);
            obj.TotalVenda = dr.toDecimal(TotalVenda);
            obj.QtdeDevolucao = dr.toDecimal(QtdeDevolucao);
            obj.TotalDevolucao = dr.toDecimal(TotalDevolucao);
            obj.Estoque = dr.toDecimal(Estoque);
            return obj;
        }

        public override RelTotalizadorVendas fillJoin(SqlDataReader dr) => fill(dr);
    }
}
