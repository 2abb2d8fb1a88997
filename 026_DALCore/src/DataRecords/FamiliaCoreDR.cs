/*
 * Maps Familia entities to and from the Familias table through the DataRecord base. The int fields
 * hold column ordinals, not entity values. buildIndex or buildIndexJoin looks each one up in a
 * SqlDataReader, and fill then reads a row through those ordinals, so an index call must come
 * first on each reader. The builders and getParameters list the same seven columns in the same
 * order. Together they give the column list, value placeholders, SET clause and parameters for
 * inserts and updates.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Entity;
using Util;
using Util.Extensions;

using DALCore.Databases;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    public class FamiliaCoreDR : DataRecord<Familia>
    {
        #region Fields

        /// <summary>
        /// Ordinals set by buildIndex; until then each is 0, so fill would read column 0 for every
        /// property.
        /// </summary>
        public int Codigo;
        public int Nome;
        public int DataAlteracao;
        public int Status;
        public int IdNuvemShop;
        public int Ide;
        public int Id;
        public int SaveWeb;
        public Classificacao_MercadologicaCoreDR Classificacao_MercadologicaCoreDR;

        #endregion

        #region Construct

        public FamiliaCoreDR()
        {
        }

        #endregion

        #region Properties

        public override string TABLE_NAME { get; } = "Familias";
        public override string TABLE_ALIAS { get; } = "Familias AS FamiliaCoreDR";

        /// <summary>
        /// Rows are identified by the Ide GUID column, not by Codigo.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// Condition on DataAlteracao built by SqlFilter.lessOnlyField, exposed to the base class
        /// for saves.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);

        #endregion

        #region SqlAbstract

        #region DRs

        /// <summary>
        /// Child record used by fillJoin; it keeps its own ordinals, so buildIndexJoin must run on
        /// the same reader before fillJoin.
        /// </summary>
        public Familia_FotoCoreDR Familia_FotoDR = new Familia_FotoCoreDR();

        #endregion

        #region Auxs

        #region Params

        /// <summary>
        /// Parameter names come from SqlFilter.get on the same fields as allInsertValues, so each
        /// placeholder there matches one parameter here; IdNuvemShop goes as BigInt and SaveWeb as
        /// Bit, matching the long and bool that fill reads back.
        /// </summary>
        public override SqlParameter[] getParameters(Familia obj)
        {
            return new SqlParameter[] {
                    SqlDbParameter.create(SqlFilter.get(()=> Codigo), SqlDbType.Int,obj.Codigo),
                    SqlDbParameter.create(SqlFilter.get(()=> Nome), SqlDbType.VarChar , obj.Nome),
                    SqlDbParameter.create(SqlFilter.get(()=> DataAlteracao), SqlDbType.DateTime,obj.DataAlteracao),
                    SqlDbParameter.create(SqlFilter.get(()=> Status), SqlDbType.Int,obj.Status),
                    SqlDbParameter.create(SqlFilter.get(()=> IdNuvemShop), SqlDbType.BigInt,obj.IdNuvemShop),
                    SqlDbParameter.create(SqlFilter.get(()=> Ide), SqlDbType.UniqueIdentifier,obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(()=> SaveWeb), SqlDbType.Bit,obj.SaveWeb)
            };
        }

        #endregion

        #region Builders

        /// <summary>
        /// Column list for an INSERT, in the same order as allInsertValues so columns and values
        /// pair up by position.
        /// </summary>
        public override string allInsert()
        {
            return $@"

                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => IdNuvemShop)},
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues()
        {
            return $@"

                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => IdNuvemShop)},
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// SET assignments for an UPDATE; the list also includes Ide, the key column used by PK.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"

                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => IdNuvemShop)},
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        #endregion

        #region Fillers

        /// <summary>
        /// Reads one row through the ordinals stored by buildIndex, converting each column with the
        /// reader extension for its SQL type.
        /// </summary>
        public override Familia fill(SqlDataReader dr)
        {
            var obj = new Familia();
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.IdNuvemShop = dr.toLong(IdNuvemShop);
            obj.Ide = dr.toGuid(Ide);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        /// <summary>
        /// Fills the family and then its photo from the same row, which needs a query that also
        /// selected Familia_Foto columns.
        /// </summary>
        public override Familia fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Familia_Foto = Familia_FotoDR.fill(dr);
            return obj;
        }

        #endregion

        #region BuildIndexes

        /// <summary>
        /// Resolves each column's ordinal from the field's name, qualified by alias when given, and
        /// stores it in that field.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            IdNuvemShop = SqlFunction.getIndex(() => IdNuvemShop, dr, alias);
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            // The photo record's ordinals are looked up without the alias passed to this method.
            Familia_FotoDR.buildIndex(dr);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Select list of all seven columns, each qualified by alias when one is given.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => IdNuvemShop, alias)},
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }

        #endregion

        #endregion

        #endregion
    }
}
