/*
 * Maps rows of the LayoutImpressao table to Entity.LayoutImpressao objects and back. Each public
 * int field holds the reader ordinal of the column with the same name. buildIndex resolves those
 * ordinals from a SqlDataReader, and fill then reads the current row through them, so buildIndex
 * must run against a reader before fill is used on it. For writes, getParameters builds one
 * SqlParameter per written column, and allInsert, allInsertValues and allUpdateValues produce the
 * matching column and placeholder lists. Id is selected and read but appears in none of the write
 * lists.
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
    /// Maps the LayoutImpressao table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class LayoutImpressaoCoreDR : DataRecord<Entity.LayoutImpressao>
    {
        /// <summary>
        /// Ordinal of the Ide column, which is also the column PK filters on. Until buildIndex
        /// runs, this and every other ordinal field is 0.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is read-side only (buildIndex, fill, allFields). It has no parameter and no insert or
        /// update entry, so a value set on the entity's Id is never sent.
        /// </summary>
        public int Id;
        public int Nome;
        public int DataAlteracao;
        public int Status;
        public int TicketOS;
        public int OrdenacaoItens;
        /// <summary>
        /// FotoCabecalho and FotoRodape are binary columns: they are written as VarBinary and read
        /// back with toByteArray.
        /// </summary>
        public int FotoCabecalho;
        public int FotoRodape;
        public int Tipo;
        public int Impressora;
        public int Vias;

        /// <summary>
        /// The lambda hands the helper the Ide member itself, not the ordinal currently stored in
        /// it, so PK does not depend on buildIndex having run.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds eleven parameters, one per written column, with Id left out. The name each
        /// parameter gets from SqlFilter.get is the same text allInsertValues places in the VALUES
        /// list. Adding a column therefore means adding it here and in allInsert, allInsertValues
        /// and allUpdateValues together. Each SqlDbType must suit the entity value: for example,
        /// TicketOS goes out as Bit and comes back through toBool.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.LayoutImpressao obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => TicketOS), SqlDbType.Bit, obj.TicketOS),
            SqlDbParameter.create(SqlFilter.get(() => OrdenacaoItens), SqlDbType.Int, obj.OrdenacaoItens),
            SqlDbParameter.create(SqlFilter.get(() => FotoCabecalho), SqlDbType.VarBinary, obj.FotoCabecalho),
            SqlDbParameter.create(SqlFilter.get(() => FotoRodape), SqlDbType.VarBinary, obj.FotoRodape),
            SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
            SqlDbParameter.create(SqlFilter.get(() => Impressora), SqlDbType.VarChar, obj.Impressora),
            SqlDbParameter.create(SqlFilter.get(() => Vias), SqlDbType.Int, obj.Vias),
        };

        /// <summary>
        /// Column list for an INSERT. The two lists are paired by position, so its order must match
        /// allInsertValues entry for entry.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => TicketOS)},
                    {SqlField.onlyField(() => OrdenacaoItens)},
                    {SqlField.onlyField(() => FotoCabecalho)},
                    {SqlField.onlyField(() => FotoRodape)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => Impressora)},
                    {SqlField.onlyField(() => Vias)}
                    ";

        /// <summary>
        /// Parameter placeholders for the INSERT, in the same order as allInsert and named as in
        /// getParameters.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => TicketOS)},
                    {SqlFilter.get(() => OrdenacaoItens)},
                    {SqlFilter.get(() => FotoCabecalho)},
                    {SqlFilter.get(() => FotoRodape)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => Impressora)},
                    {SqlFilter.get(() => Vias)}
                    ";

        /// <summary>
        /// Assignment list for an UPDATE, one entry per written column. Ide appears here with the
        /// same equalOnlyField text that PK uses.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => TicketOS)},
                    {SqlFilter.equalOnlyField(() => OrdenacaoItens)},
                    {SqlFilter.equalOnlyField(() => FotoCabecalho)},
                    {SqlFilter.equalOnlyField(() => FotoRodape)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => Impressora)},
                    {SqlFilter.equalOnlyField(() => Vias)}
                    ";

        public override string TABLE_NAME { get; } = "LayoutImpressao";
        /// <summary>
        /// Table name with an AS alias equal to this class's name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "LayoutImpressao AS LayoutImpressaoCoreDR";

        /// <summary>
        /// Reads only the current row. Each toX call uses an ordinal cached by buildIndex, so a
        /// reader with a different column layout from the indexed one would hand back the wrong
        /// columns.
        /// </summary>
        public override Entity.LayoutImpressao fill(SqlDataReader dr)
        {
            Entity.LayoutImpressao __entity = new Entity.LayoutImpressao();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Nome = dr.toString(Nome);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            __entity.TicketOS = dr.toBool(TicketOS);
            __entity.OrdenacaoItens = dr.toInt(OrdenacaoItens);
            __entity.FotoCabecalho = dr.toByteArray(FotoCabecalho);
            __entity.FotoRodape = dr.toByteArray(FotoRodape);
            __entity.Tipo = dr.toInt(Tipo);
            __entity.Impressora = dr.toString(Impressora);
            __entity.Vias = dr.toInt(Vias);
            return __entity;
        }

        /// <summary>
        /// No joined tables are mapped, so a joined read is the same as a plain fill.
        /// </summary>
        public override Entity.LayoutImpressao fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Caches each column's ordinal for this reader. alias is passed unchanged to getIndex;
        /// allFields takes the same alias. Call this once per reader, before fill.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Nome = SqlFunction.getIndex(() => this.Nome, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.TicketOS = SqlFunction.getIndex(() => this.TicketOS, dr, alias);
            this.OrdenacaoItens = SqlFunction.getIndex(() => this.OrdenacaoItens, dr, alias);
            this.FotoCabecalho = SqlFunction.getIndex(() => this.FotoCabecalho, dr, alias);
            this.FotoRodape = SqlFunction.getIndex(() => this.FotoRodape, dr, alias);
            this.Tipo = SqlFunction.getIndex(() => this.Tipo, dr, alias);
            this.Impressora = SqlFunction.getIndex(() => this.Impressora, dr, alias);
            this.Vias = SqlFunction.getIndex(() => this.Vias, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Column list for reading, twelve entries including Id, each built with the optional
        /// alias. These are the columns buildIndex later looks up, so a column dropped here would
        /// break its lookup.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => TicketOS, alias)},
                {SqlField.get(() => OrdenacaoItens, alias)},
                {SqlField.get(() => FotoCabecalho, alias)},
                {SqlField.get(() => FotoRodape, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Impressora, alias)},
                {SqlField.get(() => Vias, alias)}
                ";
    }
}
