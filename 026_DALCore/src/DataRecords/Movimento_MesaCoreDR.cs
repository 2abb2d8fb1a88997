/*
 * Maps the Movimento_Mesa table to and from Movimento_Mesa entities, supplying the column lists,
 * SQL parameters and row readers that the DataRecord base uses for reads, inserts and updates.
 * Each int field named after a column plays two roles. Passed inside a lambda, the field gives its
 * name to the SQL helpers. Its value holds that column's ordinal in the current reader. buildIndex
 * or buildIndexJoin must therefore run on a reader before fill or fillJoin, since those read at
 * the stored ordinals. Joined reads nest a Mesa with its Setor, a second Movimento_Mesa row with
 * its own Mesa, and the Garcom, each through its own sub-record.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;
using static DALCore.Databases.SqlRecords.SqlFilter;

namespace DALCore.DataRecords
{
    /// <summary>
    /// The instance holds state: buildIndex overwrites its int fields with ordinals, so they
    /// reflect only the last reader it was indexed against.
    /// </summary>
    public class Movimento_MesaCoreDR : DataRecord<Movimento_Mesa>
    {
        /// <summary>
        /// Alias under which the second Movimento_Mesa row's columns are looked up in a joined
        /// reader, keeping them apart from this record's columns of the same names.
        /// </summary>
        public string aliasMovMesaAssoc = "MovMesaAssoc";
        /// <summary>
        /// Alias for the Mesa row belonging to the associated movement, distinct from the default
        /// names MesaDR uses for the main movement's Mesa.
        /// </summary>
        public string aliasMesaMovMesaAssoc = "MesaMovMesaAssoc";

        /// <summary>
        /// After buildIndex this holds the ordinal of the Ide column. The same field, wrapped in a
        /// lambda, supplies the column name for parameters, filters and the primary key. The int
        /// fields below follow the same pattern.
        /// </summary>
        public int Ide;

        /// <summary>
        /// Sub-record for the Garcom join, indexed with default names in buildIndexJoin and read
        /// last by fillJoin.
        /// </summary>
        public FuncionarioCoreDR GarcomDR = new FuncionarioCoreDR();
        public int Mesa__Ide;

        /// <summary>
        /// Sub-record for the main Mesa join; its own SetorDR is indexed and filled right after it.
        /// </summary>
        public MesaCoreDR MesaDR = new MesaCoreDR();
        /// <summary>
        /// Of this same class, so a joined read can load a second Movimento_Mesa row next to the
        /// first. It has no initializer here, so it needs a value before buildIndexJoin or fillJoin
        /// run.
        /// </summary>
        public Movimento_MesaCoreDR Mesa_AssociadaDR;

        public int Data_Abertura;

        public int Data_Fechamento;

        public int Movimento_Pai__Ide;

        public int StatusMesa;

        public int Qtde_Pessoas;

        public int Save_Machine_Name;

        public int Save_Versao;

        /// <summary>
        /// Id is read by fill and listed in allFields but left out of getParameters, allInsert and
        /// allUpdateValues, so this record reads it and never writes it.
        /// </summary>
        public int Id;

        public int Data_Alteracao;

        public int Movimento_Destino__Ide;

        public int Data_Abertura_Original;

        public int Save_Machine_Mac;

        public int Machine_Name_Alteracao;

        public int Machine_Mac_Alteracao;

        public int Liberar_Movimento;

        public int Garcom_Abertura;

        public int Garcom_Abertura__Ide;

        public int Mesa_Associada__Ide;

        public int TokenBridge;

        public int Status;

        public int SaveWeb;

        public override string TABLE_NAME { get; } = "Movimento_Mesa";

        public override string TABLE_ALIAS { get; } = "Movimento_Mesa AS Movimento_MesaCoreDR";

        /// <summary>
        /// Primary key condition, built from the Ide column alone.
        /// </summary>
        public override string PK => equalOnlyField(() => Ide);

        /// <summary>
        /// Condition that Data_Alteracao is less than or equal to the compared date, exposed to the
        /// base class as DataAlteracaoForSave.
        /// </summary>
        public override string DataAlteracaoForSave => lessEqualOnlyDate(() => Data_Alteracao);

        /// <summary>
        /// Builds one parameter per written column. Names come from get on the same fields that
        /// allInsertValues passes to get, so the values listed there line up with these parameters.
        /// The SqlDbType sets how each entity value is sent, for example Ide as UniqueIdentifier
        /// and SaveWeb as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(Movimento_Mesa obj)
        {
            // These 22 entries must cover the same columns as allInsert and allInsertValues. A
            // column added to one list but not the others yields an insert whose columns, values
            // and parameters no longer match.
            SqlParameter[] ret =
            {
                SqlDbParameter.create(get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(get(() => Mesa__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Mesa__Ide),
                SqlDbParameter.create(get(() => Data_Abertura), System.Data.SqlDbType.DateTime, obj.Data_Abertura),
                SqlDbParameter.create(get(() => Data_Fechamento), System.Data.SqlDbType.DateTime, obj.Data_Fechamento),
                SqlDbParameter.create(get(() => Movimento_Pai__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Movimento_Pai__Ide),
                SqlDbParameter.create(get(() => StatusMesa), System.Data.SqlDbType.Int, obj.StatusMesa),
                SqlDbParameter.create(get(() => Qtde_Pessoas), System.Data.SqlDbType.Int, obj.Qtde_Pessoas),
                SqlDbParameter.create(get(() => Save_Machine_Name), System.Data.SqlDbType.VarChar, obj.Save_Machine_Name),
                SqlDbParameter.create(get(() => Save_Versao), System.Data.SqlDbType.VarChar, obj.Save_Versao),
                SqlDbParameter.create(get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(get(() => Movimento_Destino__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Movimento_Destino__Ide),
                SqlDbParameter.create(get(() => Data_Abertura_Original), System.Data.SqlDbType.DateTime, obj.Data_Abertura_Original),
                SqlDbParameter.create(get(() => Save_Machine_Mac), System.Data.SqlDbType.VarChar, obj.Save_Machine_Mac),
                SqlDbParameter.create(get(() => Machine_Name_Alteracao), System.Data.SqlDbType.VarChar, obj.Machine_Name_Alteracao),
                SqlDbParameter.create(get(() => Machine_Mac_Alteracao), System.Data.SqlDbType.VarChar, obj.Machine_Mac_Alteracao),
                SqlDbParameter.create(get(() => Liberar_Movimento), System.Data.SqlDbType.Int, obj.Liberar_Movimento),
                SqlDbParameter.create(get(() => Garcom_Abertura), System.Data.SqlDbType.Int, obj.Garcom_Abertura),
                SqlDbParameter.create(get(() => Garcom_Abertura__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Garcom_Abertura__Ide),
                SqlDbParameter.create(get(() => Mesa_Associada__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Mesa_Associada__Ide),
                SqlDbParameter.create(get(() => TokenBridge), System.Data.SqlDbType.UniqueIdentifier, obj.TokenBridge),
                SqlDbParameter.create(get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
            };
            return ret;
        }

        /// <summary>
        /// Column-name list for an insert, in the same order as allInsertValues, so each column
        /// pairs with the value in its position.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Mesa__Ide)},
                    {SqlField.onlyField(() => Data_Abertura)},
                    {SqlField.onlyField(() => Data_Fechamento)},
                    {SqlField.onlyField(() => Movimento_Pai__Ide)},
                    {SqlField.onlyField(() => StatusMesa)},
                    {SqlField.onlyField(() => Qtde_Pessoas)},
                    {SqlField.onlyField(() => Save_Machine_Name)},
                    {SqlField.onlyField(() => Save_Versao)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Movimento_Destino__Ide)},
                    {SqlField.onlyField(() => Data_Abertura_Original)},
                    {SqlField.onlyField(() => Save_Machine_Mac)},
                    {SqlField.onlyField(() => Machine_Name_Alteracao)},
                    {SqlField.onlyField(() => Machine_Mac_Alteracao)},
                    {SqlField.onlyField(() => Liberar_Movimento)},
                    {SqlField.onlyField(() => Garcom_Abertura)},
                    {SqlField.onlyField(() => Garcom_Abertura__Ide)},
                    {SqlField.onlyField(() => Mesa_Associada__Ide)},
                    {SqlField.onlyField(() => TokenBridge)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Values side of the insert: for each column, the same name from get that getParameters
        /// gives its parameter.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {get(() => Ide)},
                    {get(() => Mesa__Ide)},
                    {get(() => Data_Abertura)},
                    {get(() => Data_Fechamento)},
                    {get(() => Movimento_Pai__Ide)},
                    {get(() => StatusMesa)},
                    {get(() => Qtde_Pessoas)},
                    {get(() => Save_Machine_Name)},
                    {get(() => Save_Versao)},
                    {get(() => Data_Alteracao)},
                    {get(() => Movimento_Destino__Ide)},
                    {get(() => Data_Abertura_Original)},
                    {get(() => Save_Machine_Mac)},
                    {get(() => Machine_Name_Alteracao)},
                    {get(() => Machine_Mac_Alteracao)},
                    {get(() => Liberar_Movimento)},
                    {get(() => Garcom_Abertura)},
                    {get(() => Garcom_Abertura__Ide)},
                    {get(() => Mesa_Associada__Ide)},
                    {get(() => TokenBridge)},
                    {get(() => Status)},
                    {get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Column assignments for an update, one equalOnlyField per written column. Ide appears
        /// here as well as in PK, and Id is absent.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {equalOnlyField(() => Ide)},
                    {equalOnlyField(() => Mesa__Ide)},
                    {equalOnlyField(() => Data_Abertura)},
                    {equalOnlyField(() => Data_Fechamento)},
                    {equalOnlyField(() => Movimento_Pai__Ide)},
                    {equalOnlyField(() => StatusMesa)},
                    {equalOnlyField(() => Qtde_Pessoas)},
                    {equalOnlyField(() => Save_Machine_Name)},
                    {equalOnlyField(() => Save_Versao)},
                    {equalOnlyField(() => Data_Alteracao)},
                    {equalOnlyField(() => Movimento_Destino__Ide)},
                    {equalOnlyField(() => Data_Abertura_Original)},
                    {equalOnlyField(() => Save_Machine_Mac)},
                    {equalOnlyField(() => Machine_Name_Alteracao)},
                    {equalOnlyField(() => Machine_Mac_Alteracao)},
                    {equalOnlyField(() => Liberar_Movimento)},
                    {equalOnlyField(() => Garcom_Abertura)},
                    {equalOnlyField(() => Garcom_Abertura__Ide)},
                    {equalOnlyField(() => Mesa_Associada__Ide)},
                    {equalOnlyField(() => TokenBridge)},
                    {equalOnlyField(() => Status)},
                    {equalOnlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Builds an entity from the current row using the ordinals stored by buildIndex. Each
        /// reader helper matches the column's type, for example toGuid for the __Ide keys,
        /// toDateTime for the dates and toBool for SaveWeb.
        /// </summary>
        public override Movimento_Mesa fill(SqlDataReader dr)
        {
            Movimento_Mesa obj = new Movimento_Mesa();
            obj.Ide = dr.toGuid(Ide);
            obj.Mesa__Ide = dr.toGuid(Mesa__Ide);
            obj.Data_Abertura = dr.toDateTime(Data_Abertura);
            obj.Data_Fechamento = dr.toDateTime(Data_Fechamento);
            obj.Movimento_Pai__Ide = dr.toGuid(Movimento_Pai__Ide);
            obj.StatusMesa = dr.toInt(StatusMesa);
            obj.Qtde_Pessoas = dr.toInt(Qtde_Pessoas);
            obj.Save_Machine_Name = dr.toString(Save_Machine_Name);
            obj.Save_Versao = dr.toString(Save_Versao);
            // Id is read here even though no write method sends it.
            obj.Id = dr.toInt(Id);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Movimento_Destino__Ide = dr.toGuid(Movimento_Destino__Ide);
            obj.Data_Abertura_Original = dr.toDateTime(Data_Abertura_Original);
            obj.Save_Machine_Mac = dr.toString(Save_Machine_Mac);
            obj.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
            obj.Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao);
            obj.Liberar_Movimento = dr.toInt(Liberar_Movimento);
            obj.Garcom_Abertura = dr.toInt(Garcom_Abertura);
            obj.Garcom_Abertura__Ide = dr.toGuid(Garcom_Abertura__Ide);
            obj.Mesa_Associada__Ide = dr.toGuid(Mesa_Associada__Ide);
            obj.TokenBridge = dr.toGuid(TokenBridge);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        /// <summary>
        /// Fills the root movement and then each joined part from the same row. Nested objects are
        /// attached after their parents exist: obj.Mesa must be set before its Setor, and
        /// obj.Mesa_Associada before its Mesa.
        /// </summary>
        public override Movimento_Mesa fillJoin(SqlDataReader dr)
        {
            Movimento_Mesa obj = fill(dr);
            obj.Mesa = MesaDR.fill(dr);
            obj.Mesa.Setor = MesaDR.SetorDR.fill(dr);
            // Mesa_AssociadaDR reads with the ordinals it stored under aliasMovMesaAssoc, so it
            // takes the second movement's columns rather than this row's.
            obj.Mesa_Associada = Mesa_AssociadaDR.fill(dr);
            obj.Mesa_Associada.Mesa = Mesa_AssociadaDR.MesaDR.fill(dr);
            obj.Garcom = GarcomDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up each column's ordinal in the reader, under the given alias when there is one,
        /// and stores it in the field of the same name. It must run before fill on a reader with
        /// this column layout.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Mesa__Ide = SqlFunction.getIndex(() => Mesa__Ide, dr, alias);
            Data_Abertura = SqlFunction.getIndex(() => Data_Abertura, dr, alias);
            Data_Fechamento = SqlFunction.getIndex(() => Data_Fechamento, dr, alias);
            Movimento_Pai__Ide = SqlFunction.getIndex(() => Movimento_Pai__Ide, dr, alias);
            StatusMesa = SqlFunction.getIndex(() => StatusMesa, dr, alias);
            Qtde_Pessoas = SqlFunction.getIndex(() => Qtde_Pessoas, dr, alias);
            Save_Machine_Name = SqlFunction.getIndex(() => Save_Machine_Name, dr, alias);
            Save_Versao = SqlFunction.getIndex(() => Save_Versao, dr, alias);
            // Id is indexed so that fill can read it.
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Movimento_Destino__Ide = SqlFunction.getIndex(() => Movimento_Destino__Ide, dr, alias);
            Data_Abertura_Original = SqlFunction.getIndex(() => Data_Abertura_Original, dr, alias);
            Save_Machine_Mac = SqlFunction.getIndex(() => Save_Machine_Mac, dr, alias);
            Machine_Name_Alteracao = SqlFunction.getIndex(() => Machine_Name_Alteracao, dr, alias);
            Machine_Mac_Alteracao = SqlFunction.getIndex(() => Machine_Mac_Alteracao, dr, alias);
            Liberar_Movimento = SqlFunction.getIndex(() => Liberar_Movimento, dr, alias);
            Garcom_Abertura = SqlFunction.getIndex(() => Garcom_Abertura, dr, alias);
            Garcom_Abertura__Ide = SqlFunction.getIndex(() => Garcom_Abertura__Ide, dr, alias);
            Mesa_Associada__Ide = SqlFunction.getIndex(() => Mesa_Associada__Ide, dr, alias);
            TokenBridge = SqlFunction.getIndex(() => TokenBridge, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// Indexes this record and every joined sub-record. The linked session and its table use
        /// their own aliases; the other sub-records use each sub-record's default names. The
        /// sub-records indexed here must be the same ones fillJoin reads.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The root is indexed under the caller's alias, or with none when alias is null.
            buildIndex(dr, alias);
            MesaDR.buildIndex(dr);
            MesaDR.SetorDR.buildIndex(dr);
            // The aliased lookups stop the second Movimento_Mesa and its Mesa from picking up the
            // ordinals of same-named columns belonging to the root row and MesaDR.
            Mesa_AssociadaDR.buildIndex(dr, aliasMovMesaAssoc);
            Mesa_AssociadaDR.MesaDR.buildIndex(dr, aliasMesaMovMesaAssoc);
            GarcomDR.buildIndex(dr);
        }

        /// <summary>
        /// Select list of all 23 columns, Id included, with alias passed to each. buildIndex looks
        /// up these same names, so a column indexed there but missing here would have no ordinal to
        /// find.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Mesa__Ide, alias)},
                {SqlField.get(() => Data_Abertura, alias)},
                {SqlField.get(() => Data_Fechamento, alias)},
                {SqlField.get(() => Movimento_Pai__Ide, alias)},
                {SqlField.get(() => StatusMesa, alias)},
                {SqlField.get(() => Qtde_Pessoas, alias)},
                {SqlField.get(() => Save_Machine_Name, alias)},
                {SqlField.get(() => Save_Versao, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Movimento_Destino__Ide, alias)},
                {SqlField.get(() => Data_Abertura_Original, alias)},
                {SqlField.get(() => Save_Machine_Mac, alias)},
                {SqlField.get(() => Machine_Name_Alteracao, alias)},
                {SqlField.get(() => Machine_Mac_Alteracao, alias)},
                {SqlField.get(() => Liberar_Movimento, alias)},
                {SqlField.get(() => Garcom_Abertura, alias)},
                {SqlField.get(() => Garcom_Abertura__Ide, alias)},
                {SqlField.get(() => Mesa_Associada__Ide, alias)},
                {SqlField.get(() => TokenBridge, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
    }
}
