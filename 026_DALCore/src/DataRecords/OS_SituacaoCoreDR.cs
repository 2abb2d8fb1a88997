/*
 * Maps rows of the OS_Situacao table to Entity.OS_Situacao objects and builds the SQL fragments
 * and parameters the DataRecord base uses to read and save them. Its int fields do not hold data:
 * buildIndex fills them with column ordinals from a reader, and fill then reads each entity
 * property at those ordinals. The same fields, passed as lambdas, also give the column and
 * parameter names to the SqlField, SqlFilter and SqlFunction helpers. Insert, values and update
 * lists are written in one shared column order, and Id is read but never written.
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
    /// Each public int field is named after a column and its value is that column's ordinal in the
    /// current reader.
    /// </summary>
    public class OS_SituacaoCoreDR : DataRecord<I.OS_Situacao>
    {
        /// <summary>
        /// Stays 0 until buildIndex runs. Fields default to 0 in C#, so calling fill first would
        /// read the first column for every property.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id appears in buildIndex, fill and allFields but not in getParameters or the insert and
        /// update lists, so it is loaded but never saved.
        /// </summary>
        public int Id;
        public int Nome;
        public int Ordem;
        public int Data_Alteracao;
        public int Status;
        public int Sigla;
        public int Cor;
        public int Inativo;
        public int SaveWeb;


        #region BASE FIELDS

        /// <summary>
        /// The key filter is built from Ide alone, through equalOnlyField.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// Data_Alteracao is passed through lessOnlyField, where PK goes through equalOnlyField.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);

        public override string TABLE_NAME { get; } = "OS_Situacao";

        /// <summary>
        /// Uses the class name as the table alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "OS_Situacao AS OS_SituacaoCoreDR";

        #endregion BASE FIELDS

        #region CONSTRUCT

        public OS_SituacaoCoreDR()
        {

        }

        #endregion CONSTRUCT


        #region METHODS

        /// <summary>
        /// Gives nine parameters, one per saved column and without Id. Their names come from the
        /// same SqlFilter.get calls as allInsertValues, so the placeholders and parameters match.
        /// Ide goes as UniqueIdentifier and Inativo and SaveWeb as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(I.OS_Situacao obj)
        {
            SqlParameter[] ret =
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Ordem), SqlDbType.Int, obj.Ordem),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Sigla), SqlDbType.VarChar, obj.Sigla),
                SqlDbParameter.create(SqlFilter.get(() => Cor), SqlDbType.VarChar, obj.Cor),
                SqlDbParameter.create(SqlFilter.get(() => Inativo), SqlDbType.Bit, obj.Inativo),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
            };

            return ret;
        }

        /// <summary>
        /// Must list the columns in the same order as allInsertValues, or values would be stored in
        /// the wrong columns.
        /// </summary>
        public override string allInsert()
        {
            return $@"

                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Ordem)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Sigla)},
                    {SqlField.onlyField(() => Cor)},
                    {SqlField.onlyField(() => Inativo)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues()
        {
            return $@"

                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Ordem)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Sigla)},
                    {SqlFilter.get(() => Cor)},
                    {SqlFilter.get(() => Inativo)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Ide is in the SET list too, so an update writes the key back with its own parameter.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"

                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Ordem)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Sigla)},
                    {SqlFilter.equalOnlyField(() => Cor)},
                    {SqlFilter.equalOnlyField(() => Inativo)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Needs buildIndex on the same reader first, since every read uses the ordinal stored in a
        /// field.
        /// </summary>
        public override I.OS_Situacao fill(SqlDataReader dr)
        {
            I.OS_Situacao ret = new I.OS_Situacao();

            // The ordinal field is an int, but the value is read as a Guid, matching the
            // UniqueIdentifier parameter.
            ret.Ide = dr.toGuid(Ide);
            ret.Id = dr.toInt(Id);
            ret.Nome = dr.toString(Nome);
            ret.Ordem = dr.toInt(Ordem);
            ret.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            ret.Status = dr.toInt(Status);
            ret.Sigla = dr.toString(Sigla);
            ret.Cor = dr.toString(Cor);
            ret.Inativo = dr.toBool(Inativo);
            ret.SaveWeb = dr.toBool(SaveWeb);

            return ret;
        }

        /// <summary>
        /// No joined data, so the result is the same as fill.
        /// </summary>
        public override I.OS_Situacao fillJoin(SqlDataReader dr)
        {
            I.OS_Situacao ret = fill(dr);

            return ret;
        }

        /// <summary>
        /// The alias is passed through to every lookup, so it should be the one given to allFields
        /// for the same query.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Ordem = SqlFunction.getIndex(() => Ordem, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Sigla = SqlFunction.getIndex(() => Sigla, dr, alias);
            Cor = SqlFunction.getIndex(() => Cor, dr, alias);
            Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// No joined tables, so this only sets this table's ordinals.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Selects ten columns, Id included, which is one more than is written on save.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Ordem, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Sigla, alias)},
                {SqlField.get(() => Cor, alias)},
                {SqlField.get(() => Inativo, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }

        #endregion METHODS
    }
}
