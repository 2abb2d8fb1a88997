/*
 * Maps each row of the summarized movements by product query onto a
 * RelMovimentoPorProdutoResumido, which holds only the product's code and name and the two sums.
 * buildIndex finds and keeps each column's ordinal for the reader, and fill reads the current row
 * through them, so buildIndex must run first. The join variants reuse the same pair, so both paths
 * expect an identical column layout.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using static Util.Extensions.SqlDataReaderExtension;
using Entity.Reports;

namespace DAL.DataRecords
{
    /// <summary>
    /// The summarized movements by product report: a product with the sums that the BLL selects under
    /// this record's Qtde and Valor.
    /// </summary>
    public class RelMovimentoPorProdutoResumidoDR : DataRecord<RelMovimentoPorProdutoResumido>
    {
        /// <summary>
        /// These are column ordinals set by buildIndex. Qtde and Valor here are positions of the
        /// sum columns, not the sums themselves, and all four start at 0 until indexed.
        /// </summary>
        public int Qtde;
        public int Valor;
        public int iProduto__Codigo;
        public int iProduto__Nome;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelMovimentoPorProdutoResumido obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// The same alias goes to each lookup, including the two sum columns, which are named
        /// through this record's own fields.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            iProduto__Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            iProduto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelMovimentoPorProdutoResumido fill(SqlDataReader dr)
        {
            var obj = new RelMovimentoPorProdutoResumido();
            obj.Produto__Codigo = dr.toString(iProduto__Codigo);
            obj.Produto__Nome = dr.toString(iProduto__Nome);
            // Quantity and value are read as decimals, at the ordinals found for the sum columns.
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Valor = dr.toDecimal(Valor);
            return obj;
        }

        public override RelMovimentoPorProdutoResumido fillJoin(SqlDataReader dr) => fill(dr);
    }
}
