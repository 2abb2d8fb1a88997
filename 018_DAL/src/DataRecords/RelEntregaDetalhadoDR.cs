/*
 * Builds detailed delivery report rows from one joined query. buildIndexJoin records column
 * ordinals for the movement, customer, delivery and employee records on the same reader, and
 * fillJoin fills each part from the current row into one Rel_Entregas_Detalhado. The table
 * metadata, the single-record members and getParameters all throw NotImplementedException, so
 * among this class's members only the join pair returns data.
 */
namespace DAL.DataRecords
{
    using DALCore.Databases.SqlRecords;
    using DALCore.Databases;

    using System.Data.SqlClient;
    using Entity;
    using DALCore.DataRecords;
    using Entity.Reports;
    using System;

    public class RelEntregaDetalhadoDR: DataRecord<Rel_Entregas_Detalhado>
    {
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Cli_ForDR Cli_ForDR = new Cli_ForDR();
        public DeliveryDR DeliveryDR = new DeliveryDR();
        public FuncionarioDR FuncionarioDR = new FuncionarioDR();

        #region NotImplemented
        /// <summary>
        /// Any code that asks this record for its table name, alias or key gets an exception.
        /// </summary>
        public override string TABLE_NAME { get => throw new NotImplementedException(); }
        public override string TABLE_ALIAS { get => throw new NotImplementedException(); }
        public override string PK { get => throw new NotImplementedException(); }

        public override string allFields(string alias = null)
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

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }
        
        public override Rel_Entregas_Detalhado fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }
        #endregion

        /// <summary>
        /// No alias is passed down, so each nested record indexes its columns by its own names;
        /// this must run before fillJoin on the same reader.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            MovimentoDR.buildIndex(dr);
            Cli_ForDR.buildIndex(dr);
            DeliveryDR.buildIndex(dr);
            FuncionarioDR.buildIndex(dr);            
        }
        
        /// <summary>
        /// Creates a fresh report object for each row and fills every part from the ordinals set in
        /// buildIndexJoin.
        /// </summary>
        public override Rel_Entregas_Detalhado fillJoin(SqlDataReader dr)
        {
            var obj = new Rel_Entregas_Detalhado();

            obj.Movimento = MovimentoDR.fill(dr);
            obj.Cliente = Cli_ForDR.fill(dr);
            obj.Delivery = DeliveryDR.fill(dr);
            // The delivery person is filled from the employee record's columns.
            obj.Entregador = FuncionarioDR.fill(dr);

            return obj;
        }

        /// <summary>
        /// Parameter building throws, so this record cannot supply values for an insert or update.
        /// </summary>
        public override SqlParameter[] getParameters(Rel_Entregas_Detalhado obj)
        {
            throw new NotImplementedException();
        }
    }
}
