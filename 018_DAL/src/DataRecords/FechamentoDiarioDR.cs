/*
 * Summarises Movimento rows per register and calendar day for Scanntech by using conditional sums.
 * selectFechamentoDiario, groupByFechamentoDiario and orderByFechamentoDiario are meant to be
 * placed into a query on MovimentoDR's table. buildIndex then looks up the computed columns and
 * fill turns each group into a FechamentoDiario. The write members throw, so this record only
 * reads.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Scanntech;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    /// <summary>
    /// A register's daily closing as Scanntech receives it, read from the movements: per register
    /// and day, the count and total of the sales and of the cancelled (undone) ones. It has no
    /// table of its own: the query runs on Movimento, so nothing is written through it.
    /// </summary>
    public class FechamentoDiarioDR : DataRecord<FechamentoDiario>
    {
        /// <summary>
        /// IdCaixa's ordinal is resolved under MovimentoDR.Caixa__Codigo, because that column is
        /// selected under the movement record's name.
        /// </summary>
        public int IdCaixa;
        public int Data;
        public int QtdeMovimentos;
        public int ValorFinalMovimentos;
        public int QtdeCancelamentos;
        public int ValorCancelamentos;

        /// <summary>
        /// MovimentoDR supplies column names and the table; its own ordinals are never built here.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();

        /// <summary>
        /// Casting to DATE drops the time, so every movement on the same calendar day falls into
        /// one group.
        /// </summary>
        private string dia => "CAST(" + SqlField.tableAndField(() => MovimentoDR.Data) + " AS DATE)";
        /// <summary>
        /// A movement counts as cancelled only when Desefetivado equals 1. When it is 0 or NULL,
        /// the CASE falls to ELSE and the movement counts as a sale.
        /// </summary>
        private string cancelado => SqlField.tableAndField(() => MovimentoDR.Desefetivado) + " = 1";
        private string total => SqlField.tableAndField(() => MovimentoDR.Total_Final);

        /// <summary>
        /// Example: for one register and day with a sale of 10.00 and a cancelled movement of 5.00,
        /// QtdeMovimentos is 1, ValorFinalMovimentos is 10.00, QtdeCancelamentos is 1 and
        /// ValorCancelamentos is 5.00.
        /// </summary>
        public string selectFechamentoDiario => $@"{SqlField.get(() => MovimentoDR.Caixa__Codigo)},
                    {dia} AS {SqlField.asTableAndField(() => Data)},
                    SUM(CASE WHEN {cancelado} THEN 0 ELSE 1 END) AS {SqlField.asTableAndField(() => QtdeMovimentos)},
                    SUM(CASE WHEN {cancelado} THEN 0 ELSE {total} END) AS {SqlField.asTableAndField(() => ValorFinalMovimentos)},
                    SUM(CASE WHEN {cancelado} THEN 1 ELSE 0 END) AS {SqlField.asTableAndField(() => QtdeCancelamentos)},
                    SUM(CASE WHEN {cancelado} THEN {total} ELSE 0 END) AS {SqlField.asTableAndField(() => ValorCancelamentos)}";

        /// <summary>
        /// Groups by exactly the two columns selected outside the sums, which SQL requires for
        /// aggregate queries.
        /// </summary>
        public string groupByFechamentoDiario => SqlField.tableAndField(() => MovimentoDR.Caixa__Codigo) + ", " + dia;

        public string orderByFechamentoDiario => dia + ", " + SqlField.tableAndField(() => MovimentoDR.Caixa__Codigo);

        public override string TABLE_NAME => MovimentoDR.TABLE_NAME;
        public override string TABLE_ALIAS => MovimentoDR.TABLE_ALIAS;
        /// <summary>
        /// Every write member throws NotImplementedException, because there is no table behind this
        /// record to write to.
        /// </summary>
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(FechamentoDiario obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        /// <summary>
        /// allFields ignores alias and returns the fixed summary select list.
        /// </summary>
        public override string allFields(string alias = null) => selectFechamentoDiario;

        /// <summary>
        /// The alias argument is ignored here, so the summary columns are always looked up
        /// unaliased.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            IdCaixa = SqlFunction.getIndex(() => MovimentoDR.Caixa__Codigo, dr);
            Data = SqlFunction.getIndex(() => Data, dr);
            QtdeMovimentos = SqlFunction.getIndex(() => QtdeMovimentos, dr);
            ValorFinalMovimentos = SqlFunction.getIndex(() => ValorFinalMovimentos, dr);
            QtdeCancelamentos = SqlFunction.getIndex(() => QtdeCancelamentos, dr);
            ValorCancelamentos = SqlFunction.getIndex(() => ValorCancelamentos, dr);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Both totals are read as decimal and the counts as int.
        /// </summary>
        public override FechamentoDiario fill(SqlDataReader dr) => new FechamentoDiario
        {
            IdCaixa = dr.toInt(IdCaixa),
            Data = dr.toDateTime(Data),
            QtdeMovimentos = dr.toInt(QtdeMovimentos),
            ValorFinalMovimentos = dr.toDecimal(ValorFinalMovimentos),
            QtdeCancelamentos = dr.toInt(QtdeCancelamentos),
            ValorCancelamentos = dr.toDecimal(ValorCancelamentos)
        };

        public override FechamentoDiario fillJoin(SqlDataReader dr) => fill(dr);
    }
}
