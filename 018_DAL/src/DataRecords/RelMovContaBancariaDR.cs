/*
 * Reads a bank-account movement report through two sub-records. buildIndexJoin has ContaBancariaDR
 * and ContaBancariaMovDR each index their columns in one reader. fillJoin then builds a
 * RelMovContaBancaria from both records' fills on the current row. Only this join path works: the
 * plain fill, index and field-list members throw, as the write members do.
 */
using System;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System.Data.SqlClient;
namespace DAL.DataRecords
{
    public class RelMovContaBancariaDR : DataRecord<RelMovContaBancaria>
    {
        // A report record: nothing is written through it.
        public override SqlParameter[] getParameters(RelMovContaBancaria obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();
        public override RelMovContaBancaria fill(SqlDataReader dr) => throw new NotImplementedException();
        public override void buildIndex(SqlDataReader dr, string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// Each sub-record keeps its own ordinals, so the instance indexed in buildIndexJoin must
        /// be the one that fills.
        /// </summary>
        public ContaBancariaDR ContaBancariaDR = new ContaBancariaDR();
        public ContaBancariaMovDR ContaBancariaMovDR = new ContaBancariaMovDR();
        public override string TABLE_NAME { get; } = "RelMovContaBancaria";
        public override string TABLE_ALIAS { get; } = "RelMovContaBancaria AS RelMovContaBancariaDR";
        /// <summary>
        /// Key filter on the bank account's Ide.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => ContaBancariaDR.Ide); }

        public override RelMovContaBancaria fillJoin(SqlDataReader dr)
        {
            var tmp = new RelMovContaBancaria();
            tmp.ContaBancaria = ContaBancariaDR.fill(dr);
            tmp.ContaBancariaMov = ContaBancariaMovDR.fill(dr);
            return tmp;
        }

        /// <summary>
        /// Must run before fillJoin, on the same instance and against the same result shape.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            ContaBancariaDR.buildIndex(dr);
            ContaBancariaMovDR.buildIndex(dr);
        }
    }
}
