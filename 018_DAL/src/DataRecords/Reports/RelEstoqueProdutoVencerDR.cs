using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The products to expire report: a validity of the branch with its product and, under
    /// Estoque, the product's stock in the branch as the BLL selects it.
    /// </summary>
    public class RelEstoqueProdutoVencerDR : DataRecord<RelEstoqueProdutoVencer>
    {
        public ProdutoValidadeDR ProdutoValidadeDR = new ProdutoValidadeDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public Estoque_AtualDR Estoque_AtualDR = new Estoque_AtualDR();
        public int Estoque;

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelEstoqueProdutoVencer obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            ProdutoValidadeDR.buildIndex(dr);
            ProdutoDR.buildIndex(dr);
            Estoque = SqlFunction.getIndex(() => Estoque, dr);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelEstoqueProdutoVencer fill(SqlDataReader dr) =>
            new RelEstoqueProdutoVencer { ProdutoValidade = ProdutoValidadeDR.fill(dr), Produto = ProdutoDR.fill(dr), Estoque = dr.toDecimal(Estoque) };

        public override RelEstoqueProdutoVencer fillJoin(SqlDataReader dr) => fill(dr);
    }
}
