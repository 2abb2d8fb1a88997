/*
 * Maps rows of Permissao_Grupo_Filial to Entity.Permissao_Grupo_Filial, which pairs Grupo__Ide
 * with Filial__Codigo, and can also fill the related Filial from the same row. As in the group
 * record, the int fields first name columns for the Sql helpers and, after buildIndex, hold the
 * reader ordinals that fill uses. The join path adds a FilialCoreDR. buildIndexJoin indexes both
 * records on one reader, and fillJoin reads both entities from the current row, so buildIndexJoin
 * has to run before fillJoin.
 */
namespace DALCore.DataRecords
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Util;
    using Util.Extensions;

    public class Permissao_Grupo_FilialCoreDR : DataRecord<Entity.Permissao_Grupo_Filial>
    {
        public override string TABLE_NAME { get; } = "Permissao_Grupo_Filial";
        public override string TABLE_ALIAS { get; } = "Permissao_Grupo_Filial AS Permissao_Grupo_FilialCoreDR";
        /// <summary>
        /// These hold ordinals after buildIndex. Before that they are 0, which would make fill read
        /// every property from column 0.
        /// </summary>
        public int Ide = 0;
        /// <summary>
        /// Id is selected and read but left out of the parameter, insert and update lists, so this
        /// record never writes it.
        /// </summary>
        public int Id = 0;
        public int Grupo__Ide = 0;
        public int Filial__Codigo = 0;
        public int Data_Alteracao = 0;
        public int Status = 0;
        public int Apenas_Relatorio = 0;
        public int SaveWeb = 0;

        /// <summary>
        /// Key condition on Ide. If equalOnlyField returns null, PK becomes an empty string rather
        /// than null.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide) ?? "";
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);
        /// <summary>
        /// Builds seven parameters, with Id excluded. Grupo__Ide goes as UniqueIdentifier like Ide,
        /// and the names come from the same SqlFilter.get calls used in allInsertValues.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Permissao_Grupo_Filial obj)
        {
            SqlParameter[] __result =  {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Grupo__Ide), SqlDbType.UniqueIdentifier, obj.Grupo__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Apenas_Relatorio), SqlDbType.Bit, obj.Apenas_Relatorio),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
            };
            return __result;
        }
        /// <summary>
        /// Seven column names in the order that allInsertValues repeats. A column added to one list
        /// needs the same position in the other and a matching parameter in getParameters.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Grupo__Ide)},
                    {SqlField.onlyField(() => Filial__Codigo)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Apenas_Relatorio)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Grupo__Ide)},
                    {SqlFilter.get(() => Filial__Codigo)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Apenas_Relatorio)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// Update list covering all seven written fields, including the key Ide.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Grupo__Ide)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Apenas_Relatorio)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// Reads only this table's columns and does not touch Filial. Only fillJoin sets Filial.
        /// </summary>
        public override Entity.Permissao_Grupo_Filial fill(SqlDataReader dr)
        {
            Entity.Permissao_Grupo_Filial __result = new Entity.Permissao_Grupo_Filial();
            __result.Ide = dr.toGuid(Ide);
            __result.Id = dr.toInt(Id);
            __result.Grupo__Ide = dr.toGuid(Grupo__Ide);
            __result.Filial__Codigo = dr.toInt(Filial__Codigo);
            __result.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            __result.Status = dr.toInt(Status);
            __result.Apenas_Relatorio = dr.toBool(Apenas_Relatorio);
            __result.SaveWeb = dr.toBool(SaveWeb);
            return __result;
        }
        /// <summary>
        /// Record for the joined Filial columns. Its fields keep the ordinals set by buildIndexJoin
        /// between calls, like this record's own fields.
        /// </summary>
        public FilialCoreDR FilialDR = new FilialCoreDR();
        /// <summary>
        /// Fills this record, then fills a Filial from the same current row of dr through FilialDR.
        /// Both steps depend on buildIndexJoin having run on this reader.
        /// </summary>
        public override Entity.Permissao_Grupo_Filial fillJoin(SqlDataReader dr)
        {
            Entity.Permissao_Grupo_Filial __result = fill(dr);
            __result.Filial = FilialDR.fill(dr);
            return __result;
        }
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Grupo__Ide = SqlFunction.getIndex(() => Grupo__Ide, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Apenas_Relatorio = SqlFunction.getIndex(() => Apenas_Relatorio, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        /// <summary>
        /// Indexes this table with alias, then indexes FilialDR with no alias. The Filial columns
        /// are therefore looked up with a null alias, while this table's columns use whatever alias
        /// was passed.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            FilialDR.buildIndex(dr);
        }
        /// <summary>
        /// Select list of the eight columns of this table only. The Filial columns that fillJoin
        /// reads are not included here.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Grupo__Ide, alias)},
                {SqlField.get(() => Filial__Codigo, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Apenas_Relatorio, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
    }
}
