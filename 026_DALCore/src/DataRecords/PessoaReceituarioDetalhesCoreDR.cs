/*
 * Keeps the column positions for the PessoaReceituarioDetalhes table and uses them to build SQL
 * text, bind parameters and read rows. On the read path, a query built from allFields is run,
 * buildIndex records where each column landed in the reader, and fill turns each row into a new
 * entity through those positions. On the write path, getParameters binds the entity's values under
 * the names that allInsertValues and allUpdateValues put into the statement text, and PK gives the
 * key match. The int fields are the only state, and every method shares them, so an instance
 * serves one result set at a time.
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
    /// Maps the PessoaReceituarioDetalhes table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class PessoaReceituarioDetalhesCoreDR : DataRecord<Entity.PessoaReceituarioDetalhes>
    {
        /// <summary>
        /// Ide is the key: PK matches on it, and it is written with the other columns on insert and
        /// update.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id appears in buildIndex, fill and allFields but in none of the write lists, so it is
        /// only read back and never sent.
        /// </summary>
        public int Id;
        /// <summary>
        /// Foreign key position: bound as UniqueIdentifier and read with toGuid.
        /// </summary>
        public int PessoaReceituario__Ide;
        /// <summary>
        /// Olho is the only prescription column handled as a number, bound as SqlDbType.Int and
        /// read with toInt.
        /// </summary>
        public int Olho;
        /// <summary>
        /// The Longe and Perto groups have five columns each (Esf, Cil, Eixo, Dnp, Alt). All are
        /// bound as VarChar and read with toString, so the values stay as stored text and are never
        /// parsed into numbers.
        /// </summary>
        public int EsfLonge;
        public int CilLonge;
        public int EixoLonge;
        public int DnpLonge;
        public int AltLonge;
        public int EsfPerto;
        public int CilPerto;
        public int EixoPerto;
        public int DnpPerto;
        public int AltPerto;
        /// <summary>
        /// Bound as DateTime and read with toDateTime.
        /// </summary>
        public int DataAlteracao;
        public int Status;

        /// <summary>
        /// Builds the key-equality fragment from the same Ide member that getParameters binds, so a
        /// keyed statement has to run with that parameter array.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds one parameter per written column, 15 in all (every field except Id), each named
        /// through SqlFilter.get on its field. That is how the names line up with the placeholders
        /// in allInsertValues and allUpdateValues.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.PessoaReceituarioDetalhes obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => PessoaReceituario__Ide), SqlDbType.UniqueIdentifier, obj.PessoaReceituario__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Olho), SqlDbType.Int, obj.Olho),
            SqlDbParameter.create(SqlFilter.get(() => EsfLonge), SqlDbType.VarChar, obj.EsfLonge),
            SqlDbParameter.create(SqlFilter.get(() => CilLonge), SqlDbType.VarChar, obj.CilLonge),
            SqlDbParameter.create(SqlFilter.get(() => EixoLonge), SqlDbType.VarChar, obj.EixoLonge),
            SqlDbParameter.create(SqlFilter.get(() => DnpLonge), SqlDbType.VarChar, obj.DnpLonge),
            SqlDbParameter.create(SqlFilter.get(() => AltLonge), SqlDbType.VarChar, obj.AltLonge),
            SqlDbParameter.create(SqlFilter.get(() => EsfPerto), SqlDbType.VarChar, obj.EsfPerto),
            SqlDbParameter.create(SqlFilter.get(() => CilPerto), SqlDbType.VarChar, obj.CilPerto),
            SqlDbParameter.create(SqlFilter.get(() => EixoPerto), SqlDbType.VarChar, obj.EixoPerto),
            SqlDbParameter.create(SqlFilter.get(() => DnpPerto), SqlDbType.VarChar, obj.DnpPerto),
            SqlDbParameter.create(SqlFilter.get(() => AltPerto), SqlDbType.VarChar, obj.AltPerto),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Column list for an INSERT. It must keep the same order and count as allInsertValues,
        /// because SQL pairs the column list and the VALUES list by position. Moving a line in only
        /// one of them stores a value in the wrong column.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => PessoaReceituario__Ide)},
                    {SqlField.onlyField(() => Olho)},
                    {SqlField.onlyField(() => EsfLonge)},
                    {SqlField.onlyField(() => CilLonge)},
                    {SqlField.onlyField(() => EixoLonge)},
                    {SqlField.onlyField(() => DnpLonge)},
                    {SqlField.onlyField(() => AltLonge)},
                    {SqlField.onlyField(() => EsfPerto)},
                    {SqlField.onlyField(() => CilPerto)},
                    {SqlField.onlyField(() => EixoPerto)},
                    {SqlField.onlyField(() => DnpPerto)},
                    {SqlField.onlyField(() => AltPerto)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// Placeholders for the VALUES clause, in the same order as allInsert. Each is resolved by
        /// the parameter of the same name from getParameters.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => PessoaReceituario__Ide)},
                    {SqlFilter.get(() => Olho)},
                    {SqlFilter.get(() => EsfLonge)},
                    {SqlFilter.get(() => CilLonge)},
                    {SqlFilter.get(() => EixoLonge)},
                    {SqlFilter.get(() => DnpLonge)},
                    {SqlFilter.get(() => AltLonge)},
                    {SqlFilter.get(() => EsfPerto)},
                    {SqlFilter.get(() => CilPerto)},
                    {SqlFilter.get(() => EixoPerto)},
                    {SqlFilter.get(() => DnpPerto)},
                    {SqlFilter.get(() => AltPerto)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Column = parameter pairs for an UPDATE's SET list. Ide is included, so the key is
        /// written back with its own value, while PK picks the row.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => PessoaReceituario__Ide)},
                    {SqlFilter.equalOnlyField(() => Olho)},
                    {SqlFilter.equalOnlyField(() => EsfLonge)},
                    {SqlFilter.equalOnlyField(() => CilLonge)},
                    {SqlFilter.equalOnlyField(() => EixoLonge)},
                    {SqlFilter.equalOnlyField(() => DnpLonge)},
                    {SqlFilter.equalOnlyField(() => AltLonge)},
                    {SqlFilter.equalOnlyField(() => EsfPerto)},
                    {SqlFilter.equalOnlyField(() => CilPerto)},
                    {SqlFilter.equalOnlyField(() => EixoPerto)},
                    {SqlFilter.equalOnlyField(() => DnpPerto)},
                    {SqlFilter.equalOnlyField(() => AltPerto)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "PessoaReceituarioDetalhes";
        /// <summary>
        /// Uses the class name as the table alias; TABLE_NAME above is the bare name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "PessoaReceituarioDetalhes AS PessoaReceituarioDetalhesCoreDR";

        /// <summary>
        /// Reads the current row into a new entity with one typed reader call per field, at the
        /// position buildIndex stored. All 16 fields are read, Id included. If buildIndex never
        /// ran, every ordinal is 0 and each call reads the first column.
        /// </summary>
        public override Entity.PessoaReceituarioDetalhes fill(SqlDataReader dr)
        {
            Entity.PessoaReceituarioDetalhes __entity = new Entity.PessoaReceituarioDetalhes();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.PessoaReceituario__Ide = dr.toGuid(PessoaReceituario__Ide);
            __entity.Olho = dr.toInt(Olho);
            __entity.EsfLonge = dr.toString(EsfLonge);
            __entity.CilLonge = dr.toString(CilLonge);
            __entity.EixoLonge = dr.toString(EixoLonge);
            __entity.DnpLonge = dr.toString(DnpLonge);
            __entity.AltLonge = dr.toString(AltLonge);
            __entity.EsfPerto = dr.toString(EsfPerto);
            __entity.CilPerto = dr.toString(CilPerto);
            __entity.EixoPerto = dr.toString(EixoPerto);
            __entity.DnpPerto = dr.toString(DnpPerto);
            __entity.AltPerto = dr.toString(AltPerto);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// The record has no nested records, so a join read is the same as a plain read.
        /// </summary>
        public override Entity.PessoaReceituarioDetalhes fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Looks up each column's position in the reader's result set, under the optional alias,
        /// and stores it in the field of the same name. Example: if the query selects Ide, Id and
        /// PessoaReceituario__Ide first, those three fields become 0, 1 and 2. Run it once per
        /// result set, before any fill.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.PessoaReceituario__Ide = SqlFunction.getIndex(() => this.PessoaReceituario__Ide, dr, alias);
            this.Olho = SqlFunction.getIndex(() => this.Olho, dr, alias);
            this.EsfLonge = SqlFunction.getIndex(() => this.EsfLonge, dr, alias);
            this.CilLonge = SqlFunction.getIndex(() => this.CilLonge, dr, alias);
            this.EixoLonge = SqlFunction.getIndex(() => this.EixoLonge, dr, alias);
            this.DnpLonge = SqlFunction.getIndex(() => this.DnpLonge, dr, alias);
            this.AltLonge = SqlFunction.getIndex(() => this.AltLonge, dr, alias);
            this.EsfPerto = SqlFunction.getIndex(() => this.EsfPerto, dr, alias);
            this.CilPerto = SqlFunction.getIndex(() => this.CilPerto, dr, alias);
            this.EixoPerto = SqlFunction.getIndex(() => this.EixoPerto, dr, alias);
            this.DnpPerto = SqlFunction.getIndex(() => this.DnpPerto, dr, alias);
            this.AltPerto = SqlFunction.getIndex(() => this.AltPerto, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        /// <summary>
        /// No joined tables, so the join index is the plain index.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Select list of all 16 columns, each built with the optional alias. Pass the same alias
        /// here and to buildIndex so the names looked up match the names selected.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => PessoaReceituario__Ide, alias)},
                {SqlField.get(() => Olho, alias)},
                {SqlField.get(() => EsfLonge, alias)},
                {SqlField.get(() => CilLonge, alias)},
                {SqlField.get(() => EixoLonge, alias)},
                {SqlField.get(() => DnpLonge, alias)},
                {SqlField.get(() => AltLonge, alias)},
                {SqlField.get(() => EsfPerto, alias)},
                {SqlField.get(() => CilPerto, alias)},
                {SqlField.get(() => EixoPerto, alias)},
                {SqlField.get(() => DnpPerto, alias)},
                {SqlField.get(() => AltPerto, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
