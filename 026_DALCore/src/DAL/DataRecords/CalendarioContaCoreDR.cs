/*
 * Maps rows of a calendar query over payables and receivables into ContaPagarReceberCalendario
 * objects. It takes the account columns through a nested Financeiro_ContaCoreDR. buildIndexJoin
 * must run on a reader first: it stores column positions in int fields, some on this record and
 * some on the nested one. fillJoin then reads each row through those positions.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class CalendarioContaCoreDR : DataRecord<Entity.Calendario.ContaPagarReceberCalendario>
    {
        /// <summary>
        /// Each int field holds a column position in the current reader, not a value.
        /// buildIndexJoin sets it, and it only fits readers with the same column layout.
        /// </summary>
        public int Data;
        public int Valor;
        public int Tipo;

        public override string TABLE_NAME { get => throw new NotImplementedException(); }
        public override string TABLE_ALIAS { get => throw new NotImplementedException(); }
        public override string PK { get => throw new NotImplementedException(); }


        public override SqlParameter[] getParameters(Entity.Calendario.ContaPagarReceberCalendario obj)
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

        public override Entity.Calendario.ContaPagarReceberCalendario fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override Entity.Calendario.ContaPagarReceberCalendario fillJoin(SqlDataReader dr)
        {
            Entity.Calendario.ContaPagarReceberCalendario obj = new Entity.Calendario.ContaPagarReceberCalendario();
            // Data and Valor are positions held on this record, while Tipo and Situacao use
            // positions stored on FinanceiroContaDR. The columns become DateTime, decimal and
            // strings through the reader extensions.
            obj.Data = dr.toDateTime(Data);
            obj.Valor = dr.toDecimal(Valor);
            obj.Tipo = dr.toString(FinanceiroContaDR.Pagar_Receber);
            obj.Situacao = dr.toString(FinanceiroContaDR.Situacao);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }
        #region [ Joins ]
        /// <summary>
        /// buildIndexJoin writes positions into this instance's fields and fillJoin reads them
        /// back, so both calls for one reader must use this same instance.
        /// </summary>
        public Financeiro_ContaCoreDR FinanceiroContaDR = new Financeiro_ContaCoreDR();

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            // The position is looked up under the account record's Valor member but kept in this
            // record's own Valor field, which is the one fillJoin reads.
            Valor = SqlFunction.getIndex(() => FinanceiroContaDR.Valor, dr, alias);
            FinanceiroContaDR.Pagar_Receber = SqlFunction.getIndex(() => FinanceiroContaDR.Pagar_Receber, dr, alias);
            FinanceiroContaDR.Situacao = SqlFunction.getIndex(() => FinanceiroContaDR.Situacao, dr, alias);
        }
        #endregion
    }
}
