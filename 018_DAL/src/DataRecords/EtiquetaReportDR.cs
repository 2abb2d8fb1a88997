/*
 * Converts EtiquetaReport rows into Entity.EtiquetaReport objects, and objects back into SQL
 * column lists and parameters. A read selects allFields, calls buildIndex once to resolve each
 * column's ordinal on the reader, and then calls fill per row. A write pairs getParameters with
 * allInsert and allInsertValues, or with allUpdateValues and PK. All eleven fields take part in
 * every list, so this record writes every column it reads.
 */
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
        /// <summary>
        /// Tipo is a plain int in both directions, sent as Int and read with toInt.
        /// </summary>
        public int Tipo;
        /// <summary>
        /// PreVisualizar, CarregarFotos and CarregarFotosDoProduto are Bit columns, read with
        /// toBool.
        /// </summary>
        public int PreVisualizar;
        /// <summary>
        /// Impressora is text, sent as VarChar and read with toString.
        /// </summary>
        public int Impressora;
        public int TipoDav;
        public int CarregarFotos;
        public int CarregarFotosDoProduto;
        /// <summary>
        /// Report is binary, sent as VarBinary and read back with toByteArray.
        /// </summary>
        public int Report;
        public int DataAlteracao;
        public int Status;

        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds eleven parameters, one per field, named with SqlFilter.get so that each
        /// placeholder in allInsertValues has a match. No nested objects are dereferenced here, so
        /// only obj itself has to be non-null.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.EtiquetaReport obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
            SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
            SqlDbParameter.create(SqlFilter.get(() => PreVisualizar), SqlDbType.Bit, obj.PreVisualizar),
            SqlDbParameter.create(SqlFilter.get(() => Impressora), SqlDbType.VarChar, obj.Impressora),
            SqlDbParameter.create(SqlFilter.get(() => TipoDav), SqlDbType.Int, obj.TipoDav),
            SqlDbParameter.create(SqlFilter.get(() => CarregarFotos), SqlDbType.Bit, obj.CarregarFotos),
            SqlDbParameter.create(SqlFilter.get(() => CarregarFotosDoProduto), SqlDbType.Bit, obj.CarregarFotosDoProduto),
            SqlDbParameter.create(SqlFilter.get(() => Report), SqlDbType.VarBinary, obj.Report),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Column order must match allInsertValues position by position.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => PreVisualizar)},
                    {SqlField.onlyField(() => Impressora)},
                    {SqlField.onlyField(() => TipoDav)},
                    {SqlField.onlyField(() => CarregarFotos)},
                    {SqlField.onlyField(() => CarregarFotosDoProduto)},
                    {SqlField.onlyField(() => Report)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// Each placeholder name here must exist among the getParameters names.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => PreVisualizar)},
                    {SqlFilter.get(() => Impressora)},
                    {SqlFilter.get(() => TipoDav)},
                    {SqlFilter.get(() => CarregarFotos)},
                    {SqlFilter.get(() => CarregarFotosDoProduto)},
                    {SqlFilter.get(() => Report)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Ide is included, so an update writes the key column as well as the data columns.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => PreVisualizar)},
                    {SqlFilter.equalOnlyField(() => Impressora)},
                    {SqlFilter.equalOnlyField(() => TipoDav)},
                    {SqlFilter.equalOnlyField(() => CarregarFotos)},
                    {SqlFilter.equalOnlyField(() => CarregarFotosDoProduto)},
                    {SqlFilter.equalOnlyField(() => Report)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "EtiquetaReport";
        /// <summary>
        /// The alias in TABLE_ALIAS is named after this class.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "EtiquetaReport AS EtiquetaReportDR";

        /// <summary>
        /// Reads through ordinals set by buildIndex, which must already have run on the same
        /// reader. Unset fields keep the int default 0 and would all read column 0.
        /// </summary>
        public override Entity.EtiquetaReport fill(SqlDataReader dr)
        {
            Entity.EtiquetaReport __entity = new Entity.EtiquetaReport();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Nome = dr.toString(Nome);
            __entity.Tipo = dr.toInt(Tipo);
            // Each Bit column is converted with toBool, and the two int columns with toInt.
            __entity.PreVisualizar = dr.toBool(PreVisualizar);
            __entity.Impressora = dr.toString(Impressora);
            __entity.TipoDav = dr.toInt(TipoDav);
            __entity.CarregarFotos = dr.toBool(CarregarFotos);
            __entity.CarregarFotosDoProduto = dr.toBool(CarregarFotosDoProduto);
            // The binary column comes back as a byte array.
            __entity.Report = dr.toByteArray(Report);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// fillJoin reads the same columns as fill, because this record has no joined readers.
        /// </summary>
        public override Entity.EtiquetaReport fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// The alias is applied to every lookup and must match the alias passed to allFields.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Nome = SqlFunction.getIndex(() => this.Nome, dr, alias);
            this.Tipo = SqlFunction.getIndex(() => this.Tipo, dr, alias);
            this.PreVisualizar = SqlFunction.getIndex(() => this.PreVisualizar, dr, alias);
            this.Impressora = SqlFunction.getIndex(() => this.Impressora, dr, alias);
            this.TipoDav = SqlFunction.getIndex(() => this.TipoDav, dr, alias);
            this.CarregarFotos = SqlFunction.getIndex(() => this.CarregarFotos, dr, alias);
            this.CarregarFotosDoProduto = SqlFunction.getIndex(() => this.CarregarFotosDoProduto, dr, alias);
            this.Report = SqlFunction.getIndex(() => this.Report, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        /// <summary>
        /// buildIndexJoin delegates to buildIndex.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Selects all eleven columns under the optional alias.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => PreVisualizar, alias)},
                {SqlField.get(() => Impressora, alias)},
                {SqlField.get(() => TipoDav, alias)},
                {SqlField.get(() => CarregarFotos, alias)},
                {SqlField.get(() => CarregarFotosDoProduto, alias)},
                {SqlField.get(() => Report, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
