/*
 * Maps rows of the OS_Tipo table to Entity.OS_Tipo objects, with the same structure as the
 * OS_Situacao record but fewer columns. buildIndex stores each column's ordinal in the int field
 * of the same name, and fill reads those ordinals, so buildIndex must run on the reader first.
 * Insert, values and update lists share one column order. Id is selected and filled but left out
 * of parameters, inserts and updates.
 */
using I = Entity;
using System;
using System.Linq.Expressions;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using Util;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Its int fields hold reader column ordinals, not data.
    /// </summary>
    public class OS_TipoCoreDR : DataRecord<I.OS_Tipo>
    {
        /// <summary>
        /// Stays 0 until buildIndex runs. A default 0 would make fill read the first column for
        /// every property.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Only read: it appears in buildIndex, fill and allFields, not in any save list.
        /// </summary>
        public int Id;
        public int Nome;
        public int Data_Alteracao;
        public int Status;
        public int SaveWeb;


        #region BASE FIELDS

        /// <summary>
        /// Key filter built from Ide alone.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// Uses lessOnlyField on Data_Alteracao, where PK uses equalOnlyField.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);

        public override string TABLE_NAME { get; } = "OS_Tipo";

        public override string TABLE_ALIAS { get; } = "OS_Tipo AS OS_TipoCoreDR";

        #endregion BASE FIELDS

        #region CONSTRUCT

        public OS_TipoCoreDR()
        {

        }

        #endregion CONSTRUCT


        #region METHODS

        /// <summary>
        /// Five parameters without Id. Their names come from SqlFilter.get as in allInsertValues,
        /// so each placeholder has a parameter.
        /// </summary>
        public override SqlParameter[] getParameters(I.OS_Tipo obj)
        {
            SqlParameter[] ret =
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
            };

            return ret;
        }

        /// <summary>
        /// Order must match allInsertValues column by column.
        /// </summary>
        public override string allInsert()
        {
            return $@"

                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues()
        {
            return $@"

                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Includes Ide, so an update also writes the key column.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"

                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Reads at ordinals set by buildIndex; the Ide ordinal is read as a Guid.
        /// </summary>
        public override I.OS_Tipo fill(SqlDataReader dr)
        {
            I.OS_Tipo ret = new I.OS_Tipo();

            ret.Ide = dr.toGuid(Ide);
            ret.Id = dr.toInt(Id);
            ret.Nome = dr.toString(Nome);
            ret.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            ret.Status = dr.toInt(Status);
            ret.SaveWeb = dr.toBool(SaveWeb);

            return ret;
        }

        /// <summary>
        /// No joined data; returns fill's result unchanged.
        /// </summary>
        public override I.OS_Tipo fillJoin(SqlDataReader dr)
        {
            I.OS_Tipo ret = fill(dr);

            return ret;
        }

        /// <summary>
        /// Give the same alias as allFields so the lookups find the selected columns.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// No joined tables, so only this table's ordinals are set.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Selects six columns, Id included, one more than the five that are saved.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }

        #endregion METHODS
    }
}
