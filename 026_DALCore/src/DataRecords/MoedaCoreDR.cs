/*
 * Maps the Moeda table to the Moeda entity using the same pattern as the other data records.
 * buildIndex records each column's reader ordinal in the int fields, and fill then reads a row
 * through those ordinals, so buildIndex has to run first for each reader layout. The insert,
 * update and parameter builders all use the same member expressions, which keeps names and
 * placeholders consistent. Id is selected and read, but it is never written.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Data;
using static Util.Extensions.SqlDataReaderExtension;

namespace DALCore.DataRecords
{
    public class MoedaCoreDR : DataRecord<Entity.Moeda>
    {
        public int Ide;
        public int Id;
        public int Codigo;
        public int Nome;
        public int Currency__Code;
        public int DataAlteracao;
        public int Status;
        /// <summary>
        /// Key filter on Ide only. This class does not override DataAlteracaoForSave, so that
        /// member keeps whatever the base class provides.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Codigo, Nome and Currency__Code are all sent as VarChar. Each parameter name matches the
        /// placeholder that SqlFilter.get produces in allInsertValues for the same member.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Moeda obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.VarChar, obj.Codigo),
            SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
            SqlDbParameter.create(SqlFilter.get(() => Currency__Code), SqlDbType.VarChar, obj.Currency__Code),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// These six columns must keep the same order as allInsertValues, since the INSERT pairs
        /// them by position.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Currency__Code)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        public override string allInsertValues() =>
                    $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Currency__Code)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Currency__Code)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "Moeda";
        public override string TABLE_ALIAS { get; } = "Moeda AS MoedaCoreDR";

        /// <summary>
        /// Reads the current row using the ordinals stored by buildIndex. If buildIndex has not
        /// run, every field is still 0 and every read uses column 0.
        /// </summary>
        public override Moeda fill(SqlDataReader dr)
        {
            Moeda __entity = new Moeda();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Codigo = dr.toString(Codigo);
            __entity.Nome = dr.toString(Nome);
            __entity.Currency__Code = dr.toString(Currency__Code);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// Moeda has no join columns, so the join path is simply fill.
        /// </summary>
        public override Moeda fillJoin(SqlDataReader dr)
        {
            Moeda __entity = fill(dr);
            return __entity;
        }

        /// <summary>
        /// Assigns all seven ordinals, including Id, which fill needs even though writes leave it
        /// out.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Codigo = SqlFunction.getIndex(() => this.Codigo, dr, alias);
            this.Nome = SqlFunction.getIndex(() => this.Nome, dr, alias);
            this.Currency__Code = SqlFunction.getIndex(() => this.Currency__Code, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// SELECT list covering the same seven columns that buildIndex resolves, optionally
        /// prefixed with alias.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Currency__Code, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
