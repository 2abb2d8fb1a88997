/*
 * Maps TabelaSimplesNacional entities to and from the TabelaSimplesNacional table. It supplies the
 * column lists, parameter placeholders, update assignments and typed parameters that DataRecord
 * statements need. The integer fields hold reader positions set by buildIndex, which fill then
 * uses to read each column, so a reader must be indexed before it is filled. Id is selected,
 * indexed and read, but it is absent from the insert, update and parameter lists, where the other
 * eight columns appear. The record has no joined entity, so both join methods delegate to their
 * plain counterparts.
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
    public class TabelaSimplesNacionalCoreDR : DataRecord<TabelaSimplesNacional>
    {
        public override string TABLE_NAME { get; } = "TabelaSimplesNacional";
        /// <summary>
        /// The alias is the class name, so columns qualified with TabelaSimplesNacionalCoreDR in a
        /// query refer to this table.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "TabelaSimplesNacional AS TabelaSimplesNacionalCoreDR";
        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// These are positions in the current reader, not values, and each is 0 until buildIndex
        /// assigns it.
        /// </summary>
        public int Ide;
        public int Id;
        public int Anexo;
        public int LimiteInferior;
        public int LimiteSuperior;
        public int AliquotaNormal;
        public int ValorReduzir;
        public int DataAlteracao;
        public int Status;

        public override SqlParameter[] getParameters(TabelaSimplesNacional obj)
        {
            // Eight parameters in the order of allInsert, with no parameter for Id; the four
            // amount columns go as Decimal and are read back with toDecimal.
            var record = new[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),SqlDbParameter.create(SqlFilter.get(() => Anexo), SqlDbType.Int, obj.Anexo),SqlDbParameter.create(SqlFilter.get(() => LimiteInferior), SqlDbType.Decimal, obj.LimiteInferior),SqlDbParameter.create(SqlFilter.get(() => LimiteSuperior), SqlDbType.Decimal, obj.LimiteSuperior),SqlDbParameter.create(SqlFilter.get(() => AliquotaNormal), SqlDbType.Decimal, obj.AliquotaNormal),SqlDbParameter.create(SqlFilter.get(() => ValorReduzir), SqlDbType.Decimal, obj.ValorReduzir),SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status)
            };
            return record;
        }

        public override string allInsert()
        {
            // This list must match allInsertValues and getParameters column for column, in the
            // same order.
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Anexo)},
                    {SqlField.onlyField(() => LimiteInferior)},
                    {SqlField.onlyField(() => LimiteSuperior)},
                    {SqlField.onlyField(() => AliquotaNormal)},
                    {SqlField.onlyField(() => ValorReduzir)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";
        }

        public override string allInsertValues()
        {
            // The placeholder names come from the same SqlFilter.get calls that name the
            // parameters in getParameters.
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Anexo)},
                    {SqlFilter.get(() => LimiteInferior)},
                    {SqlFilter.get(() => LimiteSuperior)},
                    {SqlFilter.get(() => AliquotaNormal)},
                    {SqlFilter.get(() => ValorReduzir)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";
        }

        public override string allUpdateValues()
        {
            // Ide is assigned along with the other seven columns, and Id is left out.
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Anexo)},
                    {SqlFilter.equalOnlyField(() => LimiteInferior)},
                    {SqlFilter.equalOnlyField(() => LimiteSuperior)},
                    {SqlFilter.equalOnlyField(() => AliquotaNormal)},
                    {SqlFilter.equalOnlyField(() => ValorReduzir)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";
        }

        public override TabelaSimplesNacional fill(SqlDataReader dr)
        {
            // Id is filled here although no statement built by this record writes it.
            var obj = new TabelaSimplesNacional();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Anexo = dr.toInt(Anexo);
            obj.LimiteInferior = dr.toDecimal(LimiteInferior);
            obj.LimiteSuperior = dr.toDecimal(LimiteSuperior);
            obj.AliquotaNormal = dr.toDecimal(AliquotaNormal);
            obj.ValorReduzir = dr.toDecimal(ValorReduzir);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            return obj;
        }

        public override TabelaSimplesNacional fillJoin(SqlDataReader dr)
        {
            // With no joined entity, the join path returns exactly what fill builds.
            return fill(dr);
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Id's position is looked up here as well, so the reader needs an Id column for this
            // lookup.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Anexo = SqlFunction.getIndex(() => Anexo, dr, alias);
            LimiteInferior = SqlFunction.getIndex(() => LimiteInferior, dr, alias);
            LimiteSuperior = SqlFunction.getIndex(() => LimiteSuperior, dr, alias);
            AliquotaNormal = SqlFunction.getIndex(() => AliquotaNormal, dr, alias);
            ValorReduzir = SqlFunction.getIndex(() => ValorReduzir, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
        }

        /// <summary>
        /// The alias is passed on, so ordinals are looked up with it when the caller supplies one.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            // These nine columns include Id, matching the nine positions that buildIndex looks up,
            // each qualified by the optional alias.
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Anexo, alias)},
                {SqlField.get(() => LimiteInferior, alias)},
                {SqlField.get(() => LimiteSuperior, alias)},
                {SqlField.get(() => AliquotaNormal, alias)},
                {SqlField.get(() => ValorReduzir, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
        }
    }
}
