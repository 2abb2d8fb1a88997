/*
 * Maps the Ncm table to Ncm entities for the DataRecord base class. It supplies the table name and
 * alias, the column lists for select, insert and update, and the SqlParameter array that fills the
 * insert and update placeholders. Reading takes two steps. First, buildIndex looks up each
 * column's ordinal in an open SqlDataReader and stores it in the matching int field. Then fill
 * uses those stored ordinals to copy each row into a new Ncm, so buildIndex has to run on a reader
 * before fill is called on its rows.
 */
using System;
using System.Data.SqlClient;
using Entity;
using DALCore.Databases.SqlRecords;
using System.Data;
using Util.Extensions;


namespace DALCore.DataRecords
{
    public class NcmCoreDR : Databases.DataRecord<Ncm>
    {
        /// <summary>
        /// Rows are identified by Ide alone, and the same equalOnlyField form appears for Ide
        /// inside allUpdateValues.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        public override string TABLE_NAME { get; } = "Ncm";
        /// <summary>
        /// The alias given to the Ncm table is the class name itself.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Ncm AS NcmCoreDR";
        #region Fields
		
		/// <summary>
		/// Each int field holds a column ordinal, not a column value. Until buildIndex runs they
		/// are all 0, so fill would point toGuid, toInt, toString, toDateTime and toBool at the
		/// same first column.
		/// </summary>
		public int Ide;
		/// <summary>
		/// Id is selected, indexed and filled, but it has no parameter and is in neither the insert
		/// nor the update list, so it is only ever read from the table.
		/// </summary>
		public int Id;
		public int Codigo;
		public int Categoria;
		public int Descricao;
		public int InicioVigencia;
		public int FimVigencia;
		public int DataAlteracao;
		public int Status;
		public int CalculaDifal;
		public int SaveWeb;
        #endregion

        /// <summary>
        /// Builds one parameter per written column, ten in all, each named by SqlFilter.@get on the
        /// same field lambda that allInsertValues uses, so placeholder and parameter names come
        /// from one source. The SqlDbType of each entry matches the reader call in fill:
        /// UniqueIdentifier for toGuid, VarChar for toString, DateTime for toDateTime, Int for
        /// toInt and Bit for toBool.
        /// </summary>
        public override SqlParameter[] getParameters(Ncm obj) => new SqlParameter[] {
            SqlDbParameter.create(SqlFilter.@get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.@get(() => Codigo), SqlDbType.VarChar, obj.Codigo),
            SqlDbParameter.create(SqlFilter.@get(() => Categoria), SqlDbType.VarChar, obj.Categoria),
            SqlDbParameter.create(SqlFilter.@get(() => Descricao), SqlDbType.VarChar, obj.Descricao),
            SqlDbParameter.create(SqlFilter.@get(() => InicioVigencia), SqlDbType.DateTime, obj.InicioVigencia),  
            SqlDbParameter.create(SqlFilter.@get(() => FimVigencia), SqlDbType.DateTime, obj.FimVigencia),  
            SqlDbParameter.create(SqlFilter.@get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.@get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.@get(() => CalculaDifal), SqlDbType.Bit, obj.CalculaDifal),
            SqlDbParameter.create(SqlFilter.@get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
        };

        #region InsertShortCuts
        /// <summary>
        /// Column list for INSERT. SQL pairs columns and values by position, so its order must stay
        /// aligned with allInsertValues, and a new column must also get an entry in getParameters.
        /// </summary>
        public override string allInsert(){
            return $@"
                    {SqlField.onlyField(() =>Ide)},
                    {SqlField.onlyField(() =>Codigo)},
                    {SqlField.onlyField(() =>Categoria)},
                    {SqlField.onlyField(() =>Descricao)},
                    {SqlField.onlyField(() =>InicioVigencia)},
                    {SqlField.onlyField(() =>FimVigencia)},
                    {SqlField.onlyField(() =>DataAlteracao)},
                    {SqlField.onlyField(() =>Status)},
                    {SqlField.onlyField(() =>CalculaDifal)},
                    {SqlField.onlyField(() =>SaveWeb)}
                    ";
        }

        /// <summary>
        /// Values list for INSERT, in the same order as allInsert, with one placeholder per
        /// parameter built in getParameters.
        /// </summary>
        public override string allInsertValues(){
            return $@"
                    {SqlFilter.@get(() =>Ide)},
                    {SqlFilter.@get(() =>Codigo)},
                    {SqlFilter.@get(() =>Categoria)},
                    {SqlFilter.@get(() =>Descricao)},
                    {SqlFilter.@get(() =>InicioVigencia)},
                    {SqlFilter.@get(() =>FimVigencia)},
                    {SqlFilter.@get(() =>DataAlteracao)},
                    {SqlFilter.@get(() =>Status)},
                    {SqlFilter.@get(() =>CalculaDifal)},
                    {SqlFilter.@get(() =>SaveWeb)}
                    ";
        }

        /// <summary>
        /// SET list for UPDATE, covering the same ten columns as the insert, Ide included.
        /// </summary>
        public override string allUpdateValues(){
            return $@"
                    {SqlFilter.equalOnlyField(() =>Ide)},
                    {SqlFilter.equalOnlyField(() =>Codigo)},
                    {SqlFilter.equalOnlyField(() =>Categoria)},
                    {SqlFilter.equalOnlyField(() =>Descricao)},
                    {SqlFilter.equalOnlyField(() =>InicioVigencia)},
                    {SqlFilter.equalOnlyField(() =>FimVigencia)},
                    {SqlFilter.equalOnlyField(() =>DataAlteracao)},
                    {SqlFilter.equalOnlyField(() =>Status)},
                    {SqlFilter.equalOnlyField(() =>CalculaDifal)},
                    {SqlFilter.equalOnlyField(() =>SaveWeb)}
                    ";
        }
        #endregion
        /// <summary>
        /// Built with lessOnlyField on DataAlteracao, while PK uses equalOnlyField.
        /// ObrigacaoIcmsCoreDR does not override this member.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);
		
        #region fill
        /// <summary>
        /// Each dr.toX call gets the ordinal stored by buildIndex, so the reader passed here must
        /// have the same column layout as the one that was indexed.
        /// </summary>
        public override Ncm fill(SqlDataReader dr){
            Ncm ret = new Ncm();
            ret.Ide = dr.toGuid(Ide);
            ret.Id = dr.toInt(Id);
            ret.Codigo = dr.toString(Codigo);
            ret.Categoria = dr.toString(Categoria);
            ret.Descricao = dr.toString(Descricao);
            ret.InicioVigencia = dr.toDateTime(InicioVigencia);
            ret.FimVigencia = dr.toDateTime(FimVigencia);
            ret.DataAlteracao = dr.toDateTime(DataAlteracao);
            ret.Status = dr.toInt(Status);
            ret.CalculaDifal = dr.toBool(CalculaDifal);
            ret.SaveWeb = dr.toBool(SaveWeb);
            return ret;
        }

		/// <summary>
		/// No joined tables are read for Ncm, so the join variant is plain fill, just as
		/// buildIndexJoin only calls buildIndex.
		/// </summary>
		public override Ncm fillJoin(SqlDataReader dr){
            Ncm ret = fill(dr);
            return ret;
        }
        #endregion

        #region Index
        /// <summary>
        /// Overwrites every ordinal field on this instance. If one instance is reused across
        /// readers whose select lists differ, the index must be rebuilt before each fill. The alias
        /// is passed through unchanged to each lookup.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null){
            Ide = SqlFunction.getIndex(() =>Ide, dr, alias);
            Id = SqlFunction.getIndex(() =>Id, dr, alias);
            Codigo = SqlFunction.getIndex(() =>Codigo, dr, alias);
            Categoria = SqlFunction.getIndex(() =>Categoria, dr, alias);
            Descricao = SqlFunction.getIndex(() =>Descricao, dr, alias);
            InicioVigencia = SqlFunction.getIndex(() =>InicioVigencia, dr, alias);
            FimVigencia = SqlFunction.getIndex(() =>FimVigencia, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() =>DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() =>Status, dr, alias);
            CalculaDifal = SqlFunction.getIndex(() =>CalculaDifal, dr, alias);
            SaveWeb = SqlFunction.getIndex(() =>SaveWeb, dr, alias);
        }

		public override void buildIndexJoin(SqlDataReader dr, string alias = null){
            buildIndex(dr, alias);
        }
        #endregion        

		#region AllFields
        /// <summary>
        /// Select list of all eleven columns, Id included, each qualified by the optional alias.
        /// This is the column set buildIndex expects to find in the reader.
        /// </summary>
        public override string allFields(string alias = null){
            return $@"
                {SqlField.get(() =>Ide, alias)},
                {SqlField.get(() =>Id, alias)},
                {SqlField.get(() =>Codigo, alias)},
                {SqlField.get(() =>Categoria, alias)},
                {SqlField.get(() =>Descricao, alias)},
                {SqlField.get(() =>InicioVigencia, alias)},
                {SqlField.get(() =>FimVigencia, alias)},
                {SqlField.get(() =>DataAlteracao, alias)},
                {SqlField.get(() =>Status, alias)},
                {SqlField.get(() =>CalculaDifal, alias)},
                {SqlField.get(() =>SaveWeb, alias)}
                ";
        }
        #endregion
    }
}
