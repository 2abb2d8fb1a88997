/*
 * Maps rows of the Permissao_Grupo_Operacao table to Entity.Permissao_Grupo_Operacao and back.
 * Writes go through getParameters together with allInsert, allInsertValues and allUpdateValues.
 * Reads go through allFields, then buildIndex, which records column ordinals in the int fields,
 * then fill, which reads each row by those ordinals. buildIndex has to run on a reader before
 * fill.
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
    /// Maps the Permissao_Grupo_Operacao table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class Permissao_Grupo_OperacaoCoreDR : DataRecord<Entity.Permissao_Grupo_Operacao>
    {
        public int Ide;
        /// <summary>
        /// Id is selected, indexed and filled, but it is not among the parameters, insert columns
        /// or update assignments, so this record only reads it.
        /// </summary>
        public int Id;
        public int Grupo__Ide;
        /// <summary>
        /// Unlike Grupo__Ide, this reference is an Int column rather than a UniqueIdentifier, and
        /// fill reads it with toInt.
        /// </summary>
        public int Operacao__Codigo;
        public int Data_Alteracao;
        public int Status;

        /// <summary>
        /// Rows are identified by Ide only.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Parameter names come from the same SqlFilter.get calls that allInsertValues writes as
        /// placeholders. Each SqlDbType here has to agree with the reader helper fill uses for that
        /// column.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Permissao_Grupo_Operacao obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Grupo__Ide), SqlDbType.UniqueIdentifier, obj.Grupo__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Operacao__Codigo), SqlDbType.Int, obj.Operacao__Codigo),
            SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Must stay in step with allInsertValues, entry for entry and in the same order, because
        /// INSERT pairs columns with values by position.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Grupo__Ide)},
                    {SqlField.onlyField(() => Operacao__Codigo)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Grupo__Ide)},
                    {SqlFilter.get(() => Operacao__Codigo)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Grupo__Ide)},
                    {SqlFilter.equalOnlyField(() => Operacao__Codigo)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "Permissao_Grupo_Operacao";
        public override string TABLE_ALIAS { get; } = "Permissao_Grupo_Operacao AS Permissao_Grupo_OperacaoCoreDR";

        /// <summary>
        /// Uses the ordinals from buildIndex. Without that call, every field is 0 and all six
        /// properties would read the first column.
        /// </summary>
        public override Entity.Permissao_Grupo_Operacao fill(SqlDataReader dr)
        {
            Entity.Permissao_Grupo_Operacao __entity = new Entity.Permissao_Grupo_Operacao();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Grupo__Ide = dr.toGuid(Grupo__Ide);
            __entity.Operacao__Codigo = dr.toInt(Operacao__Codigo);
            __entity.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        public override Entity.Permissao_Grupo_Operacao fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Takes the same optional alias as allFields.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Grupo__Ide = SqlFunction.getIndex(() => this.Grupo__Ide, dr, alias);
            this.Operacao__Codigo = SqlFunction.getIndex(() => this.Operacao__Codigo, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex(() => this.Data_Alteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Selects six columns, while the write methods cover five.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Grupo__Ide, alias)},
                {SqlField.get(() => Operacao__Codigo, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
