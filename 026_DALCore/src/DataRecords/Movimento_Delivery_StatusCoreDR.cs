/*
 * Maps rows of the Movimento_Delivery_Status table to Entity.Movimento_Delivery_Status and back.
 * To write, getParameters builds typed parameters named by the same SqlFilter.get calls that
 * allInsertValues emits as placeholders, while allInsert lists the matching columns in the same
 * order. To read, allFields builds the select list, buildIndex stores each column's ordinal in the
 * int field of the same name, and fill turns the current reader row into an entity through those
 * ordinals. buildIndex must therefore run on a reader before fill is called on it.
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
    /// Maps the Movimento_Delivery_Status table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class Movimento_Delivery_StatusCoreDR : DataRecord<Entity.Movimento_Delivery_Status>
    {
        /// <summary>
        /// Every SQL helper below receives a lambda that refers to one of these fields, so renaming
        /// a field changes every reference this record makes to that column.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is selected, indexed and read into the entity, but it is absent from getParameters,
        /// allInsert, allInsertValues and allUpdateValues, so this record never writes it.
        /// </summary>
        public int Id;
        public int Movimento__Ide;
        public int Status_Delivery;
        public int Data;
        public int Data_Alteracao;
        public int Status;

        // The movement (order) whose delivery status this is.
        public MovimentoCoreDR MovimentoDR = new MovimentoCoreDR();
        public int PendenteIfood;
        public int CodigoTelriBex;

        /// <summary>
        /// Rows are identified by Ide alone, written in the same equality form that allUpdateValues
        /// uses for each column.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// The SqlDbType of each parameter matches the reader helper fill uses for that column:
        /// UniqueIdentifier with toGuid, Int with toInt, DateTime with toDateTime and Bit with
        /// toBool. A column type change has to be made in both places.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Movimento_Delivery_Status obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Movimento__Ide), SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Status_Delivery), SqlDbType.Int, obj.Status_Delivery),
            SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
            SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => PendenteIfood), SqlDbType.Bit, obj.PendenteIfood),
            SqlDbParameter.create(SqlFilter.get(() => CodigoTelriBex), SqlDbType.Int, obj.CodigoTelriBex),
        };

        /// <summary>
        /// INSERT pairs columns with values by position, so this list and allInsertValues must keep
        /// the same eight entries in the same order.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Movimento__Ide)},
                    {SqlField.onlyField(() => Status_Delivery)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => PendenteIfood)},
                    {SqlField.onlyField(() => CodigoTelriBex)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Movimento__Ide)},
                    {SqlFilter.get(() => Status_Delivery)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => PendenteIfood)},
                    {SqlFilter.get(() => CodigoTelriBex)}
                    ";

        /// <summary>
        /// Assigns the same eight columns that allInsert writes, Ide included and Id left out.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Movimento__Ide)},
                    {SqlFilter.equalOnlyField(() => Status_Delivery)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => PendenteIfood)},
                    {SqlFilter.equalOnlyField(() => CodigoTelriBex)}
                    ";

        public override string TABLE_NAME { get; } = "Movimento_Delivery_Status";
        public override string TABLE_ALIAS { get; } = "Movimento_Delivery_Status AS Movimento_Delivery_StatusCoreDR";

        /// <summary>
        /// Reads by the stored ordinals, not by column name. Before buildIndex runs, every int
        /// field is still 0, so each property would be read from the first column of the row.
        /// </summary>
        public override Entity.Movimento_Delivery_Status fill(SqlDataReader dr)
        {
            Entity.Movimento_Delivery_Status __entity = new Entity.Movimento_Delivery_Status();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Movimento__Ide = dr.toGuid(Movimento__Ide);
            __entity.Status_Delivery = dr.toInt(Status_Delivery);
            __entity.Data = dr.toDateTime(Data);
            __entity.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            __entity.Status = dr.toInt(Status);
            __entity.PendenteIfood = dr.toBool(PendenteIfood);
            __entity.CodigoTelriBex = dr.toInt(CodigoTelriBex);
            return __entity;
        }

        /// <summary>
        /// Joined reads use the same mapping, because buildIndexJoin has already passed the alias
        /// through to buildIndex.
        /// </summary>
        public override Entity.Movimento_Delivery_Status fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Call this once per reader, before fill. It takes the same optional alias argument as
        /// allFields.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Movimento__Ide = SqlFunction.getIndex(() => this.Movimento__Ide, dr, alias);
            this.Status_Delivery = SqlFunction.getIndex(() => this.Status_Delivery, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex(() => this.Data_Alteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.PendenteIfood = SqlFunction.getIndex(() => this.PendenteIfood, dr, alias);
            this.CodigoTelriBex = SqlFunction.getIndex(() => this.CodigoTelriBex, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Selects nine columns, Id included, while only eight are written. Each SqlField.get call
        /// receives the optional alias.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Movimento__Ide, alias)},
                {SqlField.get(() => Status_Delivery, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => PendenteIfood, alias)},
                {SqlField.get(() => CodigoTelriBex, alias)}
                ";
    }
}
