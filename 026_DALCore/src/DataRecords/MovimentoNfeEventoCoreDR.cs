/*
 * Maps the Movimento_NFe_Evento entity to its SQL table for the DataRecord base class: it builds
 * the parameter array, the column and value lists for insert and update, and reads result rows
 * back into entities. The sixteen public int fields do double duty: lambdas selecting them are
 * handed to the inherited helpers (get, onlyField, equalOnlyField, lessOnlyField, getIndex) to
 * produce the SQL text for each column, and after buildIndex runs they hold that column's ordinal
 * in the current SqlDataReader. fill reads through those ordinals, so buildIndex must run on the
 * same reader, with the same alias, before fill is called. The join variants delegate to the plain
 * ones.
 */
using DALCore.Databases;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Entity;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using Util.Extensions;
using DALCore.Databases.SqlRecords;
using System.Data;

namespace DALCore.DataRecords
{
    /// <summary>
    /// A single instance holds one set of ordinals, and each buildIndex call overwrites it, so the
    /// ordinals only match the reader they were last built from.
    /// </summary>
    public class MovimentoNfeEventoCoreDR : DataRecord<Movimento_NFe_Evento>
    {

        /// <summary>
        /// Holds the reader ordinal of the Ide column once buildIndex has run; until then it keeps
        /// the int default of 0, like every other field here.
        /// </summary>
        public int Ide;

        public int Movimento__Ide;

        public int Data;

        public int Chave_Acesso;

        public int Lote;

        public int Ambiente;

        public int Tipo_Evento;

        public int Nome_Evento;

        public int Num_Seq_Evento;

        public int Data_Evento;

        public int Protocolo;

        public int XML_Envio;

        public int XML_Resposta;

        public int Data_Alteracao;

        public int Status;

        public int SaveWeb;

        /// <summary>
        /// The key condition is built with the same helper as each assignment in allUpdateValues,
        /// from the Ide field alone.
        /// </summary>
        public override string PK { get => equalOnlyField(() => Ide); }

        /// <summary>
        /// Built with lessOnlyField rather than an equality helper, on Data_Alteracao only.
        /// </summary>
        public override string DataAlteracaoForSave { get => lessOnlyField(() => Data_Alteracao); }

        public override string TABLE_NAME { get; } = "Movimento_NFe_Evento";
        /// <summary>
        /// Appends the class name as the table alias to the table name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Movimento_NFe_Evento AS MovimentoNfeEventoCoreDR";

        /// <summary>
        /// Each parameter's name comes from get(), the same call that writes the placeholders in
        /// allInsertValues, so the VALUES list and this array match by name. Data_Evento is sent as
        /// VarChar, while Data and Data_Alteracao are sent as DateTime.
        /// </summary>
        public override SqlParameter[] getParameters(Movimento_NFe_Evento obj)
        {
            // The trailing comma after the last element is allowed in a C# array initializer and
            // adds no element, so the array has sixteen parameters.
            SqlParameter[] parameters = new []
            {
                create(get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                create(get(() => Movimento__Ide), SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
                create(get(() => Data), SqlDbType.DateTime, obj.Data),
                create(get(() => Chave_Acesso), SqlDbType.VarChar, obj.Chave_Acesso),
                create(get(() => Lote), SqlDbType.VarChar, obj.Lote),
                create(get(() => Ambiente), SqlDbType.Int, obj.Ambiente),
                create(get(() => Tipo_Evento), SqlDbType.VarChar, obj.Tipo_Evento),
                create(get(() => Nome_Evento), SqlDbType.VarChar, obj.Nome_Evento),
                create(get(() => Num_Seq_Evento), SqlDbType.Int, obj.Num_Seq_Evento),
                create(get(() => Data_Evento), SqlDbType.VarChar, obj.Data_Evento),
                create(get(() => Protocolo), SqlDbType.VarChar, obj.Protocolo),
                create(get(() => XML_Envio), SqlDbType.VarChar, obj.XML_Envio),
                create(get(() => XML_Resposta), SqlDbType.VarChar, obj.XML_Resposta),
                create(get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                create(get(() => Status), SqlDbType.Int, obj.Status),
                create(get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
                
            };
            return parameters;
        }

        /// <summary>
        /// The column list must stay in the same order as allInsertValues, because INSERT pairs
        /// columns with values by position; adding a column means adding it to both, to
        /// getParameters, fill, buildIndex and allFields.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + onlyField(() => Ide) + @",
                    " + onlyField(() => Movimento__Ide) + @",
                    " + onlyField(() => Data) + @",
                    " + onlyField(() => Chave_Acesso) + @",
                    " + onlyField(() => Lote) + @",
                    " + onlyField(() => Ambiente) + @",
                    " + onlyField(() => Tipo_Evento) + @",
                    " + onlyField(() => Nome_Evento) + @",
                    " + onlyField(() => Num_Seq_Evento) + @",
                    " + onlyField(() => Data_Evento) + @",
                    " + onlyField(() => Protocolo) + @",
                    " + onlyField(() => XML_Envio) + @",
                    " + onlyField(() => XML_Resposta) + @",
                    " + onlyField(() => Data_Alteracao) + @",
                    " + onlyField(() => Status) + @",
                    " + onlyField(() => SaveWeb) + @"
                    ";
        }
        /// <summary>
        /// Produces the value placeholders through get(), in the same order as allInsert.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + get(() => Ide) + @",
                    " + get(() => Movimento__Ide) + @",
                    " + get(() => Data) + @",
                    " + get(() => Chave_Acesso) + @",
                    " + get(() => Lote) + @",
                    " + get(() => Ambiente) + @",
                    " + get(() => Tipo_Evento) + @",
                    " + get(() => Nome_Evento) + @",
                    " + get(() => Num_Seq_Evento) + @",
                    " + get(() => Data_Evento) + @",
                    " + get(() => Protocolo) + @",
                    " + get(() => XML_Envio) + @",
                    " + get(() => XML_Resposta) + @",
                    " + get(() => Data_Alteracao) + @",
                    " + get(() => Status) + @",
                    " + get(() => SaveWeb) + @"
                    ";
        }
        /// <summary>
        /// Assigns all sixteen columns, Ide included, each written with equalOnlyField; the key
        /// condition itself comes from PK.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + equalOnlyField(() => Ide) + @",
                    " + equalOnlyField(() => Movimento__Ide) + @",
                    " + equalOnlyField(() => Data) + @",
                    " + equalOnlyField(() => Chave_Acesso) + @",
                    " + equalOnlyField(() => Lote) + @",
                    " + equalOnlyField(() => Ambiente) + @",
                    " + equalOnlyField(() => Tipo_Evento) + @",
                    " + equalOnlyField(() => Nome_Evento) + @",
                    " + equalOnlyField(() => Num_Seq_Evento) + @",
                    " + equalOnlyField(() => Data_Evento) + @",
                    " + equalOnlyField(() => Protocolo) + @",
                    " + equalOnlyField(() => XML_Envio) + @",
                    " + equalOnlyField(() => XML_Resposta) + @",
                    " + equalOnlyField(() => Data_Alteracao) + @",
                    " + equalOnlyField(() => Status) + @",
                    " + equalOnlyField(() => SaveWeb) + @"
                    ";
        }
        /// <summary>
        /// Reads each column through the ordinal stored by buildIndex, so the converter for each
        /// column must match the type chosen in getParameters; for example Data_Evento is read with
        /// toString because it is stored as VarChar.
        /// </summary>
        public override Movimento_NFe_Evento fill(SqlDataReader dr)
        {
            Movimento_NFe_Evento entity = new Movimento_NFe_Evento();
            entity.Ide = dr.toGuid(Ide);
            entity.Movimento__Ide = dr.toGuid(Movimento__Ide);
            entity.Data = dr.toDateTime(Data);
            entity.Chave_Acesso = dr.toString(Chave_Acesso);
            entity.Lote = dr.toString(Lote);
            entity.Ambiente = dr.toInt(Ambiente);
            entity.Tipo_Evento = dr.toString(Tipo_Evento);
            entity.Nome_Evento = dr.toString(Nome_Evento);
            entity.Num_Seq_Evento = dr.toInt(Num_Seq_Evento);
            entity.Data_Evento = dr.toString(Data_Evento);
            entity.Protocolo = dr.toString(Protocolo);
            entity.XML_Envio = dr.toString(XML_Envio);
            entity.XML_Resposta = dr.toString(XML_Resposta);
            entity.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            entity.Status = dr.toInt(Status);
            // SaveWeb is sent as Bit and read back with toBool.
            entity.SaveWeb = dr.toBool(SaveWeb);
            
            return entity;
        }
        /// <summary>
        /// This record adds no joined tables, so a join row is filled exactly like a plain row.
        /// </summary>
        public override Movimento_NFe_Evento fillJoin(SqlDataReader dr)
        {
            Movimento_NFe_Evento entity = fill(dr);
            return entity;
        }

        /// <summary>
        /// The alias is passed to getIndex so that columns selected through allFields with that
        /// alias can be located; use the same alias value in both calls.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = getIndex(() => Ide, dr, alias);
            Movimento__Ide = getIndex(() => Movimento__Ide, dr, alias);
            Data = getIndex(() => Data, dr, alias);
            Chave_Acesso = getIndex(() => Chave_Acesso, dr, alias);
            Lote = getIndex(() => Lote, dr, alias);
            Ambiente = getIndex(() => Ambiente, dr, alias);
            Tipo_Evento = getIndex(() => Tipo_Evento, dr, alias);
            Nome_Evento = getIndex(() => Nome_Evento, dr, alias);
            Num_Seq_Evento = getIndex(() => Num_Seq_Evento, dr, alias);
            Data_Evento = getIndex(() => Data_Evento, dr, alias);
            Protocolo = getIndex(() => Protocolo, dr, alias);
            XML_Envio = getIndex(() => XML_Envio, dr, alias);
            XML_Resposta = getIndex(() => XML_Resposta, dr, alias);
            Data_Alteracao = getIndex(() => Data_Alteracao, dr, alias);
            Status = getIndex(() => Status, dr, alias);
            SaveWeb = getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// Delegates to buildIndex, since a join row has the same columns as a plain row here.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Lists the same sixteen columns as the insert list, each qualified through get() with the
        /// optional alias, so a query built from it yields the columns that buildIndex then looks
        /// up.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + get(() => Ide, alias) + @",
                " + get(() => Movimento__Ide, alias) + @",
                " + get(() => Data, alias) + @",
                " + get(() => Chave_Acesso, alias) + @",
                " + get(() => Lote, alias) + @",
                " + get(() => Ambiente, alias) + @",
                " + get(() => Tipo_Evento, alias) + @",
                " + get(() => Nome_Evento, alias) + @",
                " + get(() => Num_Seq_Evento, alias) + @",
                " + get(() => Data_Evento, alias) + @",
                " + get(() => Protocolo, alias) + @",
                " + get(() => XML_Envio, alias) + @",
                " + get(() => XML_Resposta, alias) + @",
                " + get(() => Data_Alteracao, alias) + @",
                " + get(() => Status, alias) + @",
                " + get(() => SaveWeb, alias) + @"
                ";
        }
    }
}
