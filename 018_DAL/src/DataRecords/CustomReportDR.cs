/*
 * Converts CustomReport rows into Entity.CustomReport objects, and objects back into SQL column
 * lists and parameters. To read, a query selects allFields under TABLE_ALIAS, buildIndex runs once
 * on the reader to resolve ordinals, and fill builds one entity per row. To write, the lists from
 * allInsert, allInsertValues or allUpdateValues are paired with getParameters, and PK gives the
 * key condition. Adding a column means adding its field to each list that should carry it.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    /// <summary>
    /// Maps the CustomReport table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class CustomReportDR : DataRecord<Entity.CustomReport>
    {
        public int Ide;
        /// <summary>
        /// Id is read by buildIndex, fill and allFields but left out of getParameters and every
        /// insert and update list, so this record never writes it.
        /// </summary>
        public int Id;
        public int Nome;
        public int ComandoSql;
        /// <summary>
        /// Report holds binary content: it is sent as VarBinary and read back with toByteArray.
        /// </summary>
        public int Report;
        public int DataAlteracao;
        public int Status;

        /// <summary>
        /// PK uses the same equalOnlyField helper as allUpdateValues, applied to Ide alone.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Each parameter is named with SqlFilter.get, the call allInsertValues also uses, so each
        /// value placeholder has a parameter with the same name. There are six parameters, one per
        /// written column; Id gets none.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.CustomReport obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
            SqlDbParameter.create(SqlFilter.get(() => ComandoSql), SqlDbType.VarChar, obj.ComandoSql),
            SqlDbParameter.create(SqlFilter.get(() => Report), SqlDbType.VarBinary, obj.Report),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Lists the written columns in the same order as allInsertValues, and the two must stay
        /// aligned position by position.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => ComandoSql)},
                    {SqlField.onlyField(() => Report)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => ComandoSql)},
                    {SqlFilter.get(() => Report)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Ide is assigned along with the other columns, so an update also sets the key column to
        /// obj.Ide.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => ComandoSql)},
                    {SqlFilter.equalOnlyField(() => Report)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "CustomReport";
        public override string TABLE_ALIAS { get; } = "CustomReport AS CustomReportDR";

        /// <summary>
        /// Each ordinal here must already be set by buildIndex on this reader. Until then every
        /// field holds the int default 0, and each conversion would read the first column.
        /// </summary>
        public override Entity.CustomReport fill(SqlDataReader dr)
        {
            Entity.CustomReport __entity = new Entity.CustomReport();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Nome = dr.toString(Nome);
            __entity.ComandoSql = dr.toString(ComandoSql);
            __entity.Report = dr.toByteArray(Report);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        public override Entity.CustomReport fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// The alias reaches every lookup, so it must match the alias given to allFields when the
        /// select was built.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Nome = SqlFunction.getIndex(() => this.Nome, dr, alias);
            this.ComandoSql = SqlFunction.getIndex(() => this.ComandoSql, dr, alias);
            this.Report = SqlFunction.getIndex(() => this.Report, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Selects all seven columns, Id included; pass the same alias here and to buildIndex.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => ComandoSql, alias)},
                {SqlField.get(() => Report, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
