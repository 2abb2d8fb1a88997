/*
 * Maps rows of the MotivoCancelamento table to Entity.MotivoCancelamento objects and back. Each
 * int field stores a column ordinal, which buildIndex resolves from a SqlDataReader and fill then
 * reads through, so buildIndex has to run first. getParameters supplies the values named in the
 * insert and update lists. Here all seven mapped columns are both read and written, and there is
 * no Id column.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Maps the MotivoCancelamento table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class MotivoCancelamentoCoreDR : DataRecord<Entity.MotivoCancelamento>
    {
        /// <summary>
        /// Ordinal of Ide, the column PK filters on. It stays 0 until buildIndex runs.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Codigo is written as an Int parameter and included in the insert and update lists.
        /// </summary>
        public int Codigo;
        public int Nome;
        public int Tipo;
        /// <summary>
        /// Inativo is a Bit column, sent as Bit and read back with toBool.
        /// </summary>
        public int Inativo;
        public int DataAlteracao;
        public int Status;

        /// <summary>
        /// Equality filter on Ide, built from the member named in the lambda, not from its stored
        /// ordinal.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// One parameter per mapped column, seven in all. The names come from SqlFilter.get, the
        /// same call that writes the VALUES placeholders, so a column added here must also be added
        /// to the three SQL lists.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.MotivoCancelamento obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
            SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
            SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
            SqlDbParameter.create(SqlFilter.get(() => Inativo), SqlDbType.Bit, obj.Inativo),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// INSERT column list, matched by position with allInsertValues.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => Inativo)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => Inativo)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// UPDATE assignments for all seven columns, with Ide using the same equalOnlyField text as
        /// PK.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => Inativo)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "MotivoCancelamento";
        public override string TABLE_ALIAS { get; } = "MotivoCancelamento AS MotivoCancelamentoCoreDR";

        /// <summary>
        /// Reads the current row through the ordinals cached by buildIndex.
        /// </summary>
        public override Entity.MotivoCancelamento fill(SqlDataReader dr)
        {
            Entity.MotivoCancelamento __entity = new Entity.MotivoCancelamento();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Codigo = dr.toInt(Codigo);
            __entity.Nome = dr.toString(Nome);
            __entity.Tipo = dr.toInt(Tipo);
            __entity.Inativo = dr.toBool(Inativo);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// No joined tables, so a join read is a plain fill.
        /// </summary>
        public override Entity.MotivoCancelamento fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Caches the seven ordinals for this reader. The alias is passed to getIndex unchanged, as
        /// allFields does.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Codigo = SqlFunction.getIndex(() => this.Codigo, dr, alias);
            this.Nome = SqlFunction.getIndex(() => this.Nome, dr, alias);
            this.Tipo = SqlFunction.getIndex(() => this.Tipo, dr, alias);
            this.Inativo = SqlFunction.getIndex(() => this.Inativo, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Read column list of seven entries with the optional alias. These are the columns
        /// buildIndex looks up.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Inativo, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
