/*
 * Maps Entity.FilialSocio rows to and from the FilialSocio table, using one int field per column
 * together with shared SQL-building helpers. Each int field does two jobs: passed as a lambda, it
 * identifies its column to the select, insert, update and parameter builders; read as a plain
 * value, it holds the reader ordinal that buildIndex writes and fill reads. A caller has to run
 * buildIndex, or buildIndexJoin, against a reader before fill, because fill reaches the reader
 * only through those stored ordinals. The write paths (getParameters, allInsert, allInsertValues
 * and allUpdateValues) each cover 21 columns, while the read paths also include Id.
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
    /// Maps the FilialSocio table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class FilialSocioCoreDR : DataRecord<Entity.FilialSocio>
    {
        /// <summary>
        /// Holds the ordinal of the Ide column once buildIndex has run, and the int default 0 until
        /// then. PK, getParameters and every list below pass this field as a lambda expression,
        /// while fill reads its value.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id appears only on the read side: buildIndex, fill and allFields use it, but no
        /// parameter or write list has an entry for it, so an insert or update built from this
        /// class leaves it out.
        /// </summary>
        public int Id;
        public int Filial__Codigo;
        public int Pessoa__Ide;
        public int DataAlteracao;
        public int Status;
        public int TipoSocio;
        public int Administrador;
        public int ResponsavelCnpj;
        public int PercentualCapital;
        public int ValorCapital;
        public int ValorProLabore;
        public int Entrada;
        public int Exclusao;
        public int ProcuradorNome;
        public int ProcuradorFisicaJuridica;
        public int ProcuradorTipoIe;
        public int ProcuradorCpfCnpj;
        public int ProcuradorRgIe;
        public int ProcuradorRgOrgaoExpeditor;
        public int ProcuradorRgUfExpeditor;
        public int ProcuradorRgEmissao;

        /// <summary>
        /// The key condition is built from Ide alone, through the same equalOnlyField helper that
        /// allUpdateValues applies to each column, so the row is identified by the Ide guid and not
        /// by Id.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds one SqlParameter per written column, 21 in all, and takes each value from obj
        /// rather than from this record. Each SqlDbType has to agree with the reader call in fill
        /// for the same column. For example, Administrador goes out as Bit and comes back through
        /// toBool, and Ide goes out as UniqueIdentifier and comes back through toGuid. The comma
        /// after the last entry is legal in a C# array initializer, unlike in the SQL text lists
        /// below.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.FilialSocio obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
            SqlDbParameter.create(SqlFilter.get(() => Pessoa__Ide), SqlDbType.UniqueIdentifier, obj.Pessoa__Ide),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => TipoSocio), SqlDbType.Int, obj.TipoSocio),
            SqlDbParameter.create(SqlFilter.get(() => Administrador), SqlDbType.Bit, obj.Administrador),
            SqlDbParameter.create(SqlFilter.get(() => ResponsavelCnpj), SqlDbType.Bit, obj.ResponsavelCnpj),
            SqlDbParameter.create(SqlFilter.get(() => PercentualCapital), SqlDbType.Decimal, obj.PercentualCapital),
            SqlDbParameter.create(SqlFilter.get(() => ValorCapital), SqlDbType.Decimal, obj.ValorCapital),
            SqlDbParameter.create(SqlFilter.get(() => ValorProLabore), SqlDbType.Decimal, obj.ValorProLabore),
            SqlDbParameter.create(SqlFilter.get(() => Entrada), SqlDbType.DateTime, obj.Entrada),
            SqlDbParameter.create(SqlFilter.get(() => Exclusao), SqlDbType.DateTime, obj.Exclusao),
            SqlDbParameter.create(SqlFilter.get(() => ProcuradorNome), SqlDbType.VarChar, obj.ProcuradorNome),
            SqlDbParameter.create(SqlFilter.get(() => ProcuradorFisicaJuridica), SqlDbType.Int, obj.ProcuradorFisicaJuridica),
            SqlDbParameter.create(SqlFilter.get(() => ProcuradorTipoIe), SqlDbType.VarChar, obj.ProcuradorTipoIe),
            SqlDbParameter.create(SqlFilter.get(() => ProcuradorCpfCnpj), SqlDbType.VarChar, obj.ProcuradorCpfCnpj),
            SqlDbParameter.create(SqlFilter.get(() => ProcuradorRgIe), SqlDbType.VarChar, obj.ProcuradorRgIe),
            SqlDbParameter.create(SqlFilter.get(() => ProcuradorRgOrgaoExpeditor), SqlDbType.VarChar, obj.ProcuradorRgOrgaoExpeditor),
            SqlDbParameter.create(SqlFilter.get(() => ProcuradorRgUfExpeditor), SqlDbType.VarChar, obj.ProcuradorRgUfExpeditor),
            SqlDbParameter.create(SqlFilter.get(() => ProcuradorRgEmissao), SqlDbType.DateTime, obj.ProcuradorRgEmissao),
        };

        /// <summary>
        /// Column list for an INSERT, paired by position with allInsertValues. Both hold the same
        /// 21 columns in the same order, so a column added, removed or moved here needs the
        /// identical change there. The last entry has no comma because this text goes into the
        /// statement as it is.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Filial__Codigo)},
                    {SqlField.onlyField(() => Pessoa__Ide)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => TipoSocio)},
                    {SqlField.onlyField(() => Administrador)},
                    {SqlField.onlyField(() => ResponsavelCnpj)},
                    {SqlField.onlyField(() => PercentualCapital)},
                    {SqlField.onlyField(() => ValorCapital)},
                    {SqlField.onlyField(() => ValorProLabore)},
                    {SqlField.onlyField(() => Entrada)},
                    {SqlField.onlyField(() => Exclusao)},
                    {SqlField.onlyField(() => ProcuradorNome)},
                    {SqlField.onlyField(() => ProcuradorFisicaJuridica)},
                    {SqlField.onlyField(() => ProcuradorTipoIe)},
                    {SqlField.onlyField(() => ProcuradorCpfCnpj)},
                    {SqlField.onlyField(() => ProcuradorRgIe)},
                    {SqlField.onlyField(() => ProcuradorRgOrgaoExpeditor)},
                    {SqlField.onlyField(() => ProcuradorRgUfExpeditor)},
                    {SqlField.onlyField(() => ProcuradorRgEmissao)}
                    ";

        /// <summary>
        /// Values list that matches allInsert entry for entry, so the nth value lands in the nth
        /// column. A shift in either list stores data under the wrong column.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Filial__Codigo)},
                    {SqlFilter.get(() => Pessoa__Ide)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => TipoSocio)},
                    {SqlFilter.get(() => Administrador)},
                    {SqlFilter.get(() => ResponsavelCnpj)},
                    {SqlFilter.get(() => PercentualCapital)},
                    {SqlFilter.get(() => ValorCapital)},
                    {SqlFilter.get(() => ValorProLabore)},
                    {SqlFilter.get(() => Entrada)},
                    {SqlFilter.get(() => Exclusao)},
                    {SqlFilter.get(() => ProcuradorNome)},
                    {SqlFilter.get(() => ProcuradorFisicaJuridica)},
                    {SqlFilter.get(() => ProcuradorTipoIe)},
                    {SqlFilter.get(() => ProcuradorCpfCnpj)},
                    {SqlFilter.get(() => ProcuradorRgIe)},
                    {SqlFilter.get(() => ProcuradorRgOrgaoExpeditor)},
                    {SqlFilter.get(() => ProcuradorRgUfExpeditor)},
                    {SqlFilter.get(() => ProcuradorRgEmissao)}
                    ";

        /// <summary>
        /// Assignment list for an UPDATE, with one equalOnlyField entry per written column, in the
        /// same order as the insert lists. Ide is among the entries and Id is not, which matches
        /// getParameters.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => Pessoa__Ide)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => TipoSocio)},
                    {SqlFilter.equalOnlyField(() => Administrador)},
                    {SqlFilter.equalOnlyField(() => ResponsavelCnpj)},
                    {SqlFilter.equalOnlyField(() => PercentualCapital)},
                    {SqlFilter.equalOnlyField(() => ValorCapital)},
                    {SqlFilter.equalOnlyField(() => ValorProLabore)},
                    {SqlFilter.equalOnlyField(() => Entrada)},
                    {SqlFilter.equalOnlyField(() => Exclusao)},
                    {SqlFilter.equalOnlyField(() => ProcuradorNome)},
                    {SqlFilter.equalOnlyField(() => ProcuradorFisicaJuridica)},
                    {SqlFilter.equalOnlyField(() => ProcuradorTipoIe)},
                    {SqlFilter.equalOnlyField(() => ProcuradorCpfCnpj)},
                    {SqlFilter.equalOnlyField(() => ProcuradorRgIe)},
                    {SqlFilter.equalOnlyField(() => ProcuradorRgOrgaoExpeditor)},
                    {SqlFilter.equalOnlyField(() => ProcuradorRgUfExpeditor)},
                    {SqlFilter.equalOnlyField(() => ProcuradorRgEmissao)}
                    ";

        /// <summary>
        /// TABLE_NAME is the bare table name, while TABLE_ALIAS adds FilialSocioCoreDR, the class
        /// name, as the correlation name.
        /// </summary>
        public override string TABLE_NAME { get; } = "FilialSocio";
        public override string TABLE_ALIAS { get; } = "FilialSocio AS FilialSocioCoreDR";

        /// <summary>
        /// Creates a new entity on each call and copies all 22 columns from the reader's current
        /// row. It reads only through the stored ordinals, so buildIndex must already have run on a
        /// reader with the same column layout. If every field still held its default of 0, each
        /// property would be read from column 0.
        /// </summary>
        public override Entity.FilialSocio fill(SqlDataReader dr)
        {
            Entity.FilialSocio __entity = new Entity.FilialSocio();
            // Each converter has to suit the column's SQL type: toGuid for the uniqueidentifier
            // columns, toBool for bit, toDecimal for decimal and toDateTime for the dates. How a
            // NULL column turns into a value is decided inside these extension methods.
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Filial__Codigo = dr.toInt(Filial__Codigo);
            __entity.Pessoa__Ide = dr.toGuid(Pessoa__Ide);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            __entity.TipoSocio = dr.toInt(TipoSocio);
            __entity.Administrador = dr.toBool(Administrador);
            __entity.ResponsavelCnpj = dr.toBool(ResponsavelCnpj);
            __entity.PercentualCapital = dr.toDecimal(PercentualCapital);
            __entity.ValorCapital = dr.toDecimal(ValorCapital);
            __entity.ValorProLabore = dr.toDecimal(ValorProLabore);
            __entity.Entrada = dr.toDateTime(Entrada);
            __entity.Exclusao = dr.toDateTime(Exclusao);
            // The Procurador text columns are read with toString here and written as VarChar in
            // getParameters, so a type change needs edits in both places.
            __entity.ProcuradorNome = dr.toString(ProcuradorNome);
            __entity.ProcuradorFisicaJuridica = dr.toInt(ProcuradorFisicaJuridica);
            __entity.ProcuradorTipoIe = dr.toString(ProcuradorTipoIe);
            __entity.ProcuradorCpfCnpj = dr.toString(ProcuradorCpfCnpj);
            __entity.ProcuradorRgIe = dr.toString(ProcuradorRgIe);
            __entity.ProcuradorRgOrgaoExpeditor = dr.toString(ProcuradorRgOrgaoExpeditor);
            __entity.ProcuradorRgUfExpeditor = dr.toString(ProcuradorRgUfExpeditor);
            __entity.ProcuradorRgEmissao = dr.toDateTime(ProcuradorRgEmissao);
            return __entity;
        }

        /// <summary>
        /// This record reads no joined tables, so a join read is just a plain fill.
        /// </summary>
        public override Entity.FilialSocio fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Finds each column's ordinal in dr by passing the member expression and the optional
        /// alias to getIndex, then stores the result in the matching field. This changes the record
        /// itself, so an instance keeps the ordinals of the last reader it was built against, and
        /// fill then depends on that reader's layout.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The same alias goes to every lookup, just as allFields hands its alias to every
            // column when the select list is built. A query built with an alias is therefore read
            // back by passing that same alias here.
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Filial__Codigo = SqlFunction.getIndex(() => this.Filial__Codigo, dr, alias);
            this.Pessoa__Ide = SqlFunction.getIndex(() => this.Pessoa__Ide, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.TipoSocio = SqlFunction.getIndex(() => this.TipoSocio, dr, alias);
            this.Administrador = SqlFunction.getIndex(() => this.Administrador, dr, alias);
            this.ResponsavelCnpj = SqlFunction.getIndex(() => this.ResponsavelCnpj, dr, alias);
            this.PercentualCapital = SqlFunction.getIndex(() => this.PercentualCapital, dr, alias);
            this.ValorCapital = SqlFunction.getIndex(() => this.ValorCapital, dr, alias);
            this.ValorProLabore = SqlFunction.getIndex(() => this.ValorProLabore, dr, alias);
            this.Entrada = SqlFunction.getIndex(() => this.Entrada, dr, alias);
            this.Exclusao = SqlFunction.getIndex(() => this.Exclusao, dr, alias);
            this.ProcuradorNome = SqlFunction.getIndex(() => this.ProcuradorNome, dr, alias);
            this.ProcuradorFisicaJuridica = SqlFunction.getIndex(() => this.ProcuradorFisicaJuridica, dr, alias);
            this.ProcuradorTipoIe = SqlFunction.getIndex(() => this.ProcuradorTipoIe, dr, alias);
            this.ProcuradorCpfCnpj = SqlFunction.getIndex(() => this.ProcuradorCpfCnpj, dr, alias);
            this.ProcuradorRgIe = SqlFunction.getIndex(() => this.ProcuradorRgIe, dr, alias);
            this.ProcuradorRgOrgaoExpeditor = SqlFunction.getIndex(() => this.ProcuradorRgOrgaoExpeditor, dr, alias);
            this.ProcuradorRgUfExpeditor = SqlFunction.getIndex(() => this.ProcuradorRgUfExpeditor, dr, alias);
            this.ProcuradorRgEmissao = SqlFunction.getIndex(() => this.ProcuradorRgEmissao, dr, alias);
        }

        /// <summary>
        /// Delegates to buildIndex, in the same way that fillJoin delegates to fill.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Select list of all 22 columns, each given the optional alias. buildIndex looks these
        /// columns up through the same members and fill reads them, so a column added here also
        /// needs its own line in buildIndex and in fill.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Filial__Codigo, alias)},
                {SqlField.get(() => Pessoa__Ide, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => TipoSocio, alias)},
                {SqlField.get(() => Administrador, alias)},
                {SqlField.get(() => ResponsavelCnpj, alias)},
                {SqlField.get(() => PercentualCapital, alias)},
                {SqlField.get(() => ValorCapital, alias)},
                {SqlField.get(() => ValorProLabore, alias)},
                {SqlField.get(() => Entrada, alias)},
                {SqlField.get(() => Exclusao, alias)},
                {SqlField.get(() => ProcuradorNome, alias)},
                {SqlField.get(() => ProcuradorFisicaJuridica, alias)},
                {SqlField.get(() => ProcuradorTipoIe, alias)},
                {SqlField.get(() => ProcuradorCpfCnpj, alias)},
                {SqlField.get(() => ProcuradorRgIe, alias)},
                {SqlField.get(() => ProcuradorRgOrgaoExpeditor, alias)},
                {SqlField.get(() => ProcuradorRgUfExpeditor, alias)},
                {SqlField.get(() => ProcuradorRgEmissao, alias)}
                ";
    }
}
