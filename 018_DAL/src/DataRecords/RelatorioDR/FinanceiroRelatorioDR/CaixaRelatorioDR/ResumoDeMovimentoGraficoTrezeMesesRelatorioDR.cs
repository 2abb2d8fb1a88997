/*
 * Maps the rows of two vendas chart queries into ResumoDeMovimentosTrezeMesesGraficoRelatorio
 * points, each a total with a date. The two build/fill pairs differ only in the date column: one
 * uses MovimentoDR.Efetivado_Data and the other MovimentoDR.Data. Both take the total from
 * MovimentoDR.Total_Final. Ordinals are written into members of the shared MovimentoDR field, so
 * each fill must follow the build of its own pair on the same reader.
 */
using DALCore.Databases.SqlRecords;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR
{
    public class ResumoDeMovimentoGraficoTrezeMesesRelatorioDR : DALCore.Databases.DataRecord<ResumoDeMovimentosTrezeMesesGraficoRelatorio>
    {
        public MovimentoDR MovimentoDR = new MovimentoDR();

        /// <summary>
        /// Reading TABLE_NAME, TABLE_ALIAS or PK throws NotImplementedException. Any base-class
        /// code that builds SQL from these properties fails for this record.
        /// </summary>
        public override string TABLE_NAME => throw new NotImplementedException();

        public override string TABLE_ALIAS => throw new NotImplementedException();

        public override string PK => throw new NotImplementedException();
        public int DataMovimento;
        public int ValorTotal;

        //GraficoResumoDeMovimentosGraficoRelatorio

        public void buildIndexForResumoMovimentoGraficoVendas(SqlDataReader dr)
        {
            // Total_Final and Efetivado_Data become ordinals for this reader, while Data keeps its
            // previous value. The ByDataMovimento fill after this build would therefore use an
            // ordinal from an earlier build.
            this.MovimentoDR.Total_Final = SqlFunction.getIndex(() => this.MovimentoDR.Total_Final, dr);
            this.MovimentoDR.Efetivado_Data = SqlFunction.getIndex(() => this.MovimentoDR.Efetivado_Data, dr);
        }

        public void buildIndexForResumoMovimentoGraficoVendasByDataMovimento(SqlDataReader dr)
        {
            // Same as the build above, except the date ordinal goes into Data to match
            // fillMovimentoGraficoVendasForResumoMovimentoByDataMovimento.
            this.MovimentoDR.Total_Final = SqlFunction.getIndex(() => this.MovimentoDR.Total_Final, dr);
            this.MovimentoDR.Data = SqlFunction.getIndex(() => this.MovimentoDR.Data, dr);
        }

        public ResumoDeMovimentosTrezeMesesGraficoRelatorio fillMovimentoGraficoVendasForResumoMovimento(SqlDataReader dr)
        {
            ResumoDeMovimentosTrezeMesesGraficoRelatorio resumoDeMovimentosTrezeMesesGraficoRelatorio = new ResumoDeMovimentosTrezeMesesGraficoRelatorio();
            // ValorTotal is read from the Total_Final ordinal as a decimal, and DataMovimento from
            // the Efetivado_Data ordinal as a DateTime.
            resumoDeMovimentosTrezeMesesGraficoRelatorio.ValorTotal = dr.toDecimal(this.MovimentoDR.Total_Final);
            resumoDeMovimentosTrezeMesesGraficoRelatorio.DataMovimento = dr.toDateTime(this.MovimentoDR.Efetivado_Data);
            return resumoDeMovimentosTrezeMesesGraficoRelatorio;
        }

        public ResumoDeMovimentosTrezeMesesGraficoRelatorio fillMovimentoGraficoVendasForResumoMovimentoByDataMovimento(SqlDataReader dr)
        {
            ResumoDeMovimentosTrezeMesesGraficoRelatorio resumoDeMovimentosTrezeMesesGraficoRelatorio = new ResumoDeMovimentosTrezeMesesGraficoRelatorio();
            // Only the date source differs from the fill above: DataMovimento is read through the
            // Data ordinal.
            resumoDeMovimentosTrezeMesesGraficoRelatorio.ValorTotal = dr.toDecimal(this.MovimentoDR.Total_Final);
            resumoDeMovimentosTrezeMesesGraficoRelatorio.DataMovimento = dr.toDateTime(this.MovimentoDR.Data);
            return resumoDeMovimentosTrezeMesesGraficoRelatorio;
        }




        //#Sem uso
        public override string allFields(string alias = null)
        {
            // Every override in this block throws NotImplementedException.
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

        public override ResumoDeMovimentosTrezeMesesGraficoRelatorio fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override ResumoDeMovimentosTrezeMesesGraficoRelatorio fillJoin(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override SqlParameter[] getParameters(ResumoDeMovimentosTrezeMesesGraficoRelatorio obj)
        {
            throw new NotImplementedException();
        }
    }
}
