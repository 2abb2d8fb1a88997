/*
 * Maps CentroCusto entities to and from a SQL Server table through the DataRecord base class.
 * Reading takes two steps: buildIndex resolves each column's ordinal in a reader, with an optional
 * alias, and stores it in the matching int field. After that, fill turns each row into a
 * CentroCusto using those ordinals. Writing goes the other way: allInsert, allInsertValues and
 * allUpdateValues produce SQL fragments, and getParameters supplies the matching values. All four
 * must list the same seven columns in the same order. Id is selected and read but never written.
 */
using Entity;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util;
using Util.Extensions;
using System.Data;
using System.Linq.Expressions;
using System;
namespace DALCore.DataRecords  {
    /// <summary>
    /// The index fields are per-reader state, so an instance's ordinals belong to the last reader
    /// passed to buildIndex.
    /// </summary>
    public class CentroCustoCoreDR : DataRecord<CentroCusto>  {
        #region Indexes
        /// <summary>
        /// Each int in this region is a column ordinal set by buildIndex, not a value of the
        /// entity; until buildIndex runs, every one is 0.
        /// </summary>
        public int Ide;
        public int Id;
        public int Codigo;
        public int Nome;
        public int Inativo;
        public int DataAlteracao;
        public int Status;
        public int SaveWeb;
        #endregion Indexes
        #region Fields
        /// <summary>
        /// The key condition is built from Ide alone, so Id plays no part in locating a row.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }
        #endregion Fields
        #region Methods
        /// <summary>
        /// Returns seven parameters, one per written column, each typed to match the entity: Ide as
        /// uniqueidentifier, Inativo and SaveWeb as bit. Id has no parameter, which matches its
        /// absence from the insert and update lists.
        /// </summary>
        public override SqlParameter[] getParameters(CentroCusto obj) {
            SqlParameter[] pars = new SqlParameter[] { 
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Inativo), SqlDbType.Bit, obj.Inativo),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
            };
            return pars;
        }
        /// <summary>
        /// This is the column list for an INSERT; its order and membership must stay aligned with
        /// allInsertValues and getParameters.
        /// </summary>
        public override string allInsert() {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Inativo)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }
        public override string allInsertValues() {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Inativo)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// This is the assignment list for an UPDATE; Ide is included even though PK also filters
        /// on it.
        /// </summary>
        public override string allUpdateValues() {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Inativo)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// Depends on buildIndex having run against this same reader: each index field picks the
        /// column for one property, and the dr extension converts its value.
        /// </summary>
        public override CentroCusto fill(SqlDataReader dr){
            CentroCusto CentroCusto = new CentroCusto();
            CentroCusto.Ide = dr.toGuid(Ide);
            CentroCusto.Id = dr.toInt(Id);
            CentroCusto.Codigo = dr.toInt(Codigo);
            CentroCusto.Nome = dr.toString(Nome);
            CentroCusto.Inativo = dr.toBool(Inativo);
            CentroCusto.DataAlteracao = dr.toDateTime(DataAlteracao);
            CentroCusto.Status = dr.toInt(Status);
            CentroCusto.SaveWeb = dr.toBool(SaveWeb);
            return CentroCusto;
        }    
        /// <summary>
        /// No joined tables are read, so a join row yields the same entity as fill.
        /// </summary>
        public override CentroCusto fillJoin(SqlDataReader dr){ 
            CentroCusto CentroCusto = fill(dr);
            return CentroCusto;
        }
        /// <summary>
        /// The alias is passed unchanged to every lookup; allFields accepts the same optional alias
        /// when it builds the select list.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null) {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
            buildIndex(dr, alias);
        }
        /// <summary>
        /// Selects all eight columns including Id, unlike the write methods, which cover seven.
        /// </summary>
        public override string allFields(string alias = null) {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Inativo, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
        #endregion Methods
        #region DbConfig
        /// <summary>
        /// TABLE_ALIAS gives the table the alias CentroCustoCoreDR for queries that refer to its
        /// columns through that alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "CentroCusto";
        public override string TABLE_ALIAS { get; } = "CentroCusto AS CentroCustoCoreDR";
        #endregion DbConfig
    }
}
