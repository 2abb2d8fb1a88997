/*
 * Maps the Machine table to Machine entities. It builds the SQL fragments for select, insert and
 * update, supplies the SqlParameter set that feeds them, and reads result rows back into entities.
 * Each int field has two roles: its member name, captured by a lambda, gives the helpers the
 * column or parameter name, while its value holds that column's ordinal in the current reader.
 * buildIndex must run on a reader before fill, since fill reads every column by those stored
 * ordinals; an unset field is still 0 and points at the first column.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Record mapper for Machine. An instance carries reader ordinals as state, so one buildIndex
    /// result serves every fill on the same reader.
    /// </summary>
    public class MachineCoreDR : DataRecord<Machine>
    {
        /// <summary>
        /// Bare table name, as opposed to TABLE_ALIAS, which adds the record's own class name as
        /// the SQL alias.
        /// </summary>
        public override string TABLE_NAME => "Machine";

        /// <summary>
        /// The alias text after AS matches the class name, so columns can be qualified by it when
        /// this record is part of a larger query.
        /// </summary>
        public override string TABLE_ALIAS => "Machine AS MachineCoreDR";

        /// <summary>
        /// Ordinal of the uniqueidentifier key column, set by buildIndex and read by fill. Its name
        /// also forms the PK filter.
        /// </summary>
        public int Ide;

        /// <summary>
        /// Id appears only on the read side: fill, buildIndex and allFields. It is not among the
        /// parameters, the insert columns or the update assignments, so a value set on the entity
        /// is never written by this record.
        /// </summary>
        public int Id;

        public int DataAlteracao;

        public int Status;

        public int NomeComputador;

        public int Processador;

        public int Memoria;

        public int MacAddress;

        public int BancoTamanho;

        public int Ssd;

        public int VersaoMibevio;

        public int ConexaoBanco;

        public int ConexaoBancoServidorBridge;

        public int TokenBridge;

        public int UltimoLogin;

        public int Windows;

        public int DataInstalacaoWindows;

        public int Ip;

        public int HdLivre;
        /// <summary>
        /// Key condition in the same equalOnlyField form used for each assignment in
        /// allUpdateValues, built from Ide alone.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// Builds one parameter per written column. SqlFilter.get names each one, and
        /// allInsertValues uses the same call for its placeholders, so the names line up by
        /// construction. The SqlDbType here must agree with the reader converter in fill; for
        /// example, Memoria is BigInt here and toLong there.
        /// </summary>
        public override SqlParameter[] getParameters(Machine obj)
        {
            // Eighteen entries, the same set and order as allInsert and allInsertValues, with Id
            // left out. Adding a column means touching all three lists plus fill, buildIndex and
            // allFields.
            SqlParameter[] parametros = {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => NomeComputador), System.Data.SqlDbType.VarChar, obj.NomeComputador),
                SqlDbParameter.create(SqlFilter.get(() => Processador), System.Data.SqlDbType.VarChar, obj.Processador),
                SqlDbParameter.create(SqlFilter.get(() => Memoria), System.Data.SqlDbType.BigInt, obj.Memoria),
                SqlDbParameter.create(SqlFilter.get(() => MacAddress), System.Data.SqlDbType.VarChar, obj.MacAddress),
                SqlDbParameter.create(SqlFilter.get(() => BancoTamanho), System.Data.SqlDbType.BigInt, obj.BancoTamanho),
                SqlDbParameter.create(SqlFilter.get(() => Ssd), System.Data.SqlDbType.Bit, obj.Ssd),
                SqlDbParameter.create(SqlFilter.get(() => VersaoMibevio), System.Data.SqlDbType.VarChar, obj.VersaoMibevio),
                SqlDbParameter.create(SqlFilter.get(() => ConexaoBanco), System.Data.SqlDbType.VarChar, obj.ConexaoBanco),
                SqlDbParameter.create(SqlFilter.get(() => ConexaoBancoServidorBridge), System.Data.SqlDbType.VarChar, obj.ConexaoBancoServidorBridge),
                SqlDbParameter.create(SqlFilter.get(() => TokenBridge), System.Data.SqlDbType.UniqueIdentifier, obj.TokenBridge),
                SqlDbParameter.create(SqlFilter.get(() => UltimoLogin), System.Data.SqlDbType.DateTime, obj.UltimoLogin),
                SqlDbParameter.create(SqlFilter.get(() => Windows), System.Data.SqlDbType.VarChar, obj.Windows),
                SqlDbParameter.create(SqlFilter.get(() => DataInstalacaoWindows), System.Data.SqlDbType.DateTime, obj.DataInstalacaoWindows),
                SqlDbParameter.create(SqlFilter.get(() => Ip), System.Data.SqlDbType.VarChar, obj.Ip),
                SqlDbParameter.create(SqlFilter.get(() => HdLivre), System.Data.SqlDbType.BigInt, obj.HdLivre),
            };

            // A new array is built on every call, so callers can attach it to a command without
            // sharing parameter objects between commands.
            return parametros;
        }
        /// <summary>
        /// Column list for an INSERT. Its positions must match allInsertValues one to one, or
        /// values land in the wrong columns.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => NomeComputador)},
                    {SqlField.onlyField(() => Processador)},
                    {SqlField.onlyField(() => Memoria)},
                    {SqlField.onlyField(() => MacAddress)},
                    {SqlField.onlyField(() => BancoTamanho)},
                    {SqlField.onlyField(() => Ssd)},
                    {SqlField.onlyField(() => VersaoMibevio)},
                    {SqlField.onlyField(() => ConexaoBanco)},
                    {SqlField.onlyField(() => ConexaoBancoServidorBridge)},
                    {SqlField.onlyField(() => TokenBridge)},
                    {SqlField.onlyField(() => UltimoLogin)},
                    {SqlField.onlyField(() => Windows)},
                    {SqlField.onlyField(() => DataInstalacaoWindows)},
                    {SqlField.onlyField(() => Ip)},
                    {SqlField.onlyField(() => HdLivre)}
                    ";
        }

        /// <summary>
        /// VALUES placeholders in the same order as allInsert. Each comes from SqlFilter.get, just
        /// like the parameter names in getParameters.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => NomeComputador)},
                    {SqlFilter.get(() => Processador)},
                    {SqlFilter.get(() => Memoria)},
                    {SqlFilter.get(() => MacAddress)},
                    {SqlFilter.get(() => BancoTamanho)},
                    {SqlFilter.get(() => Ssd)},
                    {SqlFilter.get(() => VersaoMibevio)},
                    {SqlFilter.get(() => ConexaoBanco)},
                    {SqlFilter.get(() => ConexaoBancoServidorBridge)},
                    {SqlFilter.get(() => TokenBridge)},
                    {SqlFilter.get(() => UltimoLogin)},
                    {SqlFilter.get(() => Windows)},
                    {SqlFilter.get(() => DataInstalacaoWindows)},
                    {SqlFilter.get(() => Ip)},
                    {SqlFilter.get(() => HdLivre)}
                    ";
        }
        /// <summary>
        /// SET list for an UPDATE. Ide is included among the assignments, and it is also the column
        /// that PK filters on.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => NomeComputador)},
                    {SqlFilter.equalOnlyField(() => Processador)},
                    {SqlFilter.equalOnlyField(() => Memoria)},
                    {SqlFilter.equalOnlyField(() => MacAddress)},
                    {SqlFilter.equalOnlyField(() => BancoTamanho)},
                    {SqlFilter.equalOnlyField(() => Ssd)},
                    {SqlFilter.equalOnlyField(() => VersaoMibevio)},
                    {SqlFilter.equalOnlyField(() => ConexaoBanco)},
                    {SqlFilter.equalOnlyField(() => ConexaoBancoServidorBridge)},
                    {SqlFilter.equalOnlyField(() => TokenBridge)},
                    {SqlFilter.equalOnlyField(() => UltimoLogin)},
                    {SqlFilter.equalOnlyField(() => Windows)},
                    {SqlFilter.equalOnlyField(() => DataInstalacaoWindows)},
                    {SqlFilter.equalOnlyField(() => Ip)},
                    {SqlFilter.equalOnlyField(() => HdLivre)}
                    ";
        }

        /// <summary>
        /// Converts the current row using the ordinals stored by buildIndex; it does not look up
        /// columns by name here. The converter chosen for each column follows its SQL type: toGuid
        /// for uniqueidentifier, toLong for bigint, toBool for bit.
        /// </summary>
        public override Machine fill(SqlDataReader dr)
        {
            var obj = new Machine();

            // Each field passed here is an int ordinal, not a name. If buildIndex ran with a
            // different alias or a different column list, these positions read the wrong columns.
            obj.Ide = dr.toGuid(Ide);
            // Id is read here even though it is never written, so the select built from allFields
            // must include it.
            obj.Id = dr.toInt(Id);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.NomeComputador = dr.toString(NomeComputador);
            obj.Processador = dr.toString(Processador);
            // Memoria, BancoTamanho and HdLivre are bound as BigInt, hence read with toLong, not
            // toInt.
            obj.Memoria = dr.toLong(Memoria);
            obj.MacAddress = dr.toString(MacAddress);
            obj.BancoTamanho = dr.toLong(BancoTamanho);
            obj.Ssd = dr.toBool(Ssd);
            obj.VersaoMibevio = dr.toString(VersaoMibevio);
            obj.ConexaoBanco = dr.toString(ConexaoBanco);
            obj.ConexaoBancoServidorBridge = dr.toString(ConexaoBancoServidorBridge);
            obj.TokenBridge = dr.toGuid(TokenBridge);
            obj.UltimoLogin = dr.toDateTime(UltimoLogin);
            obj.Windows = dr.toString(Windows);
            obj.DataInstalacaoWindows = dr.toDateTime(DataInstalacaoWindows);
            obj.Ip = dr.toString(Ip);
            obj.HdLivre = dr.toLong(HdLivre);

            return obj;
        }

        /// <summary>
        /// No joined records are attached, so a join read gives the same result as a plain fill.
        /// </summary>
        public override Machine fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            
            return obj;
        }

        /// <summary>
        /// Resolves each column's ordinal in the reader once and stores it in the matching field.
        /// The optional alias parameter is the same one allFields takes; pass the alias used when
        /// the select list was built so the lookups find the same columns.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The lambda gives SqlFunction the member name, and the result overwrites that same
            // member's value with the ordinal.
            this.Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => Id, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => Status, dr, alias);
            this.NomeComputador = SqlFunction.getIndex(() => NomeComputador, dr, alias);
            this.Processador = SqlFunction.getIndex(() => Processador, dr, alias);
            this.Memoria = SqlFunction.getIndex(() => Memoria, dr, alias);
            this.MacAddress = SqlFunction.getIndex(() => MacAddress, dr, alias);
            this.BancoTamanho = SqlFunction.getIndex(() => BancoTamanho, dr, alias);
            this.Ssd = SqlFunction.getIndex(() => Ssd, dr, alias);
            this.VersaoMibevio = SqlFunction.getIndex(() => VersaoMibevio, dr, alias);
            this.ConexaoBanco = SqlFunction.getIndex(() => ConexaoBanco, dr, alias);
            this.ConexaoBancoServidorBridge = SqlFunction.getIndex(() => ConexaoBancoServidorBridge, dr, alias);
            this.TokenBridge = SqlFunction.getIndex(() => TokenBridge, dr, alias);
            this.UltimoLogin = SqlFunction.getIndex(() => UltimoLogin, dr, alias);
            this.Windows = SqlFunction.getIndex(() => Windows, dr, alias);
            this.DataInstalacaoWindows = SqlFunction.getIndex(() => DataInstalacaoWindows, dr, alias);
            this.Ip = SqlFunction.getIndex(() => Ip, dr, alias);
            this.HdLivre = SqlFunction.getIndex(() => HdLivre, dr, alias);
        }

        /// <summary>
        /// Delegates straight to buildIndex, because fillJoin likewise reads only this record's own
        /// columns.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            
        }
        /// <summary>
        /// Select list with every column, including Id, each optionally qualified by alias. Its
        /// members must cover everything buildIndex looks up and fill reads.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => NomeComputador, alias)},
                {SqlField.get(() => Processador, alias)},
                {SqlField.get(() => Memoria, alias)},
                {SqlField.get(() => MacAddress, alias)},
                {SqlField.get(() => BancoTamanho, alias)},
                {SqlField.get(() => Ssd, alias)},
                {SqlField.get(() => VersaoMibevio, alias)},
                {SqlField.get(() => ConexaoBanco, alias)},
                {SqlField.get(() => ConexaoBancoServidorBridge, alias)},
                {SqlField.get(() => TokenBridge, alias)},
                {SqlField.get(() => UltimoLogin, alias)},
                {SqlField.get(() => Windows, alias)},
                {SqlField.get(() => DataInstalacaoWindows, alias)},
                {SqlField.get(() => Ip, alias)},
                {SqlField.get(() => HdLivre, alias)}
                ";
        }
    }
}
