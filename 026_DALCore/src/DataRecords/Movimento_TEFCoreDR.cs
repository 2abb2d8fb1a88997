/*
 * Maps the Movimento_TEF table to Movimento_TEF objects for a DataRecord base that builds its SQL
 * from the pieces returned here. Each int field named after a column has two roles. Its name,
 * captured through a lambda, supplies the column text for the insert, update, select and parameter
 * helpers. Its value holds the reader ordinal that buildIndex stores and fill reads from. So
 * buildIndex must run on the open reader before fill is called for its rows. The write members
 * list the same 36 columns in one order and leave out Id, while the read members cover all 37.
 */
using DALCore.Databases;
using System;
using Util.Extensions;
using Entity;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using System.Linq.Expressions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// The public int fields are instance state shared by buildIndex, which writes them, and fill,
    /// which reads them. One instance therefore describes one reader layout at a time. Reusing it
    /// on a reader with a different column order needs another buildIndex call first.
    /// </summary>
    public class Movimento_TEFCoreDR : DataRecord<Movimento_TEF>
    {
        /// <summary>
        /// Plain table name, with no alias, for the base class to use wherever it needs the table
        /// as written.
        /// </summary>
        public override string TABLE_NAME { get; } = "Movimento_TEF";
        /// <summary>
        /// Table name with the class name as its alias. Column text qualified with the alias
        /// "Movimento_TEFCoreDR" only lines up with a query that takes its FROM part from this
        /// string.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Movimento_TEF AS Movimento_TEFCoreDR";
        /// <summary>
        /// Ide is the column PK matches on, and the column bound as a UniqueIdentifier parameter
        /// and read back with toGuid.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id appears only in the read members (fill, buildIndex, allFields). No insert, update or
        /// parameter list names it, so its value comes from the database side and is never sent
        /// from obj.
        /// </summary>
        public int Id;
        /// <summary>
        /// Bound as UniqueIdentifier and read with toGuid, like Ide and TokenBridge. These three
        /// are the only Guid-typed columns here.
        /// </summary>
        public int Movimento_Financeiro__Ide;
        public int Status_TEF;
        public int Rede_Adquirente;
        public int Tipo_Transacao;
        /// <summary>
        /// Despite the int field, NSU is bound as VarChar and read with toString. The field's int
        /// type only reflects its role as an ordinal, not the column's SQL type.
        /// </summary>
        public int NSU;
        public int Codigo_Autorizacao;
        public int Tipo_Parcelamento;
        public int Qtd_Parcelas;
        /// <summary>
        /// The four date columns (Data_Comprovante, Data_Pre_Datado, Data_Rede_Original,
        /// Data_Alteracao) are the only ones bound as DateTime and read with toDateTime.
        /// </summary>
        public int Data_Comprovante;
        public int Data_Pre_Datado;
        public int NSU_Original;
        public int Data_Rede_Original;
        public int Codigo_Controle;
        public int Versao_Interface;
        public int Versao_MibeVio;
        public int Arq_Solicitacao_Venda;
        public int Arq_Status_Venda;
        public int Arq_Resposta_Venda;
        public int Arq_Confirmacao_Venda;
        public int Arq_Status_Confirmacao_Venda;
        public int Arq_Solicitacao_Cancelamento;
        public int Arq_Status_Cancelamento;
        public int Arq_Resposta_Cancelamento;
        public int Arq_Confirmacao_Cancelamento;
        public int Arq_Status_Confirmacao_Cancelamento;
        public int Save_Machine_Name;
        public int Save_Machine_Mac;
        public int Machine_Name_Alteracao;
        public int Machine_Mac_Alteracao;
        public int Data_Alteracao;
        public int Status;
        public int TokenBridge;
        public int ModeloTEF;
        public int CodigoReferenciaLocal;
        /// <summary>
        /// Last mapped column. Each member below ends its list with PosIdOrder, so a new column
        /// must be appended to every list in matching position.
        /// </summary>
        public int PosIdOrder;

        /// <summary>
        /// Primary-key condition built with the same equalOnlyField helper that allUpdateValues
        /// uses per column, applied only to Ide.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
    
        /// <summary>
        /// Builds one SqlParameter per written column. The name comes from SqlFilter.get on the
        /// field, the SqlDbType is fixed per column, and the value is taken from obj.
        /// </summary>
        public override SqlParameter[] getParameters(Movimento_TEF obj)
        {
        
            // The 36 entries match allInsert and allInsertValues column for column, and Id is
            // absent. Each name here is the same SqlFilter.get text that allInsertValues and
            // allUpdateValues place in the SQL, so a column added to one list needs an entry in
            // the others. The SqlDbType chosen must agree with the reader method fill uses for
            // that column, for example UniqueIdentifier with toGuid and Int with toInt.
            SqlParameter[] p = {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                 SqlDbParameter.create(SqlFilter.get(() => Movimento_Financeiro__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Movimento_Financeiro__Ide),
                 SqlDbParameter.create(SqlFilter.get(() => Status_TEF), System.Data.SqlDbType.VarChar, obj.Status_TEF),
                 SqlDbParameter.create(SqlFilter.get(() => Rede_Adquirente), System.Data.SqlDbType.VarChar, obj.Rede_Adquirente),
                 SqlDbParameter.create(SqlFilter.get(() => Tipo_Transacao), System.Data.SqlDbType.Int, obj.Tipo_Transacao),
                 SqlDbParameter.create(SqlFilter.get(() => NSU), System.Data.SqlDbType.VarChar, obj.NSU),
                 SqlDbParameter.create(SqlFilter.get(() => Codigo_Autorizacao), System.Data.SqlDbType.VarChar, obj.Codigo_Autorizacao),
                 SqlDbParameter.create(SqlFilter.get(() => Tipo_Parcelamento), System.Data.SqlDbType.Int, obj.Tipo_Parcelamento),
                 SqlDbParameter.create(SqlFilter.get(() => Qtd_Parcelas), System.Data.SqlDbType.Int, obj.Qtd_Parcelas),
                 SqlDbParameter.create(SqlFilter.get(() => Data_Comprovante), System.Data.SqlDbType.DateTime, obj.Data_Comprovante),
                 SqlDbParameter.create(SqlFilter.get(() => Data_Pre_Datado), System.Data.SqlDbType.DateTime, obj.Data_Pre_Datado),
                 SqlDbParameter.create(SqlFilter.get(() => NSU_Original), System.Data.SqlDbType.VarChar, obj.NSU_Original),
                 SqlDbParameter.create(SqlFilter.get(() => Data_Rede_Original), System.Data.SqlDbType.DateTime, obj.Data_Rede_Original),
                 SqlDbParameter.create(SqlFilter.get(() => Codigo_Controle), System.Data.SqlDbType.VarChar, obj.Codigo_Controle),
                 SqlDbParameter.create(SqlFilter.get(() => Versao_Interface), System.Data.SqlDbType.Int, obj.Versao_Interface),
                 SqlDbParameter.create(SqlFilter.get(() => Versao_MibeVio), System.Data.SqlDbType.VarChar, obj.Versao_MibeVio),
                 SqlDbParameter.create(SqlFilter.get(() => Arq_Solicitacao_Venda), System.Data.SqlDbType.VarChar, obj.Arq_Solicitacao_Venda),
                 SqlDbParameter.create(SqlFilter.get(() => Arq_Status_Venda), System.Data.SqlDbType.VarChar, obj.Arq_Status_Venda),
                 SqlDbParameter.create(SqlFilter.get(() => Arq_Resposta_Venda), System.Data.SqlDbType.VarChar, obj.Arq_Resposta_Venda),
                 SqlDbParameter.create(SqlFilter.get(() => Arq_Confirmacao_Venda), System.Data.SqlDbType.VarChar, obj.Arq_Confirmacao_Venda),
                 SqlDbParameter.create(SqlFilter.get(() => Arq_Status_Confirmacao_Venda), System.Data.SqlDbType.VarChar, obj.Arq_Status_Confirmacao_Venda),
                 SqlDbParameter.create(SqlFilter.get(() => Arq_Solicitacao_Cancelamento), System.Data.SqlDbType.VarChar, obj.Arq_Solicitacao_Cancelamento),
                 SqlDbParameter.create(SqlFilter.get(() => Arq_Status_Cancelamento), System.Data.SqlDbType.VarChar, obj.Arq_Status_Cancelamento),
                 SqlDbParameter.create(SqlFilter.get(() => Arq_Resposta_Cancelamento), System.Data.SqlDbType.VarChar, obj.Arq_Resposta_Cancelamento),
                 SqlDbParameter.create(SqlFilter.get(() => Arq_Confirmacao_Cancelamento), System.Data.SqlDbType.VarChar, obj.Arq_Confirmacao_Cancelamento),
                 SqlDbParameter.create(SqlFilter.get(() => Arq_Status_Confirmacao_Cancelamento), System.Data.SqlDbType.VarChar, obj.Arq_Status_Confirmacao_Cancelamento),
                 SqlDbParameter.create(SqlFilter.get(() => Save_Machine_Name), System.Data.SqlDbType.VarChar, obj.Save_Machine_Name),
                 SqlDbParameter.create(SqlFilter.get(() => Save_Machine_Mac), System.Data.SqlDbType.VarChar, obj.Save_Machine_Mac),
                 SqlDbParameter.create(SqlFilter.get(() => Machine_Name_Alteracao), System.Data.SqlDbType.VarChar, obj.Machine_Name_Alteracao),
                 SqlDbParameter.create(SqlFilter.get(() => Machine_Mac_Alteracao), System.Data.SqlDbType.VarChar, obj.Machine_Mac_Alteracao),
                 SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                 SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                 SqlDbParameter.create(SqlFilter.get(() => TokenBridge), System.Data.SqlDbType.UniqueIdentifier, obj.TokenBridge),
                 SqlDbParameter.create(SqlFilter.get(() => ModeloTEF), System.Data.SqlDbType.Int, obj.ModeloTEF),
                 SqlDbParameter.create(SqlFilter.get(() => CodigoReferenciaLocal), System.Data.SqlDbType.VarChar, obj.CodigoReferenciaLocal),
                 SqlDbParameter.create(SqlFilter.get(() => PosIdOrder), System.Data.SqlDbType.VarChar, obj.PosIdOrder),                 
            };
            // The array is built fresh on each call from the given obj, so parameters from one
            // call carry only that object's values.
            return p;
        }

        /// <summary>
        /// Column list for an INSERT: 36 bare column names from SqlField.onlyField, in the same
        /// order as allInsertValues. Pairing is by position, so a reorder in one list without the
        /// other would store values in the wrong columns.
        /// </summary>
        public override String allInsert()
        {
            // The result is a verbatim interpolated string whose line breaks and indentation end
            // up inside the SQL text. Only the separating commas matter, and the last entry has
            // none.
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Movimento_Financeiro__Ide)},
                    {SqlField.onlyField(() => Status_TEF)},
                    {SqlField.onlyField(() => Rede_Adquirente)},
                    {SqlField.onlyField(() => Tipo_Transacao)},
                    {SqlField.onlyField(() => NSU)},
                    {SqlField.onlyField(() => Codigo_Autorizacao)},
                    {SqlField.onlyField(() => Tipo_Parcelamento)},
                    {SqlField.onlyField(() => Qtd_Parcelas)},
                    {SqlField.onlyField(() => Data_Comprovante)},
                    {SqlField.onlyField(() => Data_Pre_Datado)},
                    {SqlField.onlyField(() => NSU_Original)},
                    {SqlField.onlyField(() => Data_Rede_Original)},
                    {SqlField.onlyField(() => Codigo_Controle)},
                    {SqlField.onlyField(() => Versao_Interface)},
                    {SqlField.onlyField(() => Versao_MibeVio)},
                    {SqlField.onlyField(() => Arq_Solicitacao_Venda)},
                    {SqlField.onlyField(() => Arq_Status_Venda)},
                    {SqlField.onlyField(() => Arq_Resposta_Venda)},
                    {SqlField.onlyField(() => Arq_Confirmacao_Venda)},
                    {SqlField.onlyField(() => Arq_Status_Confirmacao_Venda)},
                    {SqlField.onlyField(() => Arq_Solicitacao_Cancelamento)},
                    {SqlField.onlyField(() => Arq_Status_Cancelamento)},
                    {SqlField.onlyField(() => Arq_Resposta_Cancelamento)},
                    {SqlField.onlyField(() => Arq_Confirmacao_Cancelamento)},
                    {SqlField.onlyField(() => Arq_Status_Confirmacao_Cancelamento)},
                    {SqlField.onlyField(() => Save_Machine_Name)},
                    {SqlField.onlyField(() => Save_Machine_Mac)},
                    {SqlField.onlyField(() => Machine_Name_Alteracao)},
                    {SqlField.onlyField(() => Machine_Mac_Alteracao)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => TokenBridge)},
                    {SqlField.onlyField(() => ModeloTEF)},
                    {SqlField.onlyField(() => CodigoReferenciaLocal)},
                    {SqlField.onlyField(() => PosIdOrder)}
                    ";
        }

        /// <summary>
        /// Values list for the same INSERT. Each entry is the SqlFilter.get text that getParameters
        /// also uses as a parameter name, so every value here is supplied by the matching
        /// SqlParameter rather than written into the SQL.
        /// </summary>
        public override String allInsertValues()
        {
            // Entry n here fills column n of allInsert. For example, the third entry, Status_TEF,
            // goes into the third listed column, Status_TEF.
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Movimento_Financeiro__Ide)},
                    {SqlFilter.get(() => Status_TEF)},
                    {SqlFilter.get(() => Rede_Adquirente)},
                    {SqlFilter.get(() => Tipo_Transacao)},
                    {SqlFilter.get(() => NSU)},
                    {SqlFilter.get(() => Codigo_Autorizacao)},
                    {SqlFilter.get(() => Tipo_Parcelamento)},
                    {SqlFilter.get(() => Qtd_Parcelas)},
                    {SqlFilter.get(() => Data_Comprovante)},
                    {SqlFilter.get(() => Data_Pre_Datado)},
                    {SqlFilter.get(() => NSU_Original)},
                    {SqlFilter.get(() => Data_Rede_Original)},
                    {SqlFilter.get(() => Codigo_Controle)},
                    {SqlFilter.get(() => Versao_Interface)},
                    {SqlFilter.get(() => Versao_MibeVio)},
                    {SqlFilter.get(() => Arq_Solicitacao_Venda)},
                    {SqlFilter.get(() => Arq_Status_Venda)},
                    {SqlFilter.get(() => Arq_Resposta_Venda)},
                    {SqlFilter.get(() => Arq_Confirmacao_Venda)},
                    {SqlFilter.get(() => Arq_Status_Confirmacao_Venda)},
                    {SqlFilter.get(() => Arq_Solicitacao_Cancelamento)},
                    {SqlFilter.get(() => Arq_Status_Cancelamento)},
                    {SqlFilter.get(() => Arq_Resposta_Cancelamento)},
                    {SqlFilter.get(() => Arq_Confirmacao_Cancelamento)},
                    {SqlFilter.get(() => Arq_Status_Confirmacao_Cancelamento)},
                    {SqlFilter.get(() => Save_Machine_Name)},
                    {SqlFilter.get(() => Save_Machine_Mac)},
                    {SqlFilter.get(() => Machine_Name_Alteracao)},
                    {SqlFilter.get(() => Machine_Mac_Alteracao)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => TokenBridge)},
                    {SqlFilter.get(() => ModeloTEF)},
                    {SqlFilter.get(() => CodigoReferenciaLocal)},
                    {SqlFilter.get(() => PosIdOrder)}
                    ";
        }

        /// <summary>
        /// SET list for an UPDATE: one equalOnlyField fragment per written column, the same helper
        /// PK uses. It covers the same 36 columns as the insert lists, including Ide, and leaves
        /// out Id.
        /// </summary>
        public override String allUpdateValues()
        {
            // Each fragment refers to the same parameter name that getParameters creates, so an
            // update binds with the same parameter array as an insert.
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Movimento_Financeiro__Ide)},
                    {SqlFilter.equalOnlyField(() => Status_TEF)},
                    {SqlFilter.equalOnlyField(() => Rede_Adquirente)},
                    {SqlFilter.equalOnlyField(() => Tipo_Transacao)},
                    {SqlFilter.equalOnlyField(() => NSU)},
                    {SqlFilter.equalOnlyField(() => Codigo_Autorizacao)},
                    {SqlFilter.equalOnlyField(() => Tipo_Parcelamento)},
                    {SqlFilter.equalOnlyField(() => Qtd_Parcelas)},
                    {SqlFilter.equalOnlyField(() => Data_Comprovante)},
                    {SqlFilter.equalOnlyField(() => Data_Pre_Datado)},
                    {SqlFilter.equalOnlyField(() => NSU_Original)},
                    {SqlFilter.equalOnlyField(() => Data_Rede_Original)},
                    {SqlFilter.equalOnlyField(() => Codigo_Controle)},
                    {SqlFilter.equalOnlyField(() => Versao_Interface)},
                    {SqlFilter.equalOnlyField(() => Versao_MibeVio)},
                    {SqlFilter.equalOnlyField(() => Arq_Solicitacao_Venda)},
                    {SqlFilter.equalOnlyField(() => Arq_Status_Venda)},
                    {SqlFilter.equalOnlyField(() => Arq_Resposta_Venda)},
                    {SqlFilter.equalOnlyField(() => Arq_Confirmacao_Venda)},
                    {SqlFilter.equalOnlyField(() => Arq_Status_Confirmacao_Venda)},
                    {SqlFilter.equalOnlyField(() => Arq_Solicitacao_Cancelamento)},
                    {SqlFilter.equalOnlyField(() => Arq_Status_Cancelamento)},
                    {SqlFilter.equalOnlyField(() => Arq_Resposta_Cancelamento)},
                    {SqlFilter.equalOnlyField(() => Arq_Confirmacao_Cancelamento)},
                    {SqlFilter.equalOnlyField(() => Arq_Status_Confirmacao_Cancelamento)},
                    {SqlFilter.equalOnlyField(() => Save_Machine_Name)},
                    {SqlFilter.equalOnlyField(() => Save_Machine_Mac)},
                    {SqlFilter.equalOnlyField(() => Machine_Name_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Machine_Mac_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => TokenBridge)},
                    {SqlFilter.equalOnlyField(() => ModeloTEF)},
                    {SqlFilter.equalOnlyField(() => CodigoReferenciaLocal)},
                    {SqlFilter.equalOnlyField(() => PosIdOrder)}
                    ";
        }

        /// <summary>
        /// Builds one Movimento_TEF from the current row of dr. Each int field is passed to the
        /// reader helper as the column position stored by buildIndex. If buildIndex has not run on
        /// this reader, every field still holds the int default 0, and each read refers to the same
        /// position.
        /// </summary>
        public override Movimento_TEF fill(SqlDataReader dr)
        {
            // A new object per call, so rows read in a loop never share an instance.
            Movimento_TEF obj = new Movimento_TEF();
            
            // The reader helper follows the column's SQL type, matching getParameters: toGuid for
            // the UniqueIdentifier columns, toDateTime for the DateTime ones, toInt for the Int
            // ones and toString for the VarChar ones.
            obj.Ide = dr.toGuid(Ide);
            // Id is read here even though no write member sends it, so loaded objects carry the
            // database value.
            obj.Id = dr.toInt(Id);
            obj.Movimento_Financeiro__Ide = dr.toGuid(Movimento_Financeiro__Ide);
            obj.Status_TEF = dr.toString(Status_TEF);
            obj.Rede_Adquirente = dr.toString(Rede_Adquirente);
            obj.Tipo_Transacao = dr.toInt(Tipo_Transacao);
            obj.NSU = dr.toString(NSU);
            obj.Codigo_Autorizacao = dr.toString(Codigo_Autorizacao);
            obj.Tipo_Parcelamento = dr.toInt(Tipo_Parcelamento);
            obj.Qtd_Parcelas = dr.toInt(Qtd_Parcelas);
            // Dates are read with toDateTime, the reader counterpart of the DateTime parameters
            // bound in getParameters.
            obj.Data_Comprovante = dr.toDateTime(Data_Comprovante);
            obj.Data_Pre_Datado = dr.toDateTime(Data_Pre_Datado);
            obj.NSU_Original = dr.toString(NSU_Original);
            obj.Data_Rede_Original = dr.toDateTime(Data_Rede_Original);
            obj.Codigo_Controle = dr.toString(Codigo_Controle);
            obj.Versao_Interface = dr.toInt(Versao_Interface);
            obj.Versao_MibeVio = dr.toString(Versao_MibeVio);
            obj.Arq_Solicitacao_Venda = dr.toString(Arq_Solicitacao_Venda);
            obj.Arq_Status_Venda = dr.toString(Arq_Status_Venda);
            obj.Arq_Resposta_Venda = dr.toString(Arq_Resposta_Venda);
            obj.Arq_Confirmacao_Venda = dr.toString(Arq_Confirmacao_Venda);
            obj.Arq_Status_Confirmacao_Venda = dr.toString(Arq_Status_Confirmacao_Venda);
            obj.Arq_Solicitacao_Cancelamento = dr.toString(Arq_Solicitacao_Cancelamento);
            obj.Arq_Status_Cancelamento = dr.toString(Arq_Status_Cancelamento);
            obj.Arq_Resposta_Cancelamento = dr.toString(Arq_Resposta_Cancelamento);
            obj.Arq_Confirmacao_Cancelamento = dr.toString(Arq_Confirmacao_Cancelamento);
            obj.Arq_Status_Confirmacao_Cancelamento = dr.toString(Arq_Status_Confirmacao_Cancelamento);
            obj.Save_Machine_Name = dr.toString(Save_Machine_Name);
            obj.Save_Machine_Mac = dr.toString(Save_Machine_Mac);
            obj.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
            obj.Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Status = dr.toInt(Status);
            // TokenBridge is the third Guid column, after Ide and Movimento_Financeiro__Ide.
            obj.TokenBridge = dr.toGuid(TokenBridge);
            obj.ModeloTEF = dr.toInt(ModeloTEF);
            obj.CodigoReferenciaLocal = dr.toString(CodigoReferenciaLocal);
            obj.PosIdOrder = dr.toString(PosIdOrder);
            // The object returned is fully set from this one row, and dr is not advanced here;
            // moving to the next row is left to the caller.
            return obj;
        }

        /// <summary>
        /// With no related tables mapped, a join read gives the same result as a plain read.
        /// </summary>
        public override Movimento_TEF fillJoin(SqlDataReader dr)
        {
            // Delegating keeps both read paths in step. A column added to fill is picked up here
            // without a second edit.
            Movimento_TEF obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Stores, in each int field, the integer SqlFunction.getIndex returns for that field's
        /// column on this reader, with alias passed through. For example, in a query selecting Ide
        /// then Id, Ide would get Ide's position and Id would get Id's, and fill then reads by
        /// those numbers. The alias is the same optional value allFields hands to SqlField.get, so
        /// a select list and its index build agree when both get the same alias.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each assignment overwrites the field that the lambda names, so the name-based lookup
            // and the stored ordinal live in the same member.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            // Id is indexed here as well, since fill reads it even though writes skip it.
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Movimento_Financeiro__Ide = SqlFunction.getIndex(() => Movimento_Financeiro__Ide, dr, alias);
            Status_TEF = SqlFunction.getIndex(() => Status_TEF, dr, alias);
            Rede_Adquirente = SqlFunction.getIndex(() => Rede_Adquirente, dr, alias);
            Tipo_Transacao = SqlFunction.getIndex(() => Tipo_Transacao, dr, alias);
            NSU = SqlFunction.getIndex(() => NSU, dr, alias);
            Codigo_Autorizacao = SqlFunction.getIndex(() => Codigo_Autorizacao, dr, alias);
            Tipo_Parcelamento = SqlFunction.getIndex(() => Tipo_Parcelamento, dr, alias);
            Qtd_Parcelas = SqlFunction.getIndex(() => Qtd_Parcelas, dr, alias);
            Data_Comprovante = SqlFunction.getIndex(() => Data_Comprovante, dr, alias);
            Data_Pre_Datado = SqlFunction.getIndex(() => Data_Pre_Datado, dr, alias);
            NSU_Original = SqlFunction.getIndex(() => NSU_Original, dr, alias);
            Data_Rede_Original = SqlFunction.getIndex(() => Data_Rede_Original, dr, alias);
            Codigo_Controle = SqlFunction.getIndex(() => Codigo_Controle, dr, alias);
            Versao_Interface = SqlFunction.getIndex(() => Versao_Interface, dr, alias);
            Versao_MibeVio = SqlFunction.getIndex(() => Versao_MibeVio, dr, alias);
            Arq_Solicitacao_Venda = SqlFunction.getIndex(() => Arq_Solicitacao_Venda, dr, alias);
            Arq_Status_Venda = SqlFunction.getIndex(() => Arq_Status_Venda, dr, alias);
            Arq_Resposta_Venda = SqlFunction.getIndex(() => Arq_Resposta_Venda, dr, alias);
            Arq_Confirmacao_Venda = SqlFunction.getIndex(() => Arq_Confirmacao_Venda, dr, alias);
            Arq_Status_Confirmacao_Venda = SqlFunction.getIndex(() => Arq_Status_Confirmacao_Venda, dr, alias);
            Arq_Solicitacao_Cancelamento = SqlFunction.getIndex(() => Arq_Solicitacao_Cancelamento, dr, alias);
            Arq_Status_Cancelamento = SqlFunction.getIndex(() => Arq_Status_Cancelamento, dr, alias);
            Arq_Resposta_Cancelamento = SqlFunction.getIndex(() => Arq_Resposta_Cancelamento, dr, alias);
            Arq_Confirmacao_Cancelamento = SqlFunction.getIndex(() => Arq_Confirmacao_Cancelamento, dr, alias);
            Arq_Status_Confirmacao_Cancelamento = SqlFunction.getIndex(() => Arq_Status_Confirmacao_Cancelamento, dr, alias);
            Save_Machine_Name = SqlFunction.getIndex(() => Save_Machine_Name, dr, alias);
            Save_Machine_Mac = SqlFunction.getIndex(() => Save_Machine_Mac, dr, alias);
            Machine_Name_Alteracao = SqlFunction.getIndex(() => Machine_Name_Alteracao, dr, alias);
            Machine_Mac_Alteracao = SqlFunction.getIndex(() => Machine_Mac_Alteracao, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            TokenBridge = SqlFunction.getIndex(() => TokenBridge, dr, alias);
            ModeloTEF = SqlFunction.getIndex(() => ModeloTEF, dr, alias);
            CodigoReferenciaLocal = SqlFunction.getIndex(() => CodigoReferenciaLocal, dr, alias);
            // After the last assignment all 37 fields hold positions for this reader. From then on
            // fill can be called row by row without looking up names again.
            PosIdOrder = SqlFunction.getIndex(() => PosIdOrder, dr, alias);
        }

        /// <summary>
        /// Join indexing uses the same layout as a plain read, matching fillJoin's delegation to
        /// fill.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The alias is forwarded unchanged, so a joined query qualified with an alias resolves
            // the same column names as buildIndex would on its own.
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Select list of all 37 columns, Id included, each from SqlField.get with the optional
        /// alias. This is the read-side list that buildIndex later resolves to ordinals.
        /// </summary>
        public override String allFields(string alias = null)
        {
            // Order here does not tie to fill, because fill reads by the positions buildIndex
            // found. Every column fill reads must still appear in this list, or it is missing from
            // the reader.
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Movimento_Financeiro__Ide, alias)},
                {SqlField.get(() => Status_TEF, alias)},
                {SqlField.get(() => Rede_Adquirente, alias)},
                {SqlField.get(() => Tipo_Transacao, alias)},
                {SqlField.get(() => NSU, alias)},
                {SqlField.get(() => Codigo_Autorizacao, alias)},
                {SqlField.get(() => Tipo_Parcelamento, alias)},
                {SqlField.get(() => Qtd_Parcelas, alias)},
                {SqlField.get(() => Data_Comprovante, alias)},
                {SqlField.get(() => Data_Pre_Datado, alias)},
                {SqlField.get(() => NSU_Original, alias)},
                {SqlField.get(() => Data_Rede_Original, alias)},
                {SqlField.get(() => Codigo_Controle, alias)},
                {SqlField.get(() => Versao_Interface, alias)},
                {SqlField.get(() => Versao_MibeVio, alias)},
                {SqlField.get(() => Arq_Solicitacao_Venda, alias)},
                {SqlField.get(() => Arq_Status_Venda, alias)},
                {SqlField.get(() => Arq_Resposta_Venda, alias)},
                {SqlField.get(() => Arq_Confirmacao_Venda, alias)},
                {SqlField.get(() => Arq_Status_Confirmacao_Venda, alias)},
                {SqlField.get(() => Arq_Solicitacao_Cancelamento, alias)},
                {SqlField.get(() => Arq_Status_Cancelamento, alias)},
                {SqlField.get(() => Arq_Resposta_Cancelamento, alias)},
                {SqlField.get(() => Arq_Confirmacao_Cancelamento, alias)},
                {SqlField.get(() => Arq_Status_Confirmacao_Cancelamento, alias)},
                {SqlField.get(() => Save_Machine_Name, alias)},
                {SqlField.get(() => Save_Machine_Mac, alias)},
                {SqlField.get(() => Machine_Name_Alteracao, alias)},
                {SqlField.get(() => Machine_Mac_Alteracao, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => TokenBridge, alias)},
                {SqlField.get(() => ModeloTEF, alias)},
                {SqlField.get(() => CodigoReferenciaLocal, alias)},
                {SqlField.get(() => PosIdOrder, alias)}
                ";
        }
    }

}
