/*
 * Keeps the column positions for the ProdutoImendes table, which holds a product key, send,
 * inclusion and return dates, an int IdImendes, a bit flag and a return reason. The positions are
 * used to build SQL text, bind parameters and read rows. On the read path, a query built from
 * allFields is run, buildIndex stores each column's position, and fill reads rows through them. On
 * the write path, getParameters binds values under the names used by allInsertValues and
 * allUpdateValues, and PK matches on Ide. The int fields are shared by every method and are
 * overwritten by each buildIndex call.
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
    /// Maps the ProdutoImendes table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class ProdutoImendesCoreDR : DataRecord<Entity.ProdutoImendes>
    {
        /// <summary>
        /// Key column: PK matches on it, and it is also written on insert and update.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Read by buildIndex, fill and allFields but absent from every write list, so it is only
        /// read back.
        /// </summary>
        public int Id;
        /// <summary>
        /// Product foreign key, bound as UniqueIdentifier and read with toGuid.
        /// </summary>
        public int Produto__Ide;
        /// <summary>
        /// DataEnvio, DataInclusao and DataDevolucao are each bound as DateTime and read with
        /// toDateTime, like DataAlteracao.
        /// </summary>
        public int DataEnvio;
        public int DataInclusao;
        public int DataDevolucao;
        /// <summary>
        /// An int column separate from Id: IdImendes is bound on insert and update, while Id is
        /// not.
        /// </summary>
        public int IdImendes;
        /// <summary>
        /// Bound as SqlDbType.Bit and read with toBool, so the entity holds a true/false flag and
        /// the column holds 0 or 1.
        /// </summary>
        public int TipoRefeicao;
        /// <summary>
        /// Text column, bound as VarChar and read with toString.
        /// </summary>
        public int MotivoDevolucao;
        public int DataAlteracao;
        public int Status;

        /// <summary>
        /// Key-equality fragment built from the same Ide member that getParameters binds.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds ten parameters, one per written column (every field except Id). Each type must
        /// fit the entity value it carries, for example Bit for the TipoRefeicao flag.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.ProdutoImendes obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
            SqlDbParameter.create(SqlFilter.get(() => DataEnvio), SqlDbType.DateTime, obj.DataEnvio),
            SqlDbParameter.create(SqlFilter.get(() => DataInclusao), SqlDbType.DateTime, obj.DataInclusao),
            SqlDbParameter.create(SqlFilter.get(() => DataDevolucao), SqlDbType.DateTime, obj.DataDevolucao),
            SqlDbParameter.create(SqlFilter.get(() => IdImendes), SqlDbType.Int, obj.IdImendes),
            SqlDbParameter.create(SqlFilter.get(() => TipoRefeicao), SqlDbType.Bit, obj.TipoRefeicao),
            SqlDbParameter.create(SqlFilter.get(() => MotivoDevolucao), SqlDbType.VarChar, obj.MotivoDevolucao),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Column list for an INSERT. Its order and count must match allInsertValues, because SQL
        /// pairs the two lists by position.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Produto__Ide)},
                    {SqlField.onlyField(() => DataEnvio)},
                    {SqlField.onlyField(() => DataInclusao)},
                    {SqlField.onlyField(() => DataDevolucao)},
                    {SqlField.onlyField(() => IdImendes)},
                    {SqlField.onlyField(() => TipoRefeicao)},
                    {SqlField.onlyField(() => MotivoDevolucao)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// VALUES placeholders in the order of allInsert, each resolved by the same-named parameter
        /// from getParameters.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Produto__Ide)},
                    {SqlFilter.get(() => DataEnvio)},
                    {SqlFilter.get(() => DataInclusao)},
                    {SqlFilter.get(() => DataDevolucao)},
                    {SqlFilter.get(() => IdImendes)},
                    {SqlFilter.get(() => TipoRefeicao)},
                    {SqlFilter.get(() => MotivoDevolucao)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Column = parameter pairs for the SET list, Ide included. PK picks the row.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Produto__Ide)},
                    {SqlFilter.equalOnlyField(() => DataEnvio)},
                    {SqlFilter.equalOnlyField(() => DataInclusao)},
                    {SqlFilter.equalOnlyField(() => DataDevolucao)},
                    {SqlFilter.equalOnlyField(() => IdImendes)},
                    {SqlFilter.equalOnlyField(() => TipoRefeicao)},
                    {SqlFilter.equalOnlyField(() => MotivoDevolucao)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "ProdutoImendes";
        /// <summary>
        /// Uses the class name as the table alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ProdutoImendes AS ProdutoImendesCoreDR";

        /// <summary>
        /// Reads all 11 columns of the current row into a new entity, through the positions from
        /// buildIndex. Fields that were never indexed stay 0 and point at the first column.
        /// </summary>
        public override Entity.ProdutoImendes fill(SqlDataReader dr)
        {
            Entity.ProdutoImendes __entity = new Entity.ProdutoImendes();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Produto__Ide = dr.toGuid(Produto__Ide);
            __entity.DataEnvio = dr.toDateTime(DataEnvio);
            __entity.DataInclusao = dr.toDateTime(DataInclusao);
            __entity.DataDevolucao = dr.toDateTime(DataDevolucao);
            __entity.IdImendes = dr.toInt(IdImendes);
            __entity.TipoRefeicao = dr.toBool(TipoRefeicao);
            __entity.MotivoDevolucao = dr.toString(MotivoDevolucao);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// No nested records, so a join read equals a plain read.
        /// </summary>
        public override Entity.ProdutoImendes fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Stores each column's position in the current result set, under the optional alias.
        /// Example: if Produto__Ide is the third selected column, this field becomes 2. Run it once
        /// per result set, before fill.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Produto__Ide = SqlFunction.getIndex(() => this.Produto__Ide, dr, alias);
            this.DataEnvio = SqlFunction.getIndex(() => this.DataEnvio, dr, alias);
            this.DataInclusao = SqlFunction.getIndex(() => this.DataInclusao, dr, alias);
            this.DataDevolucao = SqlFunction.getIndex(() => this.DataDevolucao, dr, alias);
            this.IdImendes = SqlFunction.getIndex(() => this.IdImendes, dr, alias);
            this.TipoRefeicao = SqlFunction.getIndex(() => this.TipoRefeicao, dr, alias);
            this.MotivoDevolucao = SqlFunction.getIndex(() => this.MotivoDevolucao, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        /// <summary>
        /// No joined tables, so the join index is the plain index.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Select list of all 11 columns. Give it the same alias as buildIndex so the looked-up
        /// names match.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Produto__Ide, alias)},
                {SqlField.get(() => DataEnvio, alias)},
                {SqlField.get(() => DataInclusao, alias)},
                {SqlField.get(() => DataDevolucao, alias)},
                {SqlField.get(() => IdImendes, alias)},
                {SqlField.get(() => TipoRefeicao, alias)},
                {SqlField.get(() => MotivoDevolucao, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
