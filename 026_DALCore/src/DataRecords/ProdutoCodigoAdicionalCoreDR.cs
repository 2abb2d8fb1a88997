/*
 * Maps ProdutoCodigoAdicional rows between SQL Server and the entity, using ordinal fields the
 * same way ProducaoProdutoCoreDR does. buildIndex stores each column's position in the matching
 * int field, and fill reads a row through those positions. getParameters and the insert and update
 * fragments cover six columns; Id is selected and read but never written. There is no nested
 * record, so fillJoin and buildIndexJoin defer to fill and buildIndex, and DataAlteracaoForSave is
 * not overridden.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class ProdutoCodigoAdicionalCoreDR : DataRecord<ProdutoCodigoAdicional>
    {
        #region Fields
        /// <summary>
        /// Column ordinals, not values; they hold meaning only after buildIndex has run against the
        /// reader being read.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Read by fill and selected by allFields, but absent from the parameters, insert and
        /// update lists.
        /// </summary>
        public int Id;
        public int Produto__Ide;
        public int CodigoAdicional;
        public int CodigoAdicionalOrdenacao;
        public int DataAlteracao;
        public int Status;
        #endregion

        #region Props
        /// <summary>
        /// Key filter on Ide, in the same equality form used for every column in allUpdateValues.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        public override SqlParameter[] getParameters(ProdutoCodigoAdicional obj)
        {
            // Six parameters, with CodigoAdicional and CodigoAdicionalOrdenacao both sent as
            // VarChar. Names come from SqlFilter.get, matching the placeholders in allInsertValues
            // and allUpdateValues.
            var list = new[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => CodigoAdicional), SqlDbType.VarChar, obj.CodigoAdicional),
                SqlDbParameter.create(SqlFilter.get(() => CodigoAdicionalOrdenacao), SqlDbType.VarChar, obj.CodigoAdicionalOrdenacao),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            };
            return list;
        }
        /// <summary>
        /// Pairs position by position with allInsertValues, so both lists must name the same six
        /// columns in the same order.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Produto__Ide)},
                    {SqlField.onlyField(() => CodigoAdicional)},
                    {SqlField.onlyField(() => CodigoAdicionalOrdenacao)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Produto__Ide)},
                    {SqlFilter.get(() => CodigoAdicional)},
                    {SqlFilter.get(() => CodigoAdicionalOrdenacao)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";
        /// <summary>
        /// Assigns every written column, Ide included, from its same-named parameter.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Produto__Ide)},
                    {SqlFilter.equalOnlyField(() => CodigoAdicional)},
                    {SqlFilter.equalOnlyField(() => CodigoAdicionalOrdenacao)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        /// <summary>
        /// Reads the current row by the stored ordinals, so buildIndex must first have run on a
        /// reader with this column layout.
        /// </summary>
        public override ProdutoCodigoAdicional fill(SqlDataReader dr)
        {
            var obj = new ProdutoCodigoAdicional();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.CodigoAdicional = dr.toString(CodigoAdicional);
            obj.CodigoAdicionalOrdenacao = dr.toString(CodigoAdicionalOrdenacao);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            return obj;
        }
        /// <summary>
        /// No related record is loaded, so the joined form returns exactly what fill returns.
        /// </summary>
        public override ProdutoCodigoAdicional fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }
        /// <summary>
        /// Stores the ordinal of each of the seven selected columns. The alias should be the one
        /// passed to allFields.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(()=> Ide, dr, alias);
            Id = SqlFunction.getIndex(()=> Id, dr, alias);
            Produto__Ide = SqlFunction.getIndex(()=> Produto__Ide, dr, alias);
            CodigoAdicional = SqlFunction.getIndex(()=> CodigoAdicional, dr, alias);
            CodigoAdicionalOrdenacao = SqlFunction.getIndex(()=> CodigoAdicionalOrdenacao, dr, alias);
            DataAlteracao = SqlFunction.getIndex(()=> DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(()=> Status, dr, alias);
        }
        /// <summary>
        /// Nothing is joined, so only this record's own ordinals are built, with alias passed
        /// through.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
        }
        /// <summary>
        /// Select list of seven columns: the six written ones plus Id.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Produto__Ide, alias)},
                {SqlField.get(() => CodigoAdicional, alias)},
                {SqlField.get(() => CodigoAdicionalOrdenacao, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
        #endregion

        #region Tables
        public override string TABLE_NAME { get; } = "ProdutoCodigoAdicional";
        /// <summary>
        /// Table name followed by an alias equal to the class name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = $"ProdutoCodigoAdicional AS ProdutoCodigoAdicionalCoreDR";
        #endregion
    }
}
