/*
 * Reads rows of the OS types by customer report into RelOsPorCliente: a customer code, customer
 * name and OS type name, with a count and a total. buildIndex stores each column's ordinal once
 * per result set, and fill reads every row through them, so fill must never run before buildIndex.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// Read-only report record of the OS types by customer report: the columns the BLL selects from the records below
    /// and the ones it computes under this record's names. Insert, update and table members are
    /// not implemented.
    /// </summary>
    public class RelOsPorClienteDR : DataRecord<RelOsPorCliente>
    {
        public int Cliente__Codigo;
        public int Cliente__Nome;
        public int OS_Tipo__Nome;
        /// <summary>
        /// Quantidade and Total name no nested record: their lookups use this record's own members,
        /// and after buildIndex these fields hold ordinals.
        /// </summary>
        public int Quantidade;
        public int Total;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_OSDR Movimento_OSDR = new Movimento_OSDR();
        public Cli_ForDR Cli_ForDR = new Cli_ForDR();
        public OS_TipoDR OS_TipoDR = new OS_TipoDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelOsPorCliente obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The customer columns are located through Cli_ForDR and the type name through
            // OS_TipoDR, each with the caller's alias.
            Cliente__Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr, alias);
            Cliente__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            OS_Tipo__Nome = SqlFunction.getIndex(() => OS_TipoDR.Nome, dr, alias);
            Quantidade = SqlFunction.getIndex(() => Quantidade, dr, alias);
            Total = SqlFunction.getIndex(() => Total, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelOsPorCliente fill(SqlDataReader dr)
        {
            return new RelOsPorCliente
            {
                Cliente__Codigo = dr.toLong(Cliente__Codigo),
                Cliente__Nome = dr.toString(Cliente__Nome),
                OS_Tipo__Nome = dr.toString(OS_Tipo__Nome),
                Quantidade = dr.toInt(Quantidade),
                Total = dr.toDecimal(Total)
            };
        }
        /// <summary>
        /// Both join members forward to the plain ones, so the same columns serve either path.
        /// </summary>
        public override RelOsPorCliente fillJoin(SqlDataReader dr) => fill(dr);
    }
}
