/*
 * Maps the ObrigacaoIcms table to ObrigacaoIcms entities, supplying the DataRecord base class with
 * the table name, alias, select, insert and update column lists, and matching SqlParameters.
 * buildIndex stores each column's reader ordinal in an int field, and fill then reads every row
 * through those ordinals, so indexing must come first. All eight columns are both read and written
 * here.
 */
using System;
using System.Data.SqlClient;
using Entity;
using DALCore.Databases.SqlRecords;
using System.Data;
using Util.Extensions;


namespace DALCore.DataRecords
{
    public class ObrigacaoIcmsCoreDR : Databases.DataRecord<ObrigacaoIcms>
    {
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        public override string TABLE_NAME { get; } = "ObrigacaoIcms";
        public override string TABLE_ALIAS { get; } = "ObrigacaoIcms AS ObrigacaoIcmsCoreDR";
        #region Fields
		
		/// <summary>
		/// These ints are column ordinals set by buildIndex. Before it runs they default to 0, and
		/// every read in fill would target the first column.
		/// </summary>
		public int Ide;
		/// <summary>
		/// Filial__Codigo and Status are the only two integer columns. Both are sent as
		/// SqlDbType.Int and read back with toInt.
		/// </summary>
		public int Filial__Codigo;
		public int UF;
		public int IcmsCodObrigacao;
		public int IcmsStSaidaUfCodObrigacao;
		public int IcmsStSaidaOutraUfCodObrigacao;
		public int DataAlteracao;
		public int Status;
        #endregion

        /// <summary>
        /// Eight parameters, named through SqlFilter.@get on the same field lambdas as
        /// allInsertValues. Their SqlDbTypes match the reads in fill: Guid for Ide, VarChar for the
        /// four text columns, DateTime for DataAlteracao.
        /// </summary>
        public override SqlParameter[] getParameters(ObrigacaoIcms obj) => new SqlParameter[] {
            SqlDbParameter.create(SqlFilter.@get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.@get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
            SqlDbParameter.create(SqlFilter.@get(() => UF), SqlDbType.VarChar, obj.UF),
            SqlDbParameter.create(SqlFilter.@get(() => IcmsCodObrigacao), SqlDbType.VarChar, obj.IcmsCodObrigacao),
            SqlDbParameter.create(SqlFilter.@get(() => IcmsStSaidaUfCodObrigacao), SqlDbType.VarChar, obj.IcmsStSaidaUfCodObrigacao),
            SqlDbParameter.create(SqlFilter.@get(() => IcmsStSaidaOutraUfCodObrigacao), SqlDbType.VarChar, obj.IcmsStSaidaOutraUfCodObrigacao),
            SqlDbParameter.create(SqlFilter.@get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.@get(() => Status), SqlDbType.Int, obj.Status)
        };

        #region InsertShortCuts
        /// <summary>
        /// Column list for INSERT. It must keep the same order as allInsertValues, because SQL
        /// pairs columns with values by position.
        /// </summary>
        public override string allInsert(){
            return $@"
                    {SqlField.onlyField(() =>Ide)},
                    {SqlField.onlyField(() =>Filial__Codigo)},
                    {SqlField.onlyField(() =>UF)},
                    {SqlField.onlyField(() =>IcmsCodObrigacao)},
                    {SqlField.onlyField(() =>IcmsStSaidaUfCodObrigacao)},
                    {SqlField.onlyField(() =>IcmsStSaidaOutraUfCodObrigacao)},
                    {SqlField.onlyField(() =>DataAlteracao)},
                    {SqlField.onlyField(() =>Status)}
                    ";
        }

        /// <summary>
        /// One placeholder per parameter from getParameters, listed in the same order as allInsert.
        /// </summary>
        public override string allInsertValues(){
            return $@"
                    {SqlFilter.@get(() =>Ide)},
                    {SqlFilter.@get(() =>Filial__Codigo)},
                    {SqlFilter.@get(() =>UF)},
                    {SqlFilter.@get(() =>IcmsCodObrigacao)},
                    {SqlFilter.@get(() =>IcmsStSaidaUfCodObrigacao)},
                    {SqlFilter.@get(() =>IcmsStSaidaOutraUfCodObrigacao)},
                    {SqlFilter.@get(() =>DataAlteracao)},
                    {SqlFilter.@get(() =>Status)}
                    ";
        }

        /// <summary>
        /// SET list for UPDATE. It includes Ide, the column PK filters on.
        /// </summary>
        public override string allUpdateValues(){
            return $@"
                    {SqlFilter.equalOnlyField(() =>Ide)},
                    {SqlFilter.equalOnlyField(() =>Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() =>UF)},
                    {SqlFilter.equalOnlyField(() =>IcmsCodObrigacao)},
                    {SqlFilter.equalOnlyField(() =>IcmsStSaidaUfCodObrigacao)},
                    {SqlFilter.equalOnlyField(() =>IcmsStSaidaOutraUfCodObrigacao)},
                    {SqlFilter.equalOnlyField(() =>DataAlteracao)},
                    {SqlFilter.equalOnlyField(() =>Status)}
                    ";
        }
        #endregion
		
        #region fill
        /// <summary>
        /// Reads each column at the ordinal captured by buildIndex, so the reader must have the
        /// layout that was indexed. UF and the three obligation codes come back as strings.
        /// </summary>
        public override ObrigacaoIcms fill(SqlDataReader dr){
            ObrigacaoIcms ret = new ObrigacaoIcms();
            ret.Ide = dr.toGuid(Ide);
            ret.Filial__Codigo = dr.toInt(Filial__Codigo);
            ret.UF = dr.toString(UF);
            ret.IcmsCodObrigacao = dr.toString(IcmsCodObrigacao);
            ret.IcmsStSaidaUfCodObrigacao = dr.toString(IcmsStSaidaUfCodObrigacao);
            ret.IcmsStSaidaOutraUfCodObrigacao = dr.toString(IcmsStSaidaOutraUfCodObrigacao);
            ret.DataAlteracao = dr.toDateTime(DataAlteracao);
            ret.Status = dr.toInt(Status);
            return ret;
        }

		/// <summary>
		/// There are no joined columns for this record, so the join variants reuse fill and
		/// buildIndex.
		/// </summary>
		public override ObrigacaoIcms fillJoin(SqlDataReader dr){
            ObrigacaoIcms ret = fill(dr);
            return ret;
        }
        #endregion

        #region Index
        /// <summary>
        /// Replaces all eight stored ordinals on this instance, using the alias given, which is
        /// passed through to each lookup unchanged.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null){
            Ide = SqlFunction.getIndex(() =>Ide, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() =>Filial__Codigo, dr, alias);
            UF = SqlFunction.getIndex(() =>UF, dr, alias);
            IcmsCodObrigacao = SqlFunction.getIndex(() =>IcmsCodObrigacao, dr, alias);
            IcmsStSaidaUfCodObrigacao = SqlFunction.getIndex(() =>IcmsStSaidaUfCodObrigacao, dr, alias);
            IcmsStSaidaOutraUfCodObrigacao = SqlFunction.getIndex(() =>IcmsStSaidaOutraUfCodObrigacao, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() =>DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() =>Status, dr, alias);
        }

		public override void buildIndexJoin(SqlDataReader dr, string alias = null){
            buildIndex(dr, alias);
        }
        #endregion        

		#region AllFields
        /// <summary>
        /// Select list of the eight columns, qualified by the optional alias. This is the layout
        /// that buildIndex and fill expect from the reader.
        /// </summary>
        public override string allFields(string alias = null){
            return $@"
                {SqlField.get(() =>Ide, alias)},
                {SqlField.get(() =>Filial__Codigo, alias)},
                {SqlField.get(() =>UF, alias)},
                {SqlField.get(() =>IcmsCodObrigacao, alias)},
                {SqlField.get(() =>IcmsStSaidaUfCodObrigacao, alias)},
                {SqlField.get(() =>IcmsStSaidaOutraUfCodObrigacao, alias)},
                {SqlField.get(() =>DataAlteracao, alias)},
                {SqlField.get(() =>Status, alias)}
                ";
        }
        #endregion
    }
}
