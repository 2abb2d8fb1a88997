/*
 * Maps reader rows to MesasAbertasRelatorio objects holding an opening date and a table number.
 * buildIndexJoin must run on the reader first, storing the positions of Movimento_MesaDR's
 * Data_Abertura column and MesaDR's Numero column; fillJoin then reads each row through those
 * positions.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports.MenuFiscalReatorios;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.MenuFiscalRelatorioDR
{
    public class MesasAbertasRelatorioDR : DataRecord<MesasAbertasRelatorio>
    {
        /// <summary>
        /// Column positions rather than values; both stay 0 until buildIndexJoin sets them.
        /// </summary>
        public int DataAbertura;
        public int NumeroMesa;

        public override string TABLE_NAME => throw new NotImplementedException();

        public override string TABLE_ALIAS => throw new NotImplementedException();

        public override string PK => throw new NotImplementedException();

        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override string allInsert() => throw new NotImplementedException();

        public override string allInsertValues() => throw new NotImplementedException();

        public override string allUpdateValues() => throw new NotImplementedException();

        public override MesasAbertasRelatorio fill(SqlDataReader dr) => throw new NotImplementedException();

        /// <summary>
        /// Reads only these two columns; no other field of the report object is set here.
        /// </summary>
        public override MesasAbertasRelatorio fillJoin(SqlDataReader dr)
        {
            var retorno = new MesasAbertasRelatorio();
            retorno.DataAbertura = dr.toDateTime(DataAbertura);
            retorno.NumeroMesa = dr.toInt(NumeroMesa);
            return retorno;         
        } 

        public override void buildIndex(SqlDataReader dr, string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// The positions are looked up through the child records' members, so the query has to
        /// carry the Movimento_MesaDR and MesaDR columns.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.DataAbertura = SqlFunction.getIndex(() => Movimento_MesaDR.Data_Abertura, dr, alias);
            this.NumeroMesa = SqlFunction.getIndex(() => MesaDR.Numero, dr, alias);
        }

        public override SqlParameter[] getParameters(MesasAbertasRelatorio obj) => throw new NotImplementedException();

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_MesaDR Movimento_MesaDR = new Movimento_MesaDR();
        public MesaDR MesaDR = new MesaDR();
    }
}
