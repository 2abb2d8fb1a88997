/*
 * Keeps the log of sent e-mails. It validates and upserts Email_Log rows by Ide, re-points the
 * sending user's Ide, and lists a branch's logs for a date range. list passes its rows to
 * fillList, which attaches the related record and sending user, and for logged transactions the
 * per-recipient delivery statuses from the ElasticEmail API.
 */
using Entity;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using DAL;
using DALCore.Databases;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;
using Util.Exceptions;
using System;
using Util;
using System.Windows;
using ElasticEmail.ApiTypes;

namespace BLL
{
    public class Email_LogBLL
    {
        /// <summary>
        /// Throws ExceptionFP at the first missing field. The sending user passes when either its
        /// code or its Ide is set.
        /// </summary>
        public static void isValid(Email_Log obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Filial.isZero()) throw new ExceptionFP("Filial é obrigatório.");
            if (obj.Email_Data.isDefaultDate()) throw new ExceptionFP("Data e-mail é obrigatório.");
            if (obj.Email_De.isEmpty()) throw new ExceptionFP("E-mail De é obrigatório.");
            if (obj.Email_Para.isEmpty()) throw new ExceptionFP("E-mail Para é obrigatório.");
            if (obj.Assunto.isEmpty()) throw new ExceptionFP("Assunto é obrigatório.");
            if (obj.Mensagem.isEmpty()) throw new ExceptionFP("Mensagem é obrigatório.");
            if (obj.Mensagem_TXT.isEmpty()) throw new ExceptionFP("Mensagem TXT é obrigatório.");
            if (obj.Usuario_Envio.isZero() && obj.Usuario_Envio__Ide.isEmpty()) throw new ExceptionFP("Usuário que enviou é obrigatório.");
        }

        public static bool valNotExists(Email_Log obj)
        {
            var db = new Email_LogDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, obj.Ide) }; ;
            return db.notExists();
        }

        /// <summary>
        /// The Ide is generated before isValid, so a new log never fails the Ide check. An Ide that
        /// already exists updates that row instead of inserting a new one. Data_Alteracao is
        /// stamped with the current time except in a sync-bridge session, which keeps the incoming
        /// value.
        /// </summary>
        public static void save(Email_Log obj)
        {
            var db = new Email_LogDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            if (!Login.get.IsSyncBridge) obj.Data_Alteracao = DateTime.Now;
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Rewrites Usuario_Envio__Ide from ideAntigo to ideNovo on every matching row. The "old"
        /// suffix gives the same column a second parameter name for the WHERE clause.
        /// </summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            var db = new Email_LogDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Usuario_Envio__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Usuario_Envio__Ide, "old") + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Usuario_Envio__Ide, SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(() => db.tbl.Usuario_Envio__Ide, "old", SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }

        public static List<Email_Log> fillList(List<Email_Log> lo)
        {
            // Fills the list in place and returns the same instance. VENDA and MOVIMENTO links
            // load the movimento even if it was deleted, CLIENTE links load the Cli_For, and other
            // types load nothing. A Usuario_Envio of -1 gets an unsaved Funcionario with Apelido
            // "bot" instead of a lookup.
            foreach (var itm in lo)
            {
                CommonVr.setSplashScreenState("Capturando informações do e-mail: " + itm.Ide.ToString());
                if(itm.Relacionado_Tipo.Equals(Email_Log.RELACIONADO_TIPO.VENDA.toInt()) || itm.Relacionado_Tipo.Equals(Email_Log.RELACIONADO_TIPO.MOVIMENTO.toInt()))
                    itm.Movimento = MovimentoBLL.getOnlyMovimentoMesmoApagado(itm.Relacionado_Ide);
                else if(itm.Relacionado_Tipo.Equals(Email_Log.RELACIONADO_TIPO.CLIENTE.toInt()))
                    itm.Cliente = Cli_ForBLL.get(itm.Relacionado_Ide, false);
                if (itm.Usuario_Envio.Equals(-1)) itm.Funcionario = new Funcionario() { Apelido = "bot" };
                else itm.Funcionario = FuncionarioBLL.get(itm.Usuario_Envio__Ide);
                
                // Only entries with a transaction ID are queried. Each message ID costs one more
                // status call, so a long list makes many requests. Status change dates are
                // converted to local time.
                if (itm.Transaction_ID.isNotEmpty()) {
                    //Status email
                    var emailJob = ElasticEmail.Api.Email.GetStatus(itm.Transaction_ID.ToString(), false, false, false, false, false, false, false, false, false, true);
                    
                    if (emailJob.Status != null) {
                        foreach (var messageID in emailJob.MessageIDs) {
                            var status = ElasticEmail.Api.Email.Status(messageID);
                            itm.Status_Email.Add(new Email_Log_Status() { 
                                Para = status.To, 
                                Status_Email = status.Status.toInt(), 
                                Status_Alteracao = status.StatusChangeDate.ToLocalTime(), 
                                Mensagem = status.ErrorMessage
                            });

                        }
                    }
                    
                }
            }

            return lo;
        }

        public static List<Email_Log> list(int filial, DateTime datain, DateTime datafn)
        {
            var db = new Email_LogDAL();
            // Filters by branch and by the date part of Email_Data between datain and datafn, with
            // the IN and FN suffixes naming the two bounds. Rows come back oldest first.
            db.where = SqlFilter.equal(() => db.tbl.Filial) + " AND\r\n                          " +
                SqlFilter.betweenOnlyDate(() => db.tbl.Email_Data, null, "IN", "FN");
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Filial, SqlDbType.Int, filial),
                SqlDbParameter.create(() => db.tbl.Email_Data, "IN", SqlDbType.DateTime, datain),
                SqlDbParameter.create(() => db.tbl.Email_Data, "FN", SqlDbType.DateTime, datafn),
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Email_Data) ?? "";
            return fillList(db.listOrderBy());
        }
    }
}
