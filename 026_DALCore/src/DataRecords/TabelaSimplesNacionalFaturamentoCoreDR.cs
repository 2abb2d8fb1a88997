/*
 * Maps one row between Entity.TabelaSimplesNacionalFaturamento and SQL Server: a row keyed by Ide
 * with a date, a branch code, three decimal amounts, a change date and a status. buildIndex stores
 * each column's ordinal in the matching int field, and fill reads the row through them, so
 * buildIndex must run on a reader before fill. PK, the SQL-text members and getParameters all name
 * fields through SqlField and SqlFilter on the same members, so their names agree. Id is read by
 * fill but written by none of them.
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
    /// Maps the TabelaSimplesNacionalFaturamento table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class TabelaSimplesNacionalFaturamentoCoreDR : DataRecord<Entity.TabelaSimplesNacionalFaturamento>
    {
        public int Ide;
        /// <summary>
        /// Id is only read. It is absent from getParameters, allInsert, allInsertValues and
        /// allUpdateValues, so its value only ever comes from the reader row.
        /// </summary>
        public int Id;
        public int Data;
        public int Filial__Codigo;
        public int FaturamentoProduto;
        public int FaturamentoServico;
        public int FaturamentoTotal;
        public int DataAlteracao;
        public int Status;

        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Eight parameters, one per written field. FaturamentoTotal is passed as obj holds it and
        /// is not summed here from the product and service amounts.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.TabelaSimplesNacionalFaturamento obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
            SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
            SqlDbParameter.create(SqlFilter.get(() => FaturamentoProduto), SqlDbType.Decimal, obj.FaturamentoProduto),
            SqlDbParameter.create(SqlFilter.get(() => FaturamentoServico), SqlDbType.Decimal, obj.FaturamentoServico),
            SqlDbParameter.create(SqlFilter.get(() => FaturamentoTotal), SqlDbType.Decimal, obj.FaturamentoTotal),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Keep this in the same order as allInsertValues, since the insert's column and value
        /// lists pair up by position.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => Filial__Codigo)},
                    {SqlField.onlyField(() => FaturamentoProduto)},
                    {SqlField.onlyField(() => FaturamentoServico)},
                    {SqlField.onlyField(() => FaturamentoTotal)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => Filial__Codigo)},
                    {SqlFilter.get(() => FaturamentoProduto)},
                    {SqlFilter.get(() => FaturamentoServico)},
                    {SqlFilter.get(() => FaturamentoTotal)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// SET list for an update, with Ide included; the key condition itself comes from PK.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => FaturamentoProduto)},
                    {SqlFilter.equalOnlyField(() => FaturamentoServico)},
                    {SqlFilter.equalOnlyField(() => FaturamentoTotal)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "TabelaSimplesNacionalFaturamento";
        /// <summary>
        /// The table name with an alias equal to the class name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "TabelaSimplesNacionalFaturamento AS TabelaSimplesNacionalFaturamentoCoreDR";

        /// <summary>
        /// Creates the entity and reads each column through its stored ordinal. A field that
        /// buildIndex never resolved keeps ordinal 0, so Status, for example, would be read with
        /// toInt from whatever column comes first.
        /// </summary>
        public override Entity.TabelaSimplesNacionalFaturamento fill(SqlDataReader dr)
        {
            Entity.TabelaSimplesNacionalFaturamento __entity = new Entity.TabelaSimplesNacionalFaturamento();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Data = dr.toDateTime(Data);
            __entity.Filial__Codigo = dr.toInt(Filial__Codigo);
            __entity.FaturamentoProduto = dr.toDecimal(FaturamentoProduto);
            __entity.FaturamentoServico = dr.toDecimal(FaturamentoServico);
            __entity.FaturamentoTotal = dr.toDecimal(FaturamentoTotal);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// Joined rows use the same ordinals.
        /// </summary>
        public override Entity.TabelaSimplesNacionalFaturamento fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Each getIndex result replaces the previous ordinal, so calling this again with another
        /// reader or alias changes what the next fill reads.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.Filial__Codigo = SqlFunction.getIndex(() => this.Filial__Codigo, dr, alias);
            this.FaturamentoProduto = SqlFunction.getIndex(() => this.FaturamentoProduto, dr, alias);
            this.FaturamentoServico = SqlFunction.getIndex(() => this.FaturamentoServico, dr, alias);
            this.FaturamentoTotal = SqlFunction.getIndex(() => this.FaturamentoTotal, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Select list of all nine fields, Id included, each through SqlField.get with alias.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => Filial__Codigo, alias)},
                {SqlField.get(() => FaturamentoProduto, alias)},
                {SqlField.get(() => FaturamentoServico, alias)},
                {SqlField.get(() => FaturamentoTotal, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
