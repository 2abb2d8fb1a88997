using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// The sales by product per day of the week: a product (its codes and name) with the weekday,
    /// quantity and value the BLL selects under this record's names.
    /// </summary>
    public class RelVendasPorProdutoSemanalDR : DataRecord<RelVendasPorProdutoSemanal>
    {
        public int DiaSemana;
        public int Qtde;
        public int Valor;

        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendasPorProdutoSemanal obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            ProdutoDR.buildIndexIdeCodigoOrdenacaoAndNome(dr);
            DiaSemana = SqlFunction.getIndex(() => DiaSemana, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendasPorProdutoSemanal fill(SqlDataReader dr)
        {
            var obj = new RelVendasPorProdutoSemanal();
            obj.Produto = ProdutoDR.fillIdeCodigoOrdenacaoAndNome(dr);
            obj.DiaSemana = dr.toInt(DiaSemana);
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Valor = dr.toDecimal(Valor);
            return obj;
        }

        public override RelVendasPorProdutoSemanal fillJoin(SqlDataReader dr) => fill(dr);
    }
}
