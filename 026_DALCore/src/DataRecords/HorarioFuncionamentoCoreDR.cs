/*
 * Maps HorarioFuncionamento rows to entities and back, following the same read and write path as
 * the other records. The four write members are getParameters, allInsert, allInsertValues and
 * allUpdateValues, and each covers eight columns in one shared order. allFields, buildIndex and
 * fill cover nine, adding Id. buildIndex fills the int fields with ordinals from the current
 * reader and fill reads through them, so for each reader the two must be called in that order.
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
    /// Maps the HorarioFuncionamento table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class HorarioFuncionamentoCoreDR : DataRecord<Entity.HorarioFuncionamento>
    {
        public int Ide;
        public int Id;
        public int Filial__Codigo;
        public int DiaSemana;
        /// <summary>
        /// HorarioAbertura and HorarioFechamento are bound as DateTime and read with toDateTime; a
        /// type change on one side needs the matching change on the other.
        /// </summary>
        public int HorarioAbertura;
        public int HorarioFechamento;
        public int Modulo;
        public int Status;
        /// <summary>
        /// DataAlteracao comes after Status here, unlike FuncionarioSetorCoreDR. Only the order
        /// inside this class matters, since allInsert and allInsertValues pair columns with values
        /// by position.
        /// </summary>
        public int DataAlteracao;

        /// <summary>
        /// PK and allUpdateValues both use equalOnlyField on Ide, so an update sets Ide from the
        /// same parameter it matches on.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        public override SqlParameter[] getParameters(Entity.HorarioFuncionamento obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
            SqlDbParameter.create(SqlFilter.get(() => DiaSemana), SqlDbType.Int, obj.DiaSemana),
            SqlDbParameter.create(SqlFilter.get(() => HorarioAbertura), SqlDbType.DateTime, obj.HorarioAbertura),
            SqlDbParameter.create(SqlFilter.get(() => HorarioFechamento), SqlDbType.DateTime, obj.HorarioFechamento),
            SqlDbParameter.create(SqlFilter.get(() => Modulo), SqlDbType.Int, obj.Modulo),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
        };

        /// <summary>
        /// Column order here must match allInsertValues line for line; swapping two entries in only
        /// one list would put each value into the other column.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Filial__Codigo)},
                    {SqlField.onlyField(() => DiaSemana)},
                    {SqlField.onlyField(() => HorarioAbertura)},
                    {SqlField.onlyField(() => HorarioFechamento)},
                    {SqlField.onlyField(() => Modulo)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => DataAlteracao)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Filial__Codigo)},
                    {SqlFilter.get(() => DiaSemana)},
                    {SqlFilter.get(() => HorarioAbertura)},
                    {SqlFilter.get(() => HorarioFechamento)},
                    {SqlFilter.get(() => Modulo)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => DataAlteracao)}
                    ";

        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => DiaSemana)},
                    {SqlFilter.equalOnlyField(() => HorarioAbertura)},
                    {SqlFilter.equalOnlyField(() => HorarioFechamento)},
                    {SqlFilter.equalOnlyField(() => Modulo)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)}
                    ";

        public override string TABLE_NAME { get; } = "HorarioFuncionamento";
        public override string TABLE_ALIAS { get; } = "HorarioFuncionamento AS HorarioFuncionamentoCoreDR";

        /// <summary>
        /// Each read uses the ordinal stored by buildIndex. With the fields still at their declared
        /// 0, all nine reads would hit the first column.
        /// </summary>
        public override Entity.HorarioFuncionamento fill(SqlDataReader dr)
        {
            Entity.HorarioFuncionamento __entity = new Entity.HorarioFuncionamento();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Filial__Codigo = dr.toInt(Filial__Codigo);
            __entity.DiaSemana = dr.toInt(DiaSemana);
            __entity.HorarioAbertura = dr.toDateTime(HorarioAbertura);
            __entity.HorarioFechamento = dr.toDateTime(HorarioFechamento);
            __entity.Modulo = dr.toInt(Modulo);
            __entity.Status = dr.toInt(Status);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            return __entity;
        }

        public override Entity.HorarioFuncionamento fillJoin(SqlDataReader dr) => fill(dr);

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Filial__Codigo = SqlFunction.getIndex(() => this.Filial__Codigo, dr, alias);
            this.DiaSemana = SqlFunction.getIndex(() => this.DiaSemana, dr, alias);
            this.HorarioAbertura = SqlFunction.getIndex(() => this.HorarioAbertura, dr, alias);
            this.HorarioFechamento = SqlFunction.getIndex(() => this.HorarioFechamento, dr, alias);
            this.Modulo = SqlFunction.getIndex(() => this.Modulo, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
        }

        /// <summary>
        /// buildIndexJoin passes the alias through unchanged, so in a join this record's columns
        /// are located under that alias, and fillJoin then reads them just as fill reads a plain
        /// row.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Lists nine columns, one more than allInsert, because Id is read but never written. A
        /// field added to the class needs an entry here, in buildIndex and in fill to be read back.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Filial__Codigo, alias)},
                {SqlField.get(() => DiaSemana, alias)},
                {SqlField.get(() => HorarioAbertura, alias)},
                {SqlField.get(() => HorarioFechamento, alias)},
                {SqlField.get(() => Modulo, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => DataAlteracao, alias)}
                ";
    }
}
