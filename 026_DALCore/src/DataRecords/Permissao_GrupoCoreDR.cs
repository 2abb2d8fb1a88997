/*
 * Maps rows of the Permissao_Grupo table to Entity.Permissao_Grupo and back. The int fields do two
 * jobs. Lambdas such as () => Ide hand each field itself, not just its current number, to the Sql
 * helpers. buildIndex then overwrites the same fields with column ordinals found in an open
 * SqlDataReader. fill reads each entity property at its stored ordinal, so buildIndex or
 * buildIndexJoin must run on a reader before fill is used on its rows.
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

    public class Permissao_GrupoCoreDR : DataRecord<Entity.Permissao_Grupo>
    {
        public override string TABLE_NAME { get; } = "Permissao_Grupo";
        public override string TABLE_ALIAS { get; } = "Permissao_Grupo AS Permissao_GrupoCoreDR";
        /// <summary>
        /// Each of these holds a column ordinal once buildIndex has run. Until then all are 0, so
        /// calling fill before buildIndex would read every property from the first column of the
        /// row.
        /// </summary>
        public int Ide = 0;
        /// <summary>
        /// Id is selected by allFields and read by fill and buildIndex. getParameters, allInsert,
        /// allInsertValues and allUpdateValues all leave it out, so this record never writes it.
        /// </summary>
        public int Id = 0;
        public int Codigo = 0;
        public int Nome = 0;
        public int Superusuario = 0;
        public int Acessa_Todas_Filiais = 0;
        public int Padrao = 0;
        public int Data_Alteracao = 0;
        public int Status = 0;
        public int SaveWeb = 0;

        /// <summary>
        /// Key condition on Ide, the same field that the insert and update lists start with.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);
        /// <summary>
        /// Builds one parameter per written column, nine in all, with Id excluded. Each name comes
        /// from the same SqlFilter.get call used in allInsertValues, so every placeholder there has
        /// a parameter here. The SqlDbType must suit the entity property: for example, Ide goes as
        /// UniqueIdentifier and the three flags go as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Permissao_Grupo obj)
        {
            SqlParameter[] __result =  {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Superusuario), SqlDbType.Bit, obj.Superusuario),
                SqlDbParameter.create(SqlFilter.get(() => Acessa_Todas_Filiais), SqlDbType.Bit, obj.Acessa_Todas_Filiais),
                SqlDbParameter.create(SqlFilter.get(() => Padrao), SqlDbType.Bit, obj.Padrao),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
            };
            return __result;
        }
        /// <summary>
        /// Lists the nine written column names. Keep the order in step with allInsertValues, which
        /// lists the same nine fields through SqlFilter.get.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Superusuario)},
                    {SqlField.onlyField(() => Acessa_Todas_Filiais)},
                    {SqlField.onlyField(() => Padrao)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Superusuario)},
                    {SqlFilter.get(() => Acessa_Todas_Filiais)},
                    {SqlFilter.get(() => Padrao)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// Update list that applies equalOnlyField, the helper that also builds PK, to all nine
        /// written fields, including Ide. Id is left out.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Superusuario)},
                    {SqlFilter.equalOnlyField(() => Acessa_Todas_Filiais)},
                    {SqlFilter.equalOnlyField(() => Padrao)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// Builds a new entity on each call, reading every property by the ordinal that buildIndex
        /// stored, so the reader must be on a row. For example, if buildIndex found Nome at ordinal
        /// 3, the Nome field holds 3 and dr.toString(3) supplies the value.
        /// </summary>
        public override Entity.Permissao_Grupo fill(SqlDataReader dr)
        {
            Entity.Permissao_Grupo __result = new Entity.Permissao_Grupo();
            __result.Ide = dr.toGuid(Ide);
            __result.Id = dr.toInt(Id);
            __result.Codigo = dr.toInt(Codigo);
            __result.Nome = dr.toString(Nome);
            __result.Superusuario = dr.toBool(Superusuario);
            __result.Acessa_Todas_Filiais = dr.toBool(Acessa_Todas_Filiais);
            __result.Padrao = dr.toBool(Padrao);
            __result.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            __result.Status = dr.toInt(Status);
            __result.SaveWeb = dr.toBool(SaveWeb);
            return __result;
        }
        public Permissao_Grupo_FilialCoreDR PermissaoGrupoFilialDR = new Permissao_Grupo_FilialCoreDR();
        /// <summary>
        /// Gives the same result as fill and reads no joined columns, in step with buildIndexJoin,
        /// which indexes only this table's columns.
        /// </summary>
        public override Entity.Permissao_Grupo fillJoin(SqlDataReader dr)
        {
            Entity.Permissao_Grupo __result = fill(dr);

            return __result;
        }
        /// <summary>
        /// Looks up each field's column position in dr, passing alias to every lookup. The results
        /// replace the field values, so calling this again with another reader or alias changes
        /// what fill reads afterward.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Superusuario = SqlFunction.getIndex(() => Superusuario, dr, alias);
            Acessa_Todas_Filiais = SqlFunction.getIndex(() => Acessa_Todas_Filiais, dr, alias);
            Padrao = SqlFunction.getIndex(() => Padrao, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }
        /// <summary>
        /// Select list of all ten columns, Id included, each passed through SqlField.get with the
        /// one alias given.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Superusuario, alias)},
                {SqlField.get(() => Acessa_Todas_Filiais, alias)},
                {SqlField.get(() => Padrao, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
    }
}
