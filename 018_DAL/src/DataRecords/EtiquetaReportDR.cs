using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    /// <summary>
    /// Maps the EtiquetaReport table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class EtiquetaReportDR : DataRecord<Entity.EtiquetaReport>
    {
        public int Ide;
        public int Nome;
        public int Tipo;
        public int PreVisualizar;
        public int Report;
        public int DataAlteracao;
        public int Status;

        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        public override SqlParameter[] getParameters(Entity.EtiquetaReport obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
            SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
            SqlDbParameter.create(SqlFilter.get(() => PreVisualizar), SqlDbType.Bit, obj.PreVisualizar),
            SqlDbParameter.create(SqlFilter.get(() => Report), SqlDbType.VarBinary, obj.Report),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => PreVisualizar)},
                    {SqlField.onlyField(() => Report)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => PreVisualizar)},
                    {SqlFilter.get(() => Report)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => PreVisualizar)},
                    {SqlFilter.equalOnlyField(() => Report)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "EtiquetaReport";
        public override string TABLE_ALIAS { get; } = "EtiquetaReport AS EtiquetaReportDR";

        public override Entity.EtiquetaReport fill(SqlDataReader dr)
        {
            Entity.EtiquetaReport __entity = new Entity.EtiquetaReport();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Nome = dr.toString(Nome);
            __entity.Tipo = dr.toInt(Tipo);
            __entity.PreVisualizar = dr.toBool(PreVisualizar);
            __entity.Report = dr.toByteArray(Report);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        public override Entity.EtiquetaReport fillJoin(SqlDataReader dr) => fill(dr);

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Nome = SqlFunction.getIndex(() => this.Nome, dr, alias);
            this.Tipo = SqlFunction.getIndex(() => this.Tipo, dr, alias);
            this.PreVisualizar = SqlFunction.getIndex(() => this.PreVisualizar, dr, alias);
            this.Report = SqlFunction.getIndex(() => this.Report, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => PreVisualizar, alias)},
                {SqlField.get(() => Report, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
