/*
 * Maps CliForTabelaPrecoPadrao entities to the CliForTabelaPrecoPadrao table and can also read a
 * joined price-table record from the same row. buildIndex stores column positions in the int
 * fields, and fill reads with them. The join variants do the same for the nested TabelaPrecoCoreDR
 * instance, so buildIndexJoin must run before fillJoin. Writes build parameters, column lists and
 * SET pairs from the same field expressions. Id gets a parameter but no insert or update column.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;
namespace DALCore.DataRecords
{
    public class CliForTabelaPrecoPadraoCoreDR : DataRecord<CliForTabelaPrecoPadrao>
    {
        /// <summary>
        /// Each field holds a reader column position that buildIndex assigns. Its lambda also gives
        /// the SQL helpers the column name.
        /// </summary>
        public int Ide;
        public int Id;
        public int CliFor__Ide;
        public int TabelaPreco__Ide;
        public int Margem;
        public int DataAlteracao;
        public int Status;

        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        public override string TABLE_NAME => "CliForTabelaPrecoPadrao";
        public override string TABLE_ALIAS => "CliForTabelaPrecoPadrao AS CliForTabelaPrecoPadraoCoreDR";
        /// <summary>
        /// The nested record keeps its own column positions for the joined price-table columns.
        /// Those positions are valid only for the reader passed to buildIndexJoin.
        /// </summary>
        public TabelaPrecoCoreDR TabelaPrecoDR = new TabelaPrecoCoreDR();
        /// <summary>
        /// Gives seven parameters, Id included. The insert and update strings below name only six
        /// columns, so the Id parameter has no placeholder there.
        /// </summary>
        public override SqlParameter[] getParameters(CliForTabelaPrecoPadrao obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Id), System.Data.SqlDbType.Int, obj.Id),
            SqlDbParameter.create(SqlFilter.get(() => CliFor__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.CliFor__Ide),
            SqlDbParameter.create(SqlFilter.get(() => TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.TabelaPreco__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Margem), System.Data.SqlDbType.Decimal, obj.Margem),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Paired by position with allInsertValues. Both lists must keep the same six entries in
        /// the same order.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => CliFor__Ide)},
                    {SqlField.onlyField(() => TabelaPreco__Ide)},
                    {SqlField.onlyField(() => Margem)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => CliFor__Ide)},
                    {SqlFilter.get(() => TabelaPreco__Ide)},
                    {SqlFilter.get(() => Margem)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Builds SET pairs for the six written columns. Id is not updated.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => CliFor__Ide)},
                    {SqlFilter.equalOnlyField(() => TabelaPreco__Ide)},
                    {SqlFilter.equalOnlyField(() => Margem)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        /// <summary>
        /// Needs buildIndex to have run on the same reader. Otherwise each field is 0, and every
        /// property is read from position 0.
        /// </summary>
        public override CliForTabelaPrecoPadrao fill(SqlDataReader dr) => new CliForTabelaPrecoPadrao()
        {
            Ide = dr.toGuid(Ide),
            Id = dr.toInt(Id),
            CliFor__Ide = dr.toGuid(CliFor__Ide),
            TabelaPreco__Ide = dr.toGuid(TabelaPreco__Ide),
            Margem = dr.toDecimal(Margem),
            DataAlteracao = dr.toDateTime(DataAlteracao),
            Status = dr.toInt(Status),
        };

        public override CliForTabelaPrecoPadrao fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            // Reads the same row a second time through the nested record, using the positions it
            // found in buildIndexJoin.
            obj.TabelaPreco = TabelaPrecoDR.fill(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            CliFor__Ide = SqlFunction.getIndex(() => CliFor__Ide, dr, alias);
            TabelaPreco__Ide = SqlFunction.getIndex(() => TabelaPreco__Ide, dr, alias);
            Margem = SqlFunction.getIndex(() => Margem, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            // This call passes no alias, so the nested positions are looked up without the alias
            // used for this record's own columns.
            TabelaPrecoDR.buildIndex(dr);
        }

        /// <summary>
        /// Lists only this table's seven columns. The select must add the price-table columns
        /// itself for the join path to find them.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => CliFor__Ide, alias)},
                {SqlField.get(() => TabelaPreco__Ide, alias)},
                {SqlField.get(() => Margem, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
