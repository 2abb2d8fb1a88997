using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The sales by classification report: the code and name of the class the BLL groups by, with
    /// the quantity and value it sums, all under this record's names.
    /// </summary>
    public class RelVendaPorClassificacaoDR : DataRecord<RelVendaPorClassificacao>
    {
        public int Codigo;
        public int Nome;
        public int Qtde;
        public int Valor;

        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendaPorClassificacao obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendaPorClassificacao fill(SqlDataReader dr)
        {
            var obj = new RelVendaPorClassificacao();
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Valor = dr.toDecimal(Valor);
            return obj;
        }

        public override RelVendaPorClassificacao fillJoin(SqlDataReader dr) => fill(dr);
    }
}
