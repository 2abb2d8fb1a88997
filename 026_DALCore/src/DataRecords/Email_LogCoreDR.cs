/*
 * Maps Email_Log rows to Entity.Email_Log objects and back for the DataRecord base class. For
 * writes, getParameters builds one typed SqlParameter per column, and allInsert, allInsertValues
 * and allUpdateValues give the matching column, value and assignment lists. For reads, buildIndex
 * looks up each column's ordinal in a SqlDataReader and stores it in the int field of the same
 * name. fill then copies the current row into a new entity through those ordinals. buildIndex must
 * run on a reader before fill is used on it, and the same instance carries the ordinals between
 * the two calls. Id is selected and read but never written.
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
    /// Maps the Email_Log table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class Email_LogCoreDR : DataRecord<Entity.Email_Log>
    {
        /// <summary>
        /// Ide is the key: PK filters on it, and it is the first entry in every write list.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id appears only on the read side. It is absent from getParameters and from the insert
        /// and update lists, so no write through this mapper ever sets it.
        /// </summary>
        public int Id;
        public int Filial;
        public int Relacionado_Tipo;
        public int Relacionado_Ide;
        public int Servico;
        public int Transaction_ID;
        public int Email_Data;
        public int Email_De;
        public int Email_Para;
        public int Assunto;
        public int Mensagem;
        public int Mensagem_TXT;
        public int Data_Envio;
        public int Usuario_Envio;
        /// <summary>
        /// Usuario_Envio is an Int column and Usuario_Envio__Ide a UniqueIdentifier. Both are
        /// written and read on their own, and nothing here keeps the two consistent.
        /// </summary>
        public int Usuario_Envio__Ide;
        public int Data_Alteracao;
        public int Status;

        /// <summary>
        /// The row key is Ide, not Id, so a lookup or update by PK needs the entity's Ide set.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds the 17 write parameters, one per column except Id. Each is named through
        /// SqlFilter.get, the same call allInsertValues and allUpdateValues use, so every value
        /// they reference has a parameter here. Each SqlDbType pairs with the reader fill uses for
        /// that column: UniqueIdentifier with toGuid, Int with toInt, DateTime with toDateTime,
        /// VarChar with toString.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Email_Log obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Filial), SqlDbType.Int, obj.Filial),
            SqlDbParameter.create(SqlFilter.get(() => Relacionado_Tipo), SqlDbType.Int, obj.Relacionado_Tipo),
            SqlDbParameter.create(SqlFilter.get(() => Relacionado_Ide), SqlDbType.UniqueIdentifier, obj.Relacionado_Ide),
            SqlDbParameter.create(SqlFilter.get(() => Servico), SqlDbType.Int, obj.Servico),
            SqlDbParameter.create(SqlFilter.get(() => Transaction_ID), SqlDbType.UniqueIdentifier, obj.Transaction_ID),
            SqlDbParameter.create(SqlFilter.get(() => Email_Data), SqlDbType.DateTime, obj.Email_Data),
            SqlDbParameter.create(SqlFilter.get(() => Email_De), SqlDbType.VarChar, obj.Email_De),
            SqlDbParameter.create(SqlFilter.get(() => Email_Para), SqlDbType.VarChar, obj.Email_Para),
            SqlDbParameter.create(SqlFilter.get(() => Assunto), SqlDbType.VarChar, obj.Assunto),
            SqlDbParameter.create(SqlFilter.get(() => Mensagem), SqlDbType.VarChar, obj.Mensagem),
            SqlDbParameter.create(SqlFilter.get(() => Mensagem_TXT), SqlDbType.VarChar, obj.Mensagem_TXT),
            SqlDbParameter.create(SqlFilter.get(() => Data_Envio), SqlDbType.DateTime, obj.Data_Envio),
            SqlDbParameter.create(SqlFilter.get(() => Usuario_Envio), SqlDbType.Int, obj.Usuario_Envio),
            SqlDbParameter.create(SqlFilter.get(() => Usuario_Envio__Ide), SqlDbType.UniqueIdentifier, obj.Usuario_Envio__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Lists the same 17 columns as getParameters, in the same order, and allInsertValues lists
        /// their values in that order. A column added to or removed from one of the three must
        /// change in the other two at the same position.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Filial)},
                    {SqlField.onlyField(() => Relacionado_Tipo)},
                    {SqlField.onlyField(() => Relacionado_Ide)},
                    {SqlField.onlyField(() => Servico)},
                    {SqlField.onlyField(() => Transaction_ID)},
                    {SqlField.onlyField(() => Email_Data)},
                    {SqlField.onlyField(() => Email_De)},
                    {SqlField.onlyField(() => Email_Para)},
                    {SqlField.onlyField(() => Assunto)},
                    {SqlField.onlyField(() => Mensagem)},
                    {SqlField.onlyField(() => Mensagem_TXT)},
                    {SqlField.onlyField(() => Data_Envio)},
                    {SqlField.onlyField(() => Usuario_Envio)},
                    {SqlField.onlyField(() => Usuario_Envio__Ide)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// Each value is the SqlFilter.get name that getParameters also gives its parameter,
        /// matched position for position with allInsert.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Filial)},
                    {SqlFilter.get(() => Relacionado_Tipo)},
                    {SqlFilter.get(() => Relacionado_Ide)},
                    {SqlFilter.get(() => Servico)},
                    {SqlFilter.get(() => Transaction_ID)},
                    {SqlFilter.get(() => Email_Data)},
                    {SqlFilter.get(() => Email_De)},
                    {SqlFilter.get(() => Email_Para)},
                    {SqlFilter.get(() => Assunto)},
                    {SqlFilter.get(() => Mensagem)},
                    {SqlFilter.get(() => Mensagem_TXT)},
                    {SqlFilter.get(() => Data_Envio)},
                    {SqlFilter.get(() => Usuario_Envio)},
                    {SqlFilter.get(() => Usuario_Envio__Ide)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Includes Ide, the same column PK filters on. An update therefore writes the key together
        /// with the other 16 columns; Id stays out.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Filial)},
                    {SqlFilter.equalOnlyField(() => Relacionado_Tipo)},
                    {SqlFilter.equalOnlyField(() => Relacionado_Ide)},
                    {SqlFilter.equalOnlyField(() => Servico)},
                    {SqlFilter.equalOnlyField(() => Transaction_ID)},
                    {SqlFilter.equalOnlyField(() => Email_Data)},
                    {SqlFilter.equalOnlyField(() => Email_De)},
                    {SqlFilter.equalOnlyField(() => Email_Para)},
                    {SqlFilter.equalOnlyField(() => Assunto)},
                    {SqlFilter.equalOnlyField(() => Mensagem)},
                    {SqlFilter.equalOnlyField(() => Mensagem_TXT)},
                    {SqlFilter.equalOnlyField(() => Data_Envio)},
                    {SqlFilter.equalOnlyField(() => Usuario_Envio)},
                    {SqlFilter.equalOnlyField(() => Usuario_Envio__Ide)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "Email_Log";
        /// <summary>
        /// The alias is the class name, Email_LogCoreDR, not the table name. Anything that
        /// qualifies columns against TABLE_ALIAS must use that spelling.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Email_Log AS Email_LogCoreDR";

        /// <summary>
        /// Creates a new entity on every call and reads only the row the reader is on now. fill
        /// never calls Read, so advancing the reader is up to the caller.
        /// </summary>
        public override Entity.Email_Log fill(SqlDataReader dr)
        {
            Entity.Email_Log __entity = new Entity.Email_Log();
            // Each read goes through the ordinal buildIndex stored. Before buildIndex runs, every
            // field is 0, so all 18 reads would point at the reader's first column.
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Filial = dr.toInt(Filial);
            __entity.Relacionado_Tipo = dr.toInt(Relacionado_Tipo);
            __entity.Relacionado_Ide = dr.toGuid(Relacionado_Ide);
            __entity.Servico = dr.toInt(Servico);
            __entity.Transaction_ID = dr.toGuid(Transaction_ID);
            __entity.Email_Data = dr.toDateTime(Email_Data);
            __entity.Email_De = dr.toString(Email_De);
            __entity.Email_Para = dr.toString(Email_Para);
            __entity.Assunto = dr.toString(Assunto);
            __entity.Mensagem = dr.toString(Mensagem);
            __entity.Mensagem_TXT = dr.toString(Mensagem_TXT);
            __entity.Data_Envio = dr.toDateTime(Data_Envio);
            __entity.Usuario_Envio = dr.toInt(Usuario_Envio);
            __entity.Usuario_Envio__Ide = dr.toGuid(Usuario_Envio__Ide);
            __entity.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// A join read takes exactly the columns of a plain read, and no related record is filled.
        /// </summary>
        public override Entity.Email_Log fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Overwrites all 18 ordinals from this reader, passing alias unchanged to getIndex.
        /// Ordinals depend on the column order of one result set, so call it again for each new
        /// reader before using fill on it.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Filial = SqlFunction.getIndex(() => this.Filial, dr, alias);
            this.Relacionado_Tipo = SqlFunction.getIndex(() => this.Relacionado_Tipo, dr, alias);
            this.Relacionado_Ide = SqlFunction.getIndex(() => this.Relacionado_Ide, dr, alias);
            this.Servico = SqlFunction.getIndex(() => this.Servico, dr, alias);
            this.Transaction_ID = SqlFunction.getIndex(() => this.Transaction_ID, dr, alias);
            this.Email_Data = SqlFunction.getIndex(() => this.Email_Data, dr, alias);
            this.Email_De = SqlFunction.getIndex(() => this.Email_De, dr, alias);
            this.Email_Para = SqlFunction.getIndex(() => this.Email_Para, dr, alias);
            this.Assunto = SqlFunction.getIndex(() => this.Assunto, dr, alias);
            this.Mensagem = SqlFunction.getIndex(() => this.Mensagem, dr, alias);
            this.Mensagem_TXT = SqlFunction.getIndex(() => this.Mensagem_TXT, dr, alias);
            this.Data_Envio = SqlFunction.getIndex(() => this.Data_Envio, dr, alias);
            this.Usuario_Envio = SqlFunction.getIndex(() => this.Usuario_Envio, dr, alias);
            this.Usuario_Envio__Ide = SqlFunction.getIndex(() => this.Usuario_Envio__Ide, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex(() => this.Data_Alteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Select list for all 18 columns, Id included, each built with the optional alias. It is
        /// the read-side counterpart of the write lists, which leave Id out.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Filial, alias)},
                {SqlField.get(() => Relacionado_Tipo, alias)},
                {SqlField.get(() => Relacionado_Ide, alias)},
                {SqlField.get(() => Servico, alias)},
                {SqlField.get(() => Transaction_ID, alias)},
                {SqlField.get(() => Email_Data, alias)},
                {SqlField.get(() => Email_De, alias)},
                {SqlField.get(() => Email_Para, alias)},
                {SqlField.get(() => Assunto, alias)},
                {SqlField.get(() => Mensagem, alias)},
                {SqlField.get(() => Mensagem_TXT, alias)},
                {SqlField.get(() => Data_Envio, alias)},
                {SqlField.get(() => Usuario_Envio, alias)},
                {SqlField.get(() => Usuario_Envio__Ide, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
