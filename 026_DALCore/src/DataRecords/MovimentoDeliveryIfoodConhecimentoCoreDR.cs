/*
 * Maps one row of MovimentoDeliveryIfoodConhecimento to and from an
 * Entity.MovimentoDeliveryIfoodConhecimento. A read takes three steps on one instance. allFields
 * lists the columns for a SELECT, buildIndex looks up each column's ordinal in the returned reader
 * and stores it in the matching int field, and fill reads every value through those stored
 * ordinals. A write goes the other way: allInsert and allInsertValues give the column list and the
 * placeholders, allUpdateValues gives the SET assignments, and getParameters gives the values, all
 * keyed by the same field lambdas. The ordinals live in instance fields, so one instance serves
 * one reader layout at a time.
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
    /// Maps the MovimentoDeliveryIfoodConhecimento table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class MovimentoDeliveryIfoodConhecimentoCoreDR : DataRecord<Entity.MovimentoDeliveryIfoodConhecimento>
    {
        /// <summary>
        /// These fields hold column positions, not data. Each stays 0 until buildIndex runs, so
        /// calling fill before buildIndex would read the first column for every property.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is in allFields, buildIndex and fill but in none of getParameters, allInsert,
        /// allInsertValues or allUpdateValues. Inserts and updates therefore never write it, and it
        /// only comes back from reads.
        /// </summary>
        public int Id;
        public int IdIfood;
        public int CorrelationId;
        public int Tipo;
        public int DataCriacao;
        public int NomeEntregadorIfood;
        public int CodigoEntrega;
        public int DataAlteracao;
        public int Status;

        /// <summary>
        /// The key condition is built on Ide alone, with the same equalOnlyField form that
        /// allUpdateValues uses for each of its assignments.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Each parameter is named by SqlFilter.get on a field, the same call allInsertValues uses
        /// for its placeholders. A new column must be added here and there with the same lambda.
        /// Ide is sent as UniqueIdentifier, the four text columns as VarChar, Tipo and Status as
        /// Int, and both dates as DateTime.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.MovimentoDeliveryIfoodConhecimento obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => IdIfood), SqlDbType.VarChar, obj.IdIfood),
            SqlDbParameter.create(SqlFilter.get(() => CorrelationId), SqlDbType.VarChar, obj.CorrelationId),
            SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
            SqlDbParameter.create(SqlFilter.get(() => DataCriacao), SqlDbType.DateTime, obj.DataCriacao),
            SqlDbParameter.create(SqlFilter.get(() => NomeEntregadorIfood), SqlDbType.VarChar, obj.NomeEntregadorIfood),
            SqlDbParameter.create(SqlFilter.get(() => CodigoEntrega), SqlDbType.VarChar, obj.CodigoEntrega),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// SQL pairs this column list by position with allInsertValues, so both must keep the same
        /// nine fields in the same order.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => IdIfood)},
                    {SqlField.onlyField(() => CorrelationId)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => DataCriacao)},
                    {SqlField.onlyField(() => NomeEntregadorIfood)},
                    {SqlField.onlyField(() => CodigoEntrega)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// Uses the same SqlFilter.get names as getParameters, so each placeholder finds its
        /// parameter; Id has none.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => IdIfood)},
                    {SqlFilter.get(() => CorrelationId)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => DataCriacao)},
                    {SqlFilter.get(() => NomeEntregadorIfood)},
                    {SqlFilter.get(() => CodigoEntrega)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// The UPDATE assignments include Ide itself, and Id is left out as it is in the insert
        /// lists.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => IdIfood)},
                    {SqlFilter.equalOnlyField(() => CorrelationId)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => DataCriacao)},
                    {SqlFilter.equalOnlyField(() => NomeEntregadorIfood)},
                    {SqlFilter.equalOnlyField(() => CodigoEntrega)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "MovimentoDeliveryIfoodConhecimento";
        public override string TABLE_ALIAS { get; } = "MovimentoDeliveryIfoodConhecimento AS MovimentoDeliveryIfoodConhecimentoCoreDR";

        /// <summary>
        /// Builds a new entity from the reader's current row, converting each column at the ordinal
        /// buildIndex stored with toGuid, toInt, toString or toDateTime to match the property type.
        /// </summary>
        public override Entity.MovimentoDeliveryIfoodConhecimento fill(SqlDataReader dr)
        {
            Entity.MovimentoDeliveryIfoodConhecimento __entity = new Entity.MovimentoDeliveryIfoodConhecimento();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.IdIfood = dr.toString(IdIfood);
            __entity.CorrelationId = dr.toString(CorrelationId);
            __entity.Tipo = dr.toInt(Tipo);
            __entity.DataCriacao = dr.toDateTime(DataCriacao);
            __entity.NomeEntregadorIfood = dr.toString(NomeEntregadorIfood);
            __entity.CodigoEntrega = dr.toString(CodigoEntrega);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// This record has no nested records, so a joined read is the same as a plain one.
        /// </summary>
        public override Entity.MovimentoDeliveryIfoodConhecimento fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Overwrites every ordinal from the reader's columns. The alias goes on to getIndex just
        /// as allFields passes it to SqlField.get, so a SELECT built with allFields(alias) is
        /// indexed with buildIndex(dr, alias).
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.IdIfood = SqlFunction.getIndex(() => this.IdIfood, dr, alias);
            this.CorrelationId = SqlFunction.getIndex(() => this.CorrelationId, dr, alias);
            this.Tipo = SqlFunction.getIndex(() => this.Tipo, dr, alias);
            this.DataCriacao = SqlFunction.getIndex(() => this.DataCriacao, dr, alias);
            this.NomeEntregadorIfood = SqlFunction.getIndex(() => this.NomeEntregadorIfood, dr, alias);
            this.CodigoEntrega = SqlFunction.getIndex(() => this.CodigoEntrega, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// SELECT list of all ten columns, Id included, each passed through SqlField.get with the
        /// optional alias.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => IdIfood, alias)},
                {SqlField.get(() => CorrelationId, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => DataCriacao, alias)},
                {SqlField.get(() => NomeEntregadorIfood, alias)},
                {SqlField.get(() => CodigoEntrega, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
