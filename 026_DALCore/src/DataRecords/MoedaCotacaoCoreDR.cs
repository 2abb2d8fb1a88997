/*
 * Maps rows of the MoedaCotacao table to Entity.MoedaCotacao objects and back. The int fields
 * store column ordinals that buildIndex looks up in a SqlDataReader and fill reads through, so
 * buildIndex must run first on each reader. Writes use getParameters together with the insert and
 * update lists, which cover seven columns in one shared order. Id is read but never written.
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
    /// Maps the MoedaCotacao table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class MoedaCotacaoCoreDR : DataRecord<Entity.MoedaCotacao>
    {
        /// <summary>
        /// Ordinal of Ide, the column PK filters on. It is 0 until buildIndex runs.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Read-only: Id has no parameter and no insert or update entry.
        /// </summary>
        public int Id;
        public int Data;
        /// <summary>
        /// MoedaTo__Code comes before MoedaFrom__Code in every list. The insert lists are matched
        /// by position, so that order has to stay the same in all of them.
        /// </summary>
        public int MoedaTo__Code;
        public int MoedaFrom__Code;
        /// <summary>
        /// Rate is sent as Decimal and read with toDecimal.
        /// </summary>
        public int Rate;
        public int DataAlteracao;
        public int Status;

        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Seven parameters, all mapped columns except Id. Each parameter name is the SqlFilter.get
        /// text that allInsertValues also emits, which is how the placeholders find their values.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.MoedaCotacao obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
            SqlDbParameter.create(SqlFilter.get(() => MoedaTo__Code), SqlDbType.VarChar, obj.MoedaTo__Code),
            SqlDbParameter.create(SqlFilter.get(() => MoedaFrom__Code), SqlDbType.VarChar, obj.MoedaFrom__Code),
            SqlDbParameter.create(SqlFilter.get(() => Rate), SqlDbType.Decimal, obj.Rate),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// INSERT column list, paired by position with allInsertValues.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => MoedaTo__Code)},
                    {SqlField.onlyField(() => MoedaFrom__Code)},
                    {SqlField.onlyField(() => Rate)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => MoedaTo__Code)},
                    {SqlFilter.get(() => MoedaFrom__Code)},
                    {SqlFilter.get(() => Rate)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// UPDATE assignments for the seven written columns. Ide is included with the same
        /// equalOnlyField text PK uses.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => MoedaTo__Code)},
                    {SqlFilter.equalOnlyField(() => MoedaFrom__Code)},
                    {SqlFilter.equalOnlyField(() => Rate)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "MoedaCotacao";
        public override string TABLE_ALIAS { get; } = "MoedaCotacao AS MoedaCotacaoCoreDR";

        /// <summary>
        /// Reads the current row through ordinals cached by buildIndex. A reader with a different
        /// column layout would yield the wrong columns.
        /// </summary>
        public override Entity.MoedaCotacao fill(SqlDataReader dr)
        {
            Entity.MoedaCotacao __entity = new Entity.MoedaCotacao();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Data = dr.toDateTime(Data);
            __entity.MoedaTo__Code = dr.toString(MoedaTo__Code);
            __entity.MoedaFrom__Code = dr.toString(MoedaFrom__Code);
            __entity.Rate = dr.toDecimal(Rate);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// No joins are mapped, so this reuses fill.
        /// </summary>
        public override Entity.MoedaCotacao fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Caches the eight ordinals, Id included, for this reader. The alias is passed unchanged
        /// to getIndex, as allFields does.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.MoedaTo__Code = SqlFunction.getIndex(() => this.MoedaTo__Code, dr, alias);
            this.MoedaFrom__Code = SqlFunction.getIndex(() => this.MoedaFrom__Code, dr, alias);
            this.Rate = SqlFunction.getIndex(() => this.Rate, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Read column list of eight entries with the optional alias. These are the columns
        /// buildIndex looks up.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => MoedaTo__Code, alias)},
                {SqlField.get(() => MoedaFrom__Code, alias)},
                {SqlField.get(() => Rate, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
