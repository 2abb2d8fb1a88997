/*
 * Maps the rows of a TEF totals query, one per caixa, into RelatorioTotalizadorTefViewModel items.
 * buildIndexTotalizadores resolves each needed column position once and keeps it in private int
 * fields. fillTotalizadores then reads one row through those fields, so the build must run on a
 * reader before any fill on it. The nested DR objects only supply member expressions to
 * SqlFunction.getIndex, and their members are never reassigned.
 */
using DALCore.Databases.SqlRecords;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;

using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR
{
    public class RelatorioTotalizadorTefDR : DALCore.Databases.DataRecord<RelatorioTotalizadorTefViewModel>
    {
        /// <summary>
        /// These fields hold column ordinals for the current reader and are set by
        /// buildIndexTotalizadores. Until then each holds 0, the int default, so a fill would read
        /// the first column for every field.
        /// </summary>
        private            int Caixa__Codigo;
        private            int Caixa__Nome;
        private            int MovCaixa;
        private            int ModeloTef;
        private            int ValorDebito;
        private            int ValorCredito;
        private            int ValorPix;

        public CaixaDR               CaixaDR = new CaixaDR();
        public Financeiro_Caixa_MovDR FinanceiroCaixaMovDR = new Financeiro_Caixa_MovDR();
        public MovimentoDR           MovimentoDR = new MovimentoDR();
        public Movimento_FinanceiroDR MovimentoFinanceiroDR = new Movimento_FinanceiroDR();
        public Movimento_TEFDR       MovimentoTefDR = new Movimento_TEFDR();

        public override string TABLE_NAME => "Financeiro_Caixa_Mov";
        public override string TABLE_ALIAS => $"{TABLE_NAME} as {TABLE_NAME}DR";
        public override string PK => "Ide";

        public void buildIndexTotalizadores(SqlDataReader dr)
        {
            Caixa__Codigo = SqlFunction.getIndex(() => CaixaDR.Codigo, dr);
            Caixa__Nome = SqlFunction.getIndex(() => CaixaDR.Nome, dr);
            MovCaixa = SqlFunction.getIndex(() => FinanceiroCaixaMovDR.Mov_Caixa, dr);
            ModeloTef = SqlFunction.getIndex(() => MovimentoTefDR.ModeloTEF, dr);
            // The three totals are located by literal name, so the query must return columns named
            // exactly ValorDebito, ValorCredito and ValorPix. GetOrdinal throws
            // IndexOutOfRangeException when a name is missing.
            ValorDebito = dr.GetOrdinal("ValorDebito");
            ValorCredito = dr.GetOrdinal("ValorCredito");
            ValorPix = dr.GetOrdinal("ValorPix");
        }

        public RelatorioTotalizadorTefViewModel fillTotalizadores(SqlDataReader dr)
        {
            // Builds one view model per row, reading ModeloTef as an int and the three totals as
            // decimals.
            return new RelatorioTotalizadorTefViewModel()
            {
                CaixaCodigo = dr.toInt(Caixa__Codigo),
                CaixaNome = dr.toString(Caixa__Nome),
                MovCaixa = dr.toInt(MovCaixa),
                ModeloTef = dr.toInt(ModeloTef),
                ValorDebito = dr.toDecimal(ValorDebito),
                ValorCredito = dr.toDecimal(ValorCredito),
                ValorPix = dr.toDecimal(ValorPix)
            };
        }



        //#Sem uso
        public override string allFields(string alias = null)
        {
            // This override and the eight below all throw NotImplementedException. The class is
            // used only through the Totalizadores pair.
            throw new NotImplementedException();
        }

        public override string allInsert()
        {
            throw new NotImplementedException();
        }

        public override string allInsertValues()
        {
            throw new NotImplementedException();
        }

        public override string allUpdateValues()
        {
            throw new NotImplementedException();
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }

        public override RelatorioTotalizadorTefViewModel fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override RelatorioTotalizadorTefViewModel fillJoin(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override SqlParameter[] getParameters(RelatorioTotalizadorTefViewModel obj)
        {
            throw new NotImplementedException();
        }
    }
}
