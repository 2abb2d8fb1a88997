using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using System.Data.SqlClient;
using System;
using System.Linq.Expressions;
using Entity.Calendario;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Calendario CoreDataRecord
    /// </summary>
    public class CalendarioFeriadoCoreDR : DataRecord<FeriadoCalendario>
    {
        /// <summary>
        /// This is used only so that the Nome and Recorrencia column names are taken from the
        /// holiday record's members in the joined query.
        /// </summary>
        public FeriadoCoreDR FeriadoCoreDR = new FeriadoCoreDR();

        /// <summary>
        /// Only these three columns are indexed. Data is resolved through this record's own field,
        /// while the other two are resolved through FeriadoCoreDR's members, so their names follow
        /// that record.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            Nome = SqlFunction.getIndex(() => FeriadoCoreDR.Nome, dr, alias);
            Recorrencia = SqlFunction.getIndex(() => FeriadoCoreDR.Recorrencia, dr, alias);
        }

        /// <summary>
        /// This method relies on buildIndexJoin having run against the same reader. Until then the
        /// ordinals are all zero.
        /// </summary>
        public override FeriadoCalendario fillJoin(SqlDataReader dr)
        {
            FeriadoCalendario obj = new FeriadoCalendario();
            obj.Data = dr.toDateTime(Data);
            obj.Nome = dr.toString(Nome);
            obj.Recorrencia = dr.toBool(Recorrencia);
            return obj;
        }

        // The calendar reads holidays through the Feriado join only; this record has no table.
        public override string TABLE_NAME { get => throw new NotImplementedException(); }
        public override string TABLE_ALIAS { get => throw new NotImplementedException(); }
        public override string PK { get => throw new NotImplementedException(); }
        public override SqlParameter[] getParameters(FeriadoCalendario obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();
        public override FeriadoCalendario fill(SqlDataReader dr) => throw new NotImplementedException();
        public override void buildIndex(SqlDataReader dr, string alias = null) => throw new NotImplementedException();

        #region Informações

        /// <summary>
        /// Valor do campo Data na base de dados
        /// </summary>
        public int Data;

        /// <summary>
        /// Valor do campo Nome na base de dados
        /// </summary>
        public int Nome;

        /// <summary>
        /// Valor do campo Recorrencia na base de dados
        /// </summary>
        public int Recorrencia;

        #endregion
    }
}
