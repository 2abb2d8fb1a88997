/*
 * Reads two query shapes for the income statement; the inherited build and fill overrides all
 * throw, so callers must use one of the two explicit pairs. buildIndexByPlanoConta and
 * fillByPlanoConta hand each level to its own record and assemble a payable with its three-level
 * chart of accounts. buildIndexResultadoBrutoDRE and fillResultadoBrutoDRE keep ordinals in the
 * movement records' fields and yield one DreRelatorioResultado per row. Each fill needs its own
 * build to have run on the same reader first.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The income statement (DRE) report reads two things: the payables with their chart of
    /// accounts (three levels), and the sold products' value and cost (the gross result).
    /// </summary>
    public class DreRelatorioDR : DataRecord<DreRelatorio>
    {
        public Financeiro_ContaDR FinanceiroContaDR = new Financeiro_ContaDR();
        public PlanoContaDR PlanoContaDR = new PlanoContaDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR MovimentoProdutoDR = new Movimento_ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(DreRelatorio obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();
        public override DreRelatorio fill(SqlDataReader dr) => throw new NotImplementedException();
        public override DreRelatorio fillJoin(SqlDataReader dr) => throw new NotImplementedException();
        public override void buildIndex(SqlDataReader dr, string alias = null) => throw new NotImplementedException();
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// Each level resolves its columns through its own buildIndex, called without an alias;
        /// PlanoConta2DR and PlanoConta3DR are reached through the level above them.
        /// </summary>
        public void buildIndexByPlanoConta(SqlDataReader dr)
        {
            FinanceiroContaDR.buildIndex(dr);
            PlanoContaDR.buildIndex(dr);
            PlanoContaDR.PlanoConta2DR.buildIndex(dr);
            PlanoContaDR.PlanoConta2DR.PlanoConta3DR.buildIndex(dr);
        }

        public Financeiro_Conta fillByPlanoConta(SqlDataReader dr)
        {
            // The order matters: Plano_Conta is set on the payable before PlanoConta2 is hung on
            // it, and PlanoConta2 before PlanoConta3, since each assignment goes through the level
            // set just before it.
            var conta = FinanceiroContaDR.fill(dr);
            conta.Plano_Conta = PlanoContaDR.fill(dr);
            conta.Plano_Conta.PlanoConta2 = PlanoContaDR.PlanoConta2DR.fill(dr);
            conta.Plano_Conta.PlanoConta2.PlanoConta3 = PlanoContaDR.PlanoConta2DR.PlanoConta3DR.fill(dr);
            return conta;
        }

        public void buildIndexResultadoBrutoDRE(SqlDataReader dr)
        {
            // The ordinals go into MovimentoDR's and MovimentoProdutoDR's own int fields, so those
            // record instances hold this reader's ordinals afterwards.
            MovimentoDR.Tipo_Operacao = SqlFunction.getIndex(() => MovimentoDR.Tipo_Operacao, dr);
            MovimentoProdutoDR.Produto__Ide = SqlFunction.getIndex(() => MovimentoProdutoDR.Produto__Ide, dr);
            MovimentoProdutoDR.Qtde = SqlFunction.getIndex(() => MovimentoProdutoDR.Qtde, dr);
            MovimentoProdutoDR.Valor_Final = SqlFunction.getIndex(() => MovimentoProdutoDR.Valor_Final, dr);
            MovimentoProdutoDR.Total_Custo = SqlFunction.getIndex(() => MovimentoProdutoDR.Total_Custo, dr);
        }

        /// <summary>
        /// TotalVenda comes from the Valor_Final column and TotalCusto from Total_Custo; the
        /// operation type stays a string, so sales and returns are told apart by the caller.
        /// </summary>
        public DreRelatorioResultado fillResultadoBrutoDRE(SqlDataReader dr) => new DreRelatorioResultado
        {
            TipoOperacao = dr.toString(MovimentoDR.Tipo_Operacao),
            ProdutoIde = dr.toGuid(MovimentoProdutoDR.Produto__Ide),
            Qtde = dr.toDecimal(MovimentoProdutoDR.Qtde),
            TotalVenda = dr.toDecimal(MovimentoProdutoDR.Valor_Final),
            TotalCusto = dr.toDecimal(MovimentoProdutoDR.Total_Custo)
        };
    }
}
