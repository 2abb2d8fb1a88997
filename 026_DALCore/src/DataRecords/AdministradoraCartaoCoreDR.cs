/*
 * Maps AdministradoraCartao entities to and from the AdministradoraCartao SQL table by supplying
 * the column lists, parameter array and row reader that the DataRecord base type works with. Each
 * public int field does two jobs: its member, passed through a lambda, is what the column,
 * placeholder and SET text is built from, and its value holds that column's position in a
 * SqlDataReader once buildIndex has run. fill and fillJoin read rows by those positions, so the
 * index must be built on the same result set first. fillJoin and buildIndexJoin also bring in the
 * linked PlanoConta1 record through PlanoConta1DR.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases.SqlRecords;
using System;

namespace DALCore.DataRecords
{
    /// <summary>
    /// The generic argument ties this record to the AdministradoraCartao entity, which
    /// getParameters reads from and fill and fillJoin return.
    /// </summary>
    public class AdministradoraCartaoCoreDR : DataRecord<AdministradoraCartao>
    {


        #region [ PROPERTIES ]
        /// <summary>
        /// Bare table name, while TABLE_ALIAS carries the table-plus-alias fragment; both must name
        /// the same table.
        /// </summary>
        public override string TABLE_NAME { get; } = "AdministradoraCartao";
        /// <summary>
        /// Aliases the table with this class's name, so column text qualified by alias next to this
        /// fragment must use AdministradoraCartaoCoreDR.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "AdministradoraCartao AS AdministradoraCartaoCoreDR";
        /// <summary>
        /// These ints are not entity values: they start at 0 and buildIndex overwrites them with
        /// reader column positions, while the other methods hand the members to SqlFilter, SqlField
        /// and SqlFunction to build SQL text. A new column needs a field here plus an entry in
        /// every list below.
        /// </summary>
        public int Codigo;
        public int Nome;
        public int Tipo;
        public int Inativo;
        public int DataAlteracao;
        public int Dias;
        public int Taxa;
        public int Status;
        public int DebitoPreDatado;
        public int Voucher;
        public int Cli_For__Ide;
        public int Pix;
        public int Adquirente;
        public int Bandeira__Ide;
        public int CodigoMarketPlace;
        public int Intermediador;
        public int TaxaFixa;
        public int ContaBancaria__Ide;
        /// <summary>
        /// Ide is the key that PK is built from, and it is also sent in the insert and update lists
        /// like any other column, typed UniqueIdentifier.
        /// </summary>
        public int Ide;
        public int Id;
        public int SaveWeb;
        public int DiasDemaisParcelas;
        public int TipoPosIntegrado;
        public int ChaveUnicaEmpresaPos;
        public int SerialPos;
        public int PlanoConta1__Codigo;
        public int PlanoConta1__Ide;
        public int ShipayPixDict;
        public int IdentificadorTef;
        #endregion

        /// <summary>
        /// Key condition built by equalOnlyField on Ide alone; Codigo plays no part in it.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
        /// <summary>
        /// Built with lessOnlyField on DataAlteracao, the comparison form where PK uses the
        /// equality one.
        /// </summary>
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }

        public BandeiraCartaoCoreDR BandeiraCartaoDR = new BandeiraCartaoCoreDR();

        public Cli_ForCoreDR CliForDR = new Cli_ForCoreDR();

        /// <summary>
        /// The related record used by the join paths: buildIndexJoin indexes it and fillJoin fills
        /// the entity's PlanoConta1 from it. Its positions live on this instance, so it follows
        /// whatever reader this record last indexed.
        /// </summary>
        public PlanoConta1CoreDR PlanoConta1DR = new PlanoConta1CoreDR();

        /// <summary>
        /// Builds one parameter per mapped column from the entity, naming each with SqlFilter.get,
        /// the same call allInsertValues uses for its placeholders, so the two agree by
        /// construction. Each SqlDbType must match the entity property and the column: Taxa and
        /// TaxaFixa go as Decimal, Ide and the four __Ide keys as UniqueIdentifier, the flags as
        /// Bit.
        /// </summary>
        public override SqlParameter[] getParameters(AdministradoraCartao obj)
        {
            // Order here need not match the column lists because SqlClient binds parameters by
            // name, but every placeholder in the insert and update text needs an entry here or SQL
            // Server rejects the command.
            return new[] {
                SqlDbParameter.create(SqlFilter.get(()=>Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(()=>Nome), System.Data.SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(()=>Tipo), System.Data.SqlDbType.VarChar, obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(()=>Inativo), System.Data.SqlDbType.Bit, obj.Inativo),
                SqlDbParameter.create(SqlFilter.get(()=>DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(()=>Dias), System.Data.SqlDbType.Int, obj.Dias),
                SqlDbParameter.create(SqlFilter.get(()=>Taxa), System.Data.SqlDbType.Decimal, obj.Taxa),
                SqlDbParameter.create(SqlFilter.get(()=>Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(()=>DebitoPreDatado), System.Data.SqlDbType.Bit, obj.DebitoPreDatado),
                SqlDbParameter.create(SqlFilter.get(()=>Voucher), System.Data.SqlDbType.Bit, obj.Voucher),
                SqlDbParameter.create(SqlFilter.get(()=>Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Cli_For__Ide),
                SqlDbParameter.create(SqlFilter.get(()=>Pix), System.Data.SqlDbType.Bit, obj.Pix),
                SqlDbParameter.create(SqlFilter.get(()=>Adquirente), System.Data.SqlDbType.VarChar, obj.Adquirente),
                SqlDbParameter.create(SqlFilter.get(()=>Bandeira__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Bandeira__Ide),
                SqlDbParameter.create(SqlFilter.get(()=>CodigoMarketPlace), System.Data.SqlDbType.VarChar, obj.CodigoMarketPlace),
                SqlDbParameter.create(SqlFilter.get(()=>Intermediador), System.Data.SqlDbType.Bit, obj.Intermediador),
                SqlDbParameter.create(SqlFilter.get(()=>TaxaFixa), System.Data.SqlDbType.Decimal, obj.TaxaFixa),
                SqlDbParameter.create(SqlFilter.get(()=>ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.ContaBancaria__Ide),
                SqlDbParameter.create(SqlFilter.get(()=>Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(()=>SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get(()=>DiasDemaisParcelas), System.Data.SqlDbType.Int, obj.DiasDemaisParcelas),
                SqlDbParameter.create(SqlFilter.get(()=>TipoPosIntegrado), System.Data.SqlDbType.Int, obj.TipoPosIntegrado),
                SqlDbParameter.create(SqlFilter.get(()=>ChaveUnicaEmpresaPos), System.Data.SqlDbType.VarChar, obj.ChaveUnicaEmpresaPos),
                SqlDbParameter.create(SqlFilter.get(()=>SerialPos), System.Data.SqlDbType.VarChar, obj.SerialPos),
                SqlDbParameter.create(SqlFilter.get(()=>PlanoConta1__Codigo), System.Data.SqlDbType.Int, obj.PlanoConta1__Codigo),
                SqlDbParameter.create(SqlFilter.get(()=>PlanoConta1__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.PlanoConta1__Ide),
                SqlDbParameter.create(SqlFilter.get(()=>ShipayPixDict), System.Data.SqlDbType.VarChar, obj.ShipayPixDict),
                SqlDbParameter.create(SqlFilter.get(()=>IdentificadorTef), System.Data.SqlDbType.VarChar, obj.IdentificadorTef),
            };
        }

        /// <summary>
        /// Column list for the insert, comma separated with no trailing comma after
        /// IdentificadorTef; it pairs with allInsertValues by position.
        /// </summary>
        public override string allInsert()
        {
            // Keep this order identical to allInsertValues: an INSERT matches columns to values by
            // position, so swapping two lines in only one list would store, say, Nome's value in
            // Tipo.
            return $@"
                    {SqlField.onlyField(()=>Codigo)},
                    {SqlField.onlyField(()=>Nome)},
                    {SqlField.onlyField(()=>Tipo)},
                    {SqlField.onlyField(()=>Inativo)},
                    {SqlField.onlyField(()=>DataAlteracao)},
                    {SqlField.onlyField(()=>Dias)},
                    {SqlField.onlyField(()=>Taxa)},
                    {SqlField.onlyField(()=>Status)},
                    {SqlField.onlyField(()=>DebitoPreDatado)},
                    {SqlField.onlyField(()=>Voucher)},
                    {SqlField.onlyField(()=>Cli_For__Ide)},
                    {SqlField.onlyField(()=>Pix)},
                    {SqlField.onlyField(()=>Adquirente)},
                    {SqlField.onlyField(()=>Bandeira__Ide)},
                    {SqlField.onlyField(()=>CodigoMarketPlace)},
                    {SqlField.onlyField(()=>Intermediador)},
                    {SqlField.onlyField(()=>TaxaFixa)},
                    {SqlField.onlyField(()=>ContaBancaria__Ide)},
                    {SqlField.onlyField(()=>Ide)},
                    {SqlField.onlyField(()=>SaveWeb)},
                    {SqlField.onlyField(()=>DiasDemaisParcelas)},
                    {SqlField.onlyField(()=>TipoPosIntegrado)},
                    {SqlField.onlyField(()=>ChaveUnicaEmpresaPos)},
                    {SqlField.onlyField(()=>SerialPos)},
                    {SqlField.onlyField(()=>PlanoConta1__Codigo)},
                    {SqlField.onlyField(()=>PlanoConta1__Ide)},
                    {SqlField.onlyField(()=>ShipayPixDict)},
                    {SqlField.onlyField(()=>IdentificadorTef)}
                    ";
        }

        /// <summary>
        /// Placeholder list for the insert values, produced by SqlFilter.get like the parameter
        /// names in getParameters.
        /// </summary>
        public override string allInsertValues()
        {
            // 28 entries, one for each entry in allInsert, in the same order.
            return $@"
                    {SqlFilter.get(()=>Codigo)},
                    {SqlFilter.get(()=>Nome)},
                    {SqlFilter.get(()=>Tipo)},
                    {SqlFilter.get(()=>Inativo)},
                    {SqlFilter.get(()=>DataAlteracao)},
                    {SqlFilter.get(()=>Dias)},
                    {SqlFilter.get(()=>Taxa)},
                    {SqlFilter.get(()=>Status)},
                    {SqlFilter.get(()=>DebitoPreDatado)},
                    {SqlFilter.get(()=>Voucher)},
                    {SqlFilter.get(()=>Cli_For__Ide)},
                    {SqlFilter.get(()=>Pix)},
                    {SqlFilter.get(()=>Adquirente)},
                    {SqlFilter.get(()=>Bandeira__Ide)},
                    {SqlFilter.get(()=>CodigoMarketPlace)},
                    {SqlFilter.get(()=>Intermediador)},
                    {SqlFilter.get(()=>TaxaFixa)},
                    {SqlFilter.get(()=>ContaBancaria__Ide)},
                    {SqlFilter.get(()=>Ide)},
                    {SqlFilter.get(()=>SaveWeb)},
                    {SqlFilter.get(()=>DiasDemaisParcelas)},
                    {SqlFilter.get(()=>TipoPosIntegrado)},
                    {SqlFilter.get(()=>ChaveUnicaEmpresaPos)},
                    {SqlFilter.get(()=>SerialPos)},
                    {SqlFilter.get(()=>PlanoConta1__Codigo)},
                    {SqlFilter.get(()=>PlanoConta1__Ide)},
                    {SqlFilter.get(()=>ShipayPixDict)},
                    {SqlFilter.get(()=>IdentificadorTef)}
                    ";
        }

        /// <summary>
        /// Assignment list for the update, one equalOnlyField fragment per column, each built from
        /// its own member, so order matters less here than in the insert lists.
        /// </summary>
        public override string allUpdateValues()
        {
            // Ide is in this list too, so an update also sets Ide from the entity's Ide parameter.
            return $@"
                    {SqlFilter.equalOnlyField(()=>Codigo)},
                    {SqlFilter.equalOnlyField(()=>Nome)},
                    {SqlFilter.equalOnlyField(()=>Tipo)},
                    {SqlFilter.equalOnlyField(()=>Inativo)},
                    {SqlFilter.equalOnlyField(()=>DataAlteracao)},
                    {SqlFilter.equalOnlyField(()=>Dias)},
                    {SqlFilter.equalOnlyField(()=>Taxa)},
                    {SqlFilter.equalOnlyField(()=>Status)},
                    {SqlFilter.equalOnlyField(()=>DebitoPreDatado)},
                    {SqlFilter.equalOnlyField(()=>Voucher)},
                    {SqlFilter.equalOnlyField(()=>Cli_For__Ide)},
                    {SqlFilter.equalOnlyField(()=>Pix)},
                    {SqlFilter.equalOnlyField(()=>Adquirente)},
                    {SqlFilter.equalOnlyField(()=>Bandeira__Ide)},
                    {SqlFilter.equalOnlyField(()=>CodigoMarketPlace)},
                    {SqlFilter.equalOnlyField(()=>Intermediador)},
                    {SqlFilter.equalOnlyField(()=>TaxaFixa)},
                    {SqlFilter.equalOnlyField(()=>ContaBancaria__Ide)},
                    {SqlFilter.equalOnlyField(()=>Ide)},
                    {SqlFilter.equalOnlyField(()=>SaveWeb)},
                    {SqlFilter.equalOnlyField(()=>DiasDemaisParcelas)},
                    {SqlFilter.equalOnlyField(()=>TipoPosIntegrado)},   
                    {SqlFilter.equalOnlyField(()=>ChaveUnicaEmpresaPos)},
                    {SqlFilter.equalOnlyField(()=>SerialPos)},
                    {SqlFilter.equalOnlyField(()=>PlanoConta1__Codigo)},
                    {SqlFilter.equalOnlyField(()=>PlanoConta1__Ide)},
                    {SqlFilter.equalOnlyField(()=>ShipayPixDict)},
                    {SqlFilter.equalOnlyField(()=>IdentificadorTef)}
                    ";
        }

        /// <summary>
        /// Reads the current row into a new entity using each field's stored column position; if
        /// buildIndex has not run, every field is still 0 and every property would be read from the
        /// first column.
        /// </summary>
        public override AdministradoraCartao fill(SqlDataReader dr)
        {
            // Each reader extension must match the column's type, mirroring the SqlDbType in
            // getParameters: Inativo is Bit there and toBool here, Taxa is Decimal there and
            // toDecimal here.
            return new AdministradoraCartao()
            {
                Codigo = dr.toInt(Codigo),
                Nome = dr.toString(Nome),
                Tipo = dr.toString(Tipo),
                Inativo = dr.toBool(Inativo),
                DataAlteracao = dr.toDateTime(DataAlteracao),
                Dias = dr.toInt(Dias),
                Taxa = dr.toDecimal(Taxa),
                Status = dr.toInt(Status),
                DebitoPreDatado = dr.toBool(DebitoPreDatado),
                Voucher = dr.toBool(Voucher),
                Cli_For__Ide = dr.toGuid(Cli_For__Ide),
                Pix = dr.toBool(Pix),
                Adquirente = dr.toString(Adquirente),
                Bandeira__Ide = dr.toGuid(Bandeira__Ide),
                CodigoMarketPlace = dr.toString(CodigoMarketPlace),
                Intermediador = dr.toBool(Intermediador),
                TaxaFixa = dr.toDecimal(TaxaFixa),
                ContaBancaria__Ide = dr.toGuid(ContaBancaria__Ide),
                Ide = dr.toGuid(Ide),
                SaveWeb = dr.toBool(SaveWeb),
                DiasDemaisParcelas = dr.toInt(DiasDemaisParcelas),
                TipoPosIntegrado = dr.toInt(TipoPosIntegrado),
                ChaveUnicaEmpresaPos = dr.toString(ChaveUnicaEmpresaPos),
                SerialPos = dr.toString(SerialPos),
                PlanoConta1__Codigo = dr.toInt(PlanoConta1__Codigo),
                PlanoConta1__Ide = dr.toGuid(PlanoConta1__Ide),
                ShipayPixDict = dr.toString(ShipayPixDict),
                IdentificadorTef = dr.toString(IdentificadorTef),
            };
        }

        /// <summary>
        /// Fills the AdministradoraCartao from the current row, then PlanoConta1 from the same row;
        /// it relies on buildIndexJoin having set the positions of both this record and
        /// PlanoConta1DR.
        /// </summary>
        public override AdministradoraCartao fillJoin(SqlDataReader dr)
        {
            AdministradoraCartao fillJoinObj = fill(dr);

            // Same reader row as the call above, so both records read one joined row, each with
            // its own column positions.
            fillJoinObj.PlanoConta1 = PlanoConta1DR.fill(dr);
            return fillJoinObj;
        }

        /// <summary>
        /// Asks getIndex for each column's position in the reader, passing alias along, and stores
        /// it in the field of the same name; for example if Codigo is the reader's third column
        /// (ordinal 2), Codigo becomes 2 and fill then reads dr.toInt(2).
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {

            // Call once per result set, before fill; the positions stay on this instance, so a
            // later reader with a different column order needs a fresh call.
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Dias = SqlFunction.getIndex(() => Dias, dr, alias);
            Taxa = SqlFunction.getIndex(() => Taxa, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            DebitoPreDatado = SqlFunction.getIndex(() => DebitoPreDatado, dr, alias);
            Voucher = SqlFunction.getIndex(() => Voucher, dr, alias);
            Cli_For__Ide = SqlFunction.getIndex(() => Cli_For__Ide, dr, alias);
            Pix = SqlFunction.getIndex(() => Pix, dr, alias);
            Adquirente = SqlFunction.getIndex(() => Adquirente, dr, alias);
            Bandeira__Ide = SqlFunction.getIndex(() => Bandeira__Ide, dr, alias);
            CodigoMarketPlace = SqlFunction.getIndex(() => CodigoMarketPlace, dr, alias);
            Intermediador = SqlFunction.getIndex(() => Intermediador, dr, alias);
            TaxaFixa = SqlFunction.getIndex(() => TaxaFixa, dr, alias);
            ContaBancaria__Ide = SqlFunction.getIndex(() => ContaBancaria__Ide, dr, alias);
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            DiasDemaisParcelas = SqlFunction.getIndex(() => DiasDemaisParcelas, dr, alias);
            TipoPosIntegrado = SqlFunction.getIndex(() => TipoPosIntegrado, dr, alias);
            ChaveUnicaEmpresaPos = SqlFunction.getIndex(() => ChaveUnicaEmpresaPos, dr, alias);
            SerialPos = SqlFunction.getIndex(() => SerialPos, dr, alias);
            PlanoConta1__Codigo = SqlFunction.getIndex(() => PlanoConta1__Codigo, dr, alias);
            PlanoConta1__Ide = SqlFunction.getIndex(() => PlanoConta1__Ide, dr, alias);
            ShipayPixDict = SqlFunction.getIndex(() => ShipayPixDict, dr, alias);
            IdentificadorTef = SqlFunction.getIndex(() => IdentificadorTef, dr, alias);
        }

        /// <summary>
        /// Indexes this record's columns and then PlanoConta1's from the same reader, the pairing
        /// fillJoin needs.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);


            // No alias is passed, so PlanoConta1DR resolves its columns with its default null
            // alias even when this record used one; a joined query must expose the plan's columns
            // in that form.
            PlanoConta1DR.buildIndex(dr);
        }

        /// <summary>
        /// Select list for this record: one SqlField.get entry per column, each given the same
        /// alias. Pass the same alias value to buildIndex when reading the result, so both sides
        /// use one column naming.
        /// </summary>
        public override string allFields(string alias = null)
        {
            // Lists the same 28 columns as allInsert; a column added elsewhere but left out here
            // would not be in the result for buildIndex and fill to read.
            return $@"
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Inativo, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Dias, alias)},
                {SqlField.get(() => Taxa, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => DebitoPreDatado, alias)},
                {SqlField.get(() => Voucher, alias)},
                {SqlField.get(() => Cli_For__Ide, alias)},
                {SqlField.get(() => Pix, alias)},
                {SqlField.get(() => Adquirente, alias)},
                {SqlField.get(() => Bandeira__Ide, alias)},
                {SqlField.get(() => CodigoMarketPlace, alias)},
                {SqlField.get(() => Intermediador, alias)},
                {SqlField.get(() => TaxaFixa, alias)},
                {SqlField.get(() => ContaBancaria__Ide, alias)},
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => SaveWeb, alias)},
                {SqlField.get(() => DiasDemaisParcelas, alias)},
                {SqlField.get(() => TipoPosIntegrado, alias)},
                {SqlField.get(() => ChaveUnicaEmpresaPos, alias)},
                {SqlField.get(() => SerialPos, alias)},
                {SqlField.get(() => PlanoConta1__Codigo, alias)},
                {SqlField.get(() => PlanoConta1__Ide, alias)},
                {SqlField.get(() => ShipayPixDict, alias)},
                {SqlField.get(() => IdentificadorTef, alias)}
                ";
        }
    }
}
