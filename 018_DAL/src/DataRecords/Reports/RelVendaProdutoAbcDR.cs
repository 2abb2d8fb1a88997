using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The ABC sales by product report: a product (its codes and name) with the quantity and value
    /// the BLL sums under this record's Qtde and ValorTotal.
    /// </summary>
    public class RelVendaProdutoAbcDR : DataRecord<RelVendaProdutoAbc>
    {
        public int Qtde;
        public int ValorTotal;

        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendaProdutoAbc obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            ProdutoDR.buildIndexIdeCodigoOrdenacaoAndNome(dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            ValorTotal = SqlFunction.getIndex(() => ValorTotal, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendaProdutoAbc fill(SqlDataReader dr)
        {
            var obj = new RelVendaProdutoAbc();
            obj.Produto = ProdutoDR.fillIdeCodigoOrdenacaoAndNome(dr);
            obj.Qtde = dr.toDecimal(Qtde);
            obj.ValorTotal = dr.toDecimal(ValorTotal);
            return obj;
        }

        public override RelVendaProdutoAbc fillJoin(SqlDataReader dr) => fill(dr);
    }
}
