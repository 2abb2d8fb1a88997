/*
 * Maps PlanoConta2 entities to and from the PlanoConta2 table. It supplies the column lists,
 * parameter placeholders, update assignments and typed parameters that DataRecord statements need.
 * The integer fields hold column positions, not entity data: buildIndex or buildIndexJoin sets
 * them from the open reader, and fill reads each column at those positions, so a reader must be
 * indexed before it is filled. A nested PlanoConta3CoreDR reads the joined PlanoConta3 columns on
 * the join path.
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
    public class PlanoConta2CoreDR : DataRecord<PlanoConta2>
    {
        public override string TABLE_NAME { get; } = "PlanoConta2";
        /// <summary>
        /// The alias is the class name, so columns qualified with PlanoConta2CoreDR in a query
        /// refer to this table.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "PlanoConta2 AS PlanoConta2CoreDR";
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);

        /// <summary>
        /// Each int field is a position in the current reader for the column of the same name, and
        /// each stays 0 until buildIndex assigns it.
        /// </summary>
        public int Ide;
        public int Codigo;
        public int PlanoConta3__Codigo;
        public int Nome;
        public int Fixo;
        public int DataAlteracao;
        public int Status;
        public int SaveWeb;
        public int PlanoConta3__Ide;
        /// <summary>
        /// This record owns the nested instance, which keeps its own positions for the PlanoConta3
        /// columns; buildIndexJoin indexes it and fillJoin reads through it.
        /// </summary>
        public PlanoConta3CoreDR PlanoConta3DR = new PlanoConta3CoreDR();

        public override SqlParameter[] getParameters(PlanoConta2 obj)
        {
            // Nine parameters in the same order as allInsert; Ide and PlanoConta3__Ide go as
            // UniqueIdentifier and Fixo and SaveWeb as Bit, matching the toGuid and toBool reads
            // in fill.
            var record = new[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),SqlDbParameter.create(SqlFilter.get(() => PlanoConta3__Codigo), SqlDbType.Int, obj.PlanoConta3__Codigo),SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),SqlDbParameter.create(SqlFilter.get(() => Fixo), SqlDbType.Bit, obj.Fixo),SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),SqlDbParameter.create(SqlFilter.get(() => PlanoConta3__Ide), SqlDbType.UniqueIdentifier, obj.PlanoConta3__Ide)
            };
            return record;
        }

        public override string allInsert()
        {
            // The nine entries line up one-to-one with allInsertValues and getParameters, so any
            // added or reordered column must change all three together.
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => PlanoConta3__Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Fixo)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)},
                    {SqlField.onlyField(() => PlanoConta3__Ide)}
                    ";
        }

        public override string allInsertValues()
        {
            // Placeholders come from SqlFilter.get, the same call getParameters uses to name each
            // SqlParameter, and that shared call is what pairs each placeholder with its value.
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => PlanoConta3__Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Fixo)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)},
                    {SqlFilter.get(() => PlanoConta3__Ide)}
                    ";
        }

        public override string allUpdateValues()
        {
            // Every column, Ide included, is written as an assignment from equalOnlyField, the
            // same helper that builds PK.
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => PlanoConta3__Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Fixo)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)},
                    {SqlFilter.equalOnlyField(() => PlanoConta3__Ide)}
                    ";
        }

        public override PlanoConta2 fill(SqlDataReader dr)
        {
            // Before buildIndex runs, every position is 0, so every read here would target the
            // first column.
            var obj = new PlanoConta2();
            obj.Ide = dr.toGuid(Ide);
            obj.Codigo = dr.toInt(Codigo);
            obj.PlanoConta3__Codigo = dr.toInt(PlanoConta3__Codigo);
            obj.Nome = dr.toString(Nome);
            obj.Fixo = dr.toBool(Fixo);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.PlanoConta3__Ide = dr.toGuid(PlanoConta3__Ide);
            return obj;
        }

        public override PlanoConta2 fillJoin(SqlDataReader dr)
        {
            // Both fills read the same row, which relies on buildIndexJoin having indexed this
            // record and PlanoConta3DR against this reader.
            var obj = fill(dr);    
            obj.PlanoConta3 = PlanoConta3DR.fill(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each result overwrites the field, so indexing a reader with a different column
            // layout replaces the previous positions.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            PlanoConta3__Codigo = SqlFunction.getIndex(() => PlanoConta3__Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Fixo = SqlFunction.getIndex(() => Fixo, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            PlanoConta3__Ide = SqlFunction.getIndex(() => PlanoConta3__Ide, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);    
            // The nested record gets the same alias and stores its positions in its own fields.
            PlanoConta3DR.buildIndex(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            // The SELECT list has the same nine columns, in the same order, as the insert list,
            // each qualified by the optional alias.
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => PlanoConta3__Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Fixo, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)},
                {SqlField.get(() => PlanoConta3__Ide, alias)}
                ";
        }
    }
}
