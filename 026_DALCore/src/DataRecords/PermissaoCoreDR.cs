/*
 * Maps the Permissao table to Entity.Permissao for the DataRecord base, supplying the table name
 * and alias, the insert and update column lists, the parameters and the row reading. The int
 * fields are column ordinals filled by buildIndex, which must run on a reader before fill. Id is
 * selected, indexed and filled, but it is absent from getParameters, allInsert, allInsertValues
 * and allUpdateValues, so it is only ever read. The class also overrides DataAlteracaoForSave with
 * a condition on Data_Alteracao.
 */
using DALCore.Databases;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Entity;
using Util.Extensions;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Each field reaches the SQL helpers as a lambda such as () =&gt; Grupo__Ide, and its int
    /// value is that column's ordinal in the current reader.
    /// </summary>
    public class PermissaoCoreDR : DataRecord<Entity.Permissao>
    {
        public int Ide;
        /// <summary>
        /// Id gets a reader ordinal but has no parameter, so inserts and updates never mention its
        /// column.
        /// </summary>
        public int Id;
        public int Grupo__Ide;
        public int Permissao_Id;
        public int Permissao_Tipo;
        public int Data_Alteracao;
        public int Status;
        public int SaveWeb;

        public override string TABLE_NAME { get; } = "Permissao";
        public override string TABLE_ALIAS { get; } = "Permissao AS PermissaoCoreDR";

        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
        /// <summary>
        /// Built with lessOnlyField rather than the equalOnlyField used by PK and allUpdateValues.
        /// It applies to Data_Alteracao, whose value getParameters sends as DateTime.
        /// </summary>
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => Data_Alteracao); }
        /// <summary>
        /// Builds seven parameters for eight fields, with Id the one left out. SaveWeb goes as Bit
        /// and returns through toBool, while Status, Permissao_Id and Permissao_Tipo go as Int. The
        /// array size must change whenever this list changes.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Permissao obj)
        {
            var Parameters = new SqlParameter[7] {
                    SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Grupo__Ide), SqlDbType.UniqueIdentifier, obj.Grupo__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Permissao_Id), SqlDbType.Int, obj.Permissao_Id),
                    SqlDbParameter.create(SqlFilter.get(() => Permissao_Tipo), SqlDbType.Int, obj.Permissao_Tipo),
                    SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                    SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                    SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
                };
            return Parameters;
        }

        /// <summary>
        /// INSERT column list of seven names, in the same order as allInsertValues so that columns
        /// and values pair up. Id is not among them.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Grupo__Ide)},
                    {SqlField.onlyField(() => Permissao_Id)},
                    {SqlField.onlyField(() => Permissao_Tipo)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";

        /// <summary>
        /// Placeholders come from the same SqlFilter.get calls that name the parameters, so each
        /// one binds to a parameter from getParameters.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Grupo__Ide)},
                    {SqlFilter.get(() => Permissao_Id)},
                    {SqlFilter.get(() => Permissao_Tipo)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";

        /// <summary>
        /// UPDATE assignments for the same seven columns, including the key Ide and Data_Alteracao.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Grupo__Ide)},
                    {SqlFilter.equalOnlyField(() => Permissao_Id)},
                    {SqlFilter.equalOnlyField(() => Permissao_Tipo)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";

        /// <summary>
        /// Reads all eight properties, Id included, by the ordinals set in buildIndex. Before
        /// buildIndex runs, every ordinal is 0, so every property would be read from column 0.
        /// </summary>
        public override Permissao fill(SqlDataReader dr)
        {
            var Permissao = new Permissao();
            Permissao.Ide = dr.toGuid(Ide);
            Permissao.Id = dr.toInt(Id);
            Permissao.Grupo__Ide = dr.toGuid(Grupo__Ide);
            Permissao.Permissao_Id = dr.toInt(Permissao_Id);
            Permissao.Permissao_Tipo = dr.toInt(Permissao_Tipo);
            Permissao.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            Permissao.Status = dr.toInt(Status);
            Permissao.SaveWeb = dr.toBool(SaveWeb);
            return Permissao;
        }
        /// <summary>
        /// A joined read adds nothing beyond fill.
        /// </summary>
        public override Permissao fillJoin(SqlDataReader dr)
        {
            var Permissao = fill(dr);
            return Permissao;
        }
        /// <summary>
        /// Resolves one ordinal per field, eight including Id, under alias when one is given. It
        /// must run once per reader before fill.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Grupo__Ide = SqlFunction.getIndex(() => Grupo__Ide, dr, alias);
            Permissao_Id = SqlFunction.getIndex(() => Permissao_Id, dr, alias);
            Permissao_Tipo = SqlFunction.getIndex(() => Permissao_Tipo, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        /// <summary>
        /// Same as buildIndex, paired with fillJoin.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// SELECT list of all eight columns, Id included, with alias passed to each SqlField.get.
        /// It must include every column that buildIndex looks up.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Grupo__Ide, alias)},
                {SqlField.get(() => Permissao_Id, alias)},
                {SqlField.get(() => Permissao_Tipo, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
    }
}
