/*
 * Maps the MesaReserva table to the MesaReserva entity by building column lists, parameter
 * placeholders and SqlParameter arrays for inserts and updates, and by reading query rows back
 * into entities. The public int fields are shared state: buildIndex stores each column's ordinal
 * in the current SqlDataReader, and fill then reads through those ordinals. So buildIndex must run
 * against a reader before fill is called on its rows. The SQL-text builders and getParameters all
 * use the same member expressions, which keeps names and placeholders consistent across them.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Data;
using static Util.Extensions.SqlDataReaderExtension;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Each column appears as a field of this record, and DataRecord&lt;Entity.MesaReserva&gt;
    /// supplies the base contract that is overridden here.
    /// </summary>
    public class MesaReservaCoreDR : DataRecord<Entity.MesaReserva>
    {
        /// <summary>
        /// The int fields hold reader column ordinals, not row values; they stay at their default
        /// until buildIndex assigns them.
        /// </summary>
        public int Ide;
        public int Id;
        public int Mesa__Ide;
        public int Data;
        public int QtdePessoa;
        public int Obs;
        public int UsuarioBloqueou__Ide;
        public int DataBloqueio;
        public int UsuarioDesbloqueou__Ide;
        public int DataDesbloqueou;
        public int PreBloqueio;
        public int DataAlteracao;
        public int Status;
        public int SaveWeb;
        /// <summary>
        /// The primary-key filter is built from Ide alone with equalOnlyField, the same helper used
        /// for each assignment in allUpdateValues.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
        /// <summary>
        /// Built with lessOnlyField instead of equalOnlyField, so this DataAlteracao expression
        /// differs in form from PK.
        /// </summary>
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }

        /// <summary>
        /// Each parameter's name comes from SqlFilter.get on the same member that allInsertValues
        /// uses, so each placeholder in that text has a matching parameter here. Id has no entry,
        /// and it is likewise absent from the insert and update lists.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.MesaReserva obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Mesa__Ide), SqlDbType.UniqueIdentifier, obj.Mesa__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
            SqlDbParameter.create(SqlFilter.get(() => QtdePessoa), SqlDbType.Int, obj.QtdePessoa),
            SqlDbParameter.create(SqlFilter.get(() => Obs), SqlDbType.VarChar, obj.Obs),
            SqlDbParameter.create(SqlFilter.get(() => UsuarioBloqueou__Ide), SqlDbType.UniqueIdentifier, obj.UsuarioBloqueou__Ide),
            SqlDbParameter.create(SqlFilter.get(() => DataBloqueio), SqlDbType.DateTime, obj.DataBloqueio),
            SqlDbParameter.create(SqlFilter.get(() => UsuarioDesbloqueou__Ide), SqlDbType.UniqueIdentifier, obj.UsuarioDesbloqueou__Ide),
            SqlDbParameter.create(SqlFilter.get(() => DataDesbloqueou), SqlDbType.DateTime, obj.DataDesbloqueou),
            SqlDbParameter.create(SqlFilter.get(() => PreBloqueio), SqlDbType.Int, obj.PreBloqueio),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
        };

        /// <summary>
        /// Column names for an INSERT, with no alias; they must stay in the same order as
        /// allInsertValues so that each value lines up with its column.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Mesa__Ide)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => QtdePessoa)},
                    {SqlField.onlyField(() => Obs)},
                    {SqlField.onlyField(() => UsuarioBloqueou__Ide)},
                    {SqlField.onlyField(() => DataBloqueio)},
                    {SqlField.onlyField(() => UsuarioDesbloqueou__Ide)},
                    {SqlField.onlyField(() => DataDesbloqueou)},
                    {SqlField.onlyField(() => PreBloqueio)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";

        /// <summary>
        /// Placeholder list matching allInsert one for one: 13 columns, Ide through SaveWeb, with
        /// Id omitted.
        /// </summary>
        public override string allInsertValues() =>
                    $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Mesa__Ide)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => QtdePessoa)},
                    {SqlFilter.get(() => Obs)},
                    {SqlFilter.get(() => UsuarioBloqueou__Ide)},
                    {SqlFilter.get(() => DataBloqueio)},
                    {SqlFilter.get(() => UsuarioDesbloqueou__Ide)},
                    {SqlFilter.get(() => DataDesbloqueou)},
                    {SqlFilter.get(() => PreBloqueio)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";

        /// <summary>
        /// SET-style assignments for an UPDATE, built with the same helper as PK, so Ide appears
        /// here as an assignment as well as in the key filter.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Mesa__Ide)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => QtdePessoa)},
                    {SqlFilter.equalOnlyField(() => Obs)},
                    {SqlFilter.equalOnlyField(() => UsuarioBloqueou__Ide)},
                    {SqlFilter.equalOnlyField(() => DataBloqueio)},
                    {SqlFilter.equalOnlyField(() => UsuarioDesbloqueou__Ide)},
                    {SqlFilter.equalOnlyField(() => DataDesbloqueou)},
                    {SqlFilter.equalOnlyField(() => PreBloqueio)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";

        public override string TABLE_NAME { get; } = "MesaReserva";
        /// <summary>
        /// The table is aliased with the class name; allFields and buildIndex take that alias as an
        /// optional argument.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "MesaReserva AS MesaReservaCoreDR";

        /// <summary>
        /// Builds one entity from the reader's current row, reading each column at the ordinal that
        /// buildIndex stored. The typed helpers mirror the SqlDbType values in getParameters:
        /// UniqueIdentifier columns are read with toGuid, DateTime with toDateTime, and so on.
        /// </summary>
        public override MesaReserva fill(SqlDataReader dr)
        {
            MesaReserva __entity = new MesaReserva();
            __entity.Ide = dr.toGuid(Ide);
            // Id is only ever read back, since no insert or update text includes it.
            __entity.Id = dr.toInt(Id);
            __entity.Mesa__Ide = dr.toGuid(Mesa__Ide);
            __entity.Data = dr.toDateTime(Data);
            __entity.QtdePessoa = dr.toInt(QtdePessoa);
            __entity.Obs = dr.toString(Obs);
            __entity.UsuarioBloqueou__Ide = dr.toGuid(UsuarioBloqueou__Ide);
            __entity.DataBloqueio = dr.toDateTime(DataBloqueio);
            __entity.UsuarioDesbloqueou__Ide = dr.toGuid(UsuarioDesbloqueou__Ide);
            __entity.DataDesbloqueou = dr.toDateTime(DataDesbloqueou);
            __entity.PreBloqueio = dr.toInt(PreBloqueio);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            // SaveWeb is sent as SqlDbType.Bit and read back here with toBool.
            __entity.SaveWeb = dr.toBool(SaveWeb);
            return __entity;
        }

        /// <summary>
        /// No joined tables are read for this record, so the join path gives the same entity as
        /// fill.
        /// </summary>
        public override MesaReserva fillJoin(SqlDataReader dr)
        {
            MesaReserva __entity = fill(dr);
            return __entity;
        }

        /// <summary>
        /// Resolves each column's ordinal in dr, optionally qualified by alias, and stores it in
        /// the field of the same name so that fill can read by index. Call it again whenever the
        /// reader's column layout changes.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Mesa__Ide = SqlFunction.getIndex(() => this.Mesa__Ide, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.QtdePessoa = SqlFunction.getIndex(() => this.QtdePessoa, dr, alias);
            this.Obs = SqlFunction.getIndex(() => this.Obs, dr, alias);
            this.UsuarioBloqueou__Ide = SqlFunction.getIndex(() => this.UsuarioBloqueou__Ide, dr, alias);
            this.DataBloqueio = SqlFunction.getIndex(() => this.DataBloqueio, dr, alias);
            this.UsuarioDesbloqueou__Ide = SqlFunction.getIndex(() => this.UsuarioDesbloqueou__Ide, dr, alias);
            this.DataDesbloqueou = SqlFunction.getIndex(() => this.DataDesbloqueou, dr, alias);
            this.PreBloqueio = SqlFunction.getIndex(() => this.PreBloqueio, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.SaveWeb = SqlFunction.getIndex(() => this.SaveWeb, dr, alias);
        }

        /// <summary>
        /// Delegates to buildIndex because this record has no join columns of its own.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// SELECT column list, optionally alias-qualified. Unlike allInsert, it includes Id, and it
        /// covers the same 14 members that buildIndex resolves.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Mesa__Ide, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => QtdePessoa, alias)},
                {SqlField.get(() => Obs, alias)},
                {SqlField.get(() => UsuarioBloqueou__Ide, alias)},
                {SqlField.get(() => DataBloqueio, alias)},
                {SqlField.get(() => UsuarioDesbloqueou__Ide, alias)},
                {SqlField.get(() => DataDesbloqueou, alias)},
                {SqlField.get(() => PreBloqueio, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
    }
}
