/*
 * Reads rows of an hourly-sales report into VendaPorHoraRelatorio objects. buildIndex stores the
 * positions of the hour, sale-count and final-value columns, and fill reads one row through them.
 * The join variants delegate to the plain ones, so joined and plain reads use the same three
 * columns and the same alias handling.
 */
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;
using DALCore.Databases;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;
using DALCore.Databases.SqlRecords;

namespace DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.GraficoRelatorioDR
{
    public class VendaPorHoraRelatorioDR : DataRecord<VendaPorHoraRelatorio>
    {
        /// <summary>
        /// A get-only auto-property is set once per instance. The expression-bodied PK below is
        /// instead evaluated again on every access.
        /// </summary>
        public override string TABLE_NAME {  get;  } = "VendaPorHoraRelatorio";

        public override string TABLE_ALIAS {  get;  } = "VendaPorHoraRelatorio AS VendaPorHoraRelatorioCoreDR";

        public MovimentoDR MovimentoDR { get; set; } = new MovimentoDR();

        public int Hora;
        public int QtdeVenda;
        public int ValorFinalVenda;

        /// <summary>
        /// The key text is produced from the Hora field by SqlFilter.equalOnlyField each time PK is
        /// read.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Hora);

        public override SqlParameter[] getParameters(VendaPorHoraRelatorio obj)
        {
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

        public override string allFields(string alias = null)
        {
            throw new NotImplementedException();
        }

        public override VendaPorHoraRelatorio fill(SqlDataReader dr)
        {
            VendaPorHoraRelatorio vendaPorHoraRelatorio = new VendaPorHoraRelatorio();

            // The hour is read as text, even though the Hora index field holding its position is
            // an int.
            vendaPorHoraRelatorio.Hora = dr.toString(Hora);
            // The sale count is read as int and the final value as decimal, each through the
            // position stored by buildIndex.
            vendaPorHoraRelatorio.QtdeVenda = dr.toInt(QtdeVenda);
            vendaPorHoraRelatorio.ValorFinalVenda = dr.toDecimal(ValorFinalVenda);

            return vendaPorHoraRelatorio;
        }

        public override VendaPorHoraRelatorio fillJoin(SqlDataReader dr)
        {
            VendaPorHoraRelatorio vendaPorHoraRelatorio = fill(dr);

            return vendaPorHoraRelatorio;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The same alias goes to all three getIndex calls, so every position is resolved under
            // one alias.
            Hora = SqlFunction.getIndex(() => Hora, dr, alias);
            QtdeVenda = SqlFunction.getIndex(() => QtdeVenda, dr, alias);
            ValorFinalVenda = SqlFunction.getIndex(() => ValorFinalVenda, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }
    }
}
