/*
 * Business rules for email server configuration records and for sending email. Reads and writes go
 * through DAL.Servidor_EmailDAL: each method fills its where text, parameter list and, where
 * needed, order or paging, then calls one query method. Every read except the lookup by a list of
 * codes excludes rows whose Status is CodigoNaoEncontrado, which is the value the bridge delete
 * path writes instead of removing the row. Saving validates first and then either inserts or
 * updates. Sending goes either through the Elastic Email API (sendMailServidorPadrao) or through
 * the customer's own SMTP server (sendMailServidorProprio).
 */
namespace BLL {
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using ElasticEmail.Api;
    using Entity;
    using Entity.Enumerators.PermissionValidatorEnumerators;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Mail;
    using System.Text;
    using Util.Exceptions;
    using Util.Extensions;

    public class Servidor_EmailBLL {

        #region Validação

        /// <summary>
        /// Verifica se pode excluir o Servidor de Email alavancagem pelo codigo
        /// </summary>
        public static void isValidDelete(int pk) {
        }

        /// <summary>
        /// Faz um select no banco pelo codigo e verifica se existe, caso não exista retorna true
        /// </summary>
        public static bool valNotExists(Servidor_Email obj) {
            // The lookup has no Status filter, so a row marked as deleted still counts as
            // existing, and save updates it rather than inserting a second row with the same code.
            var db = new DAL.Servidor_EmailDAL();
            db.@where = $"({SqlFilter.equal<int>(() => db.tbl.Codigo)})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.Int, obj.Codigo),
            };
            return db.notExists();
        }

        /// <summary>
        /// Faz um select no banco pelo Nome e verifica se existe, caso já exista retorna true
        /// </summary>
        public static bool valExistsNome(Servidor_Email obj) {
            var db = new DAL.Servidor_EmailDAL();
            // The record's own Codigo is excluded so that re-saving an existing record with an
            // unchanged Nome is not reported as a duplicate; rows with Status CodigoNaoEncontrado
            // are ignored, so a deleted record's name can be reused.
            db.@where = $@"({SqlFilter.notEqual<int>(() => db.tbl.Status)}) AND
                          ({SqlFilter.notEqual<int>(() => db.tbl.Codigo)}) AND
                          ({SqlFilter.equal<int>(() => db.tbl.Nome)})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.CodigoNaoEncontrado),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, obj.Nome)
            };
            return db.exists();
        }

        public static void isValid(Servidor_Email obj) {

            // Checks run in order and the first failure throws, so the database duplicate-name
            // lookup only happens once all the cheap field checks have passed.
            if (obj.Configuracao.isEmpty()) throw new ExceptionFP("Nome da configuração é obrigatório");
            if (obj.Servidor.isEmpty()) throw new ExceptionFP("Servidor SMTP é obrigatório");
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome do e-mail é obrigatório");
            if (obj.Email.isEmpty()) throw new ExceptionFP("E-mail resposta é obrigatório");
            if (obj.Porta.isZero()) throw new ExceptionFP("A porta envio é obrigatória");
            if (valExistsNome(obj)) throw new ExceptionFP("Este servidor de e-mail já foi cadastrado");

        }

        /// <summary>
        /// Valida o destinatário e o tamanho total dos anexos (em MB) antes do envio
        /// </summary>
        private static void validEnviarEmail(string email, List<Attachment>? files) {
            // Each attachment's length in bytes is divided by 1024 twice to get MB. For example,
            // 10,485,760 bytes gives 10 MB, which is at least 9.9 and is rejected. A null list
            // counts as 0 MB.
            decimal tamanhoAnexosMb = files?.Sum(i => i.ContentStream.Length.toDecimal(",", ".") / 1024m / 1024m) ?? 0m;
            decimal tamanhoMaximoMb = 9.9m;

            // Only an empty recipient string is rejected here; the addresses themselves are not
            // parsed.
            if (email.isEmpty()) throw new ExceptionFP("E-mail não configurado.");
            if (tamanhoAnexosMb >= tamanhoMaximoMb) throw new ExceptionFP("O tamanho do arquivo ultrapassa o máximo para o envio de e-mail.");
        }

        #endregion

        #region CRUD

        public static void save(Servidor_Email obj) {
            // Validation runs before any change to obj, so an invalid record is never stamped or
            // written.
            isValid(obj);

            // Outside the sync bridge, the record is stamped as changed locally and SaveWeb is
            // reset. When the bridge is saving, the incoming DataAlteracao and SaveWeb values are
            // kept.
            if (!Login.get.IsSyncBridge) {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            var dao = new DAL.Servidor_EmailDAL();
            // valNotExists decides between insert and update, so callers set Codigo (for example
            // from nextCodigo) before calling save.
            if (valNotExists(obj)) dao.insert(obj);
            else dao.update(obj);
        }

        public static void saveTransaction(Servidor_Email obj) {
            try {
                // The log entry and the save share one transaction, so if the save fails, Rollback
                // also discards the log entry.
                DbHelper.instance.BeginTransaction();

                // The permission check and the log entry apply only to interactive saves; bridge
                // saves skip both.
                if (!Login.get.IsSyncBridge) {
                    PermissionValidatorBLL.valPermissao(Tela.Servidor_Email, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Servidor_Email.logGravou(obj.Codigo.ToString()), Tela.Servidor_Email, false);
                }

                save(obj);
                DbHelper.instance.Commit();
            } catch {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void del(int pk) {
            try {
                // The permission check runs before BeginTransaction, so a missing permission
                // throws before any write.
                isValidDelete(pk);

                PermissionValidatorBLL.valPermissao(Tela.Servidor_Email, TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Servidor_Email.logApagou(pk.ToString()), Tela.Servidor_Email, false);

                // Without the bridge the row is removed from the table. With the bridge on, the
                // row is kept and its Status is set to CodigoNaoEncontrado, which hides it from
                // every Status-filtered read.
                if (!Login.get.BridgeOn) {
                    var db = new DAL.Servidor_EmailDAL();
                    db.@where = $@"({SqlFilter.notEqualOnlyField<int>(() => db.tbl.Status)}) AND
                                  ({SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo)})";
                    db.param = new List<SqlParameter>() {
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.CodigoNaoEncontrado),
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.Int, pk)
                    };
                    db.del();
                } else {
                    // get filters out rows that are already marked as deleted. save then updates
                    // the row, because valNotExists finds the code.
                    var entity = get(pk);
                    entity.Status = (int)Util.Enumerators.Registro.Status.CodigoNaoEncontrado;
                    save(entity);
                }
                DbHelper.instance.Commit();
            } catch (Exception) {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void delAll() {
            // Runs with no transaction, permission check or log entry.
            new DAL.Servidor_EmailDAL().delAll();
        }

        public static int nextCodigo() {
            var db = new DAL.Servidor_EmailDAL();
            db.field = $"{SqlField.tableAndField<int>(() => db.tbl.Codigo)}";
            db.where = $@"({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.CodigoNaoEncontrado)
            };
            // Takes the last Codigo among rows not marked as deleted and adds one. For example, if
            // the last code is 7, the result is 8.
            return db.getLast() + 1;
        }

        public static Servidor_Email get(int pk) {
            var db = new DAL.Servidor_EmailDAL();
            db.@where = $@"({SqlFilter.notEqual<int>(() => db.tbl.Status)}) AND
                          ({SqlFilter.equal<int>(() => db.tbl.Codigo)})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.CodigoNaoEncontrado),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.Int, pk)
            };
            return db.get();
        }

        public static Servidor_Email get(string nome) {
            var db = new DAL.Servidor_EmailDAL();
            db.@where = $@"({SqlFilter.notEqual<int>(() => db.tbl.Status)}) AND
                          ({SqlFilter.equal<int>(() => db.tbl.Nome)})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.CodigoNaoEncontrado),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, nome)
            };
            return db.get();
        }

        public static List<Servidor_Email> list(string search_criteria, string order_by, int skip, int take) {
            var db = new DAL.Servidor_EmailDAL();
            db.@where = $"({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            // An empty order_by falls back to ascending Codigo so that paging always has a stable
            // order.
            db.orderby = order_by.isEmpty() ? $"{SqlOrderBy.ascending<int>(() => db.tbl.Codigo)}" : order_by;
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.CodigoNaoEncontrado)
            };

            if (!string.IsNullOrEmpty(search_criteria)) {
                // A leading asterisk switches to contains-style matching. For example, "*abc*def"
                // becomes the words ["ABC", "DEF"], which are passed to likeAll for both Nome and
                // Codigo.
                if (search_criteria.Substring(0, 1).Equals("*")) {//se começar com * é pq a palavra chave esta no meio da palavra
                    var words = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $@" AND ((" + SqlFilter.likeAll<int>(() => db.tbl.Nome, words) + $@")
                        OR (" + SqlFilter.likeAll<int>(() => db.tbl.Codigo, words) + "))";
                } else {
                    // Otherwise both columns get a prefix match. For example, "ser" is bound as
                    // "ser%" for Nome and for Codigo.
                    db.where += $@" AND ((" + SqlFilter.like<int>(() => db.tbl.Nome) + $@")
                        OR (" + SqlFilter.like<int>(() => db.tbl.Codigo) + "))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            // skip and take are passed through unchanged to the paged query.
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        public static List<Servidor_Email> listServidorEmail() {
            var db = new DAL.Servidor_EmailDAL();
            db.@where = $"({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.CodigoNaoEncontrado)
            };
            return db.list();
        }

        /// <summary>
        /// Envia email de teste
        /// </summary>
        public static void sendMailTeste(Servidor_Email selEmail, string destinatarios) {
            // The HTML body uses <br> tags for line breaks, and the plain-text version keeps the
            // same content on a single line.
            string body = $@"Teste envio e-mail MibeVio: <br>
                             Configuração: {selEmail.Configuracao} <br>";

            string bodyText = $"Teste envio e-mail MibeVio: Configuração: {selEmail.Configuracao}";

            sendMailServidorProprio(selEmail, body, bodyText, destinatarios);
        }

        /// <summary>
        /// Envia email pelo serviço de e-mail padrão
        /// </summary>
        public static string? sendMailServidorPadrao(string body, string bodyText, string subject, string destinatarios, Filial filial, List<Attachment>? files = null) {

            // Throws before any attachment is read or any network call is made.
            validEnviarEmail(destinatarios, files);
            string from = "noreply@mailer.example"; // força o uso do e-mail padrão, por que caso contrário o remetente ficava inválido

            var filesData = new List<ElasticEmail.ApiTypes.FileData>();
            if (files != null) {
                foreach (var file in files) {
                    // Each attachment is copied from its ContentStream's current position into a
                    // byte array, because the API takes file contents as bytes.
                    var ms = new MemoryStream();
                    file.ContentStream.CopyTo(ms);
                    var attSegment = new ElasticEmail.ApiTypes.FileData {
                        FileName = file.Name,
                        Content = ms.ToArray(),
                        ContentType = file.ContentType.MediaType,
                    };
                    filesData.Add(attSegment);
                }
            }

            // This sets the process-wide .NET protocol to TLS 1.2, which also affects other
            // connections opened afterwards in the same process.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // Recipients are split only on commas. The sender name is the branch's Fantasia, or
            // its Razao when Fantasia is empty, and replies are directed to the branch's email
            // address.
            var email = Email.Send(subject: subject,
                                   from: from,
                                   fromName: string.IsNullOrEmpty(filial.Fantasia) ? filial.Razao : filial.Fantasia,
                                   to: [.. destinatarios.Split(',')],
                                   bodyText: bodyText,
                                   bodyHtml: body,
                                   replyTo: filial.Email,
                                   replyToName: filial.Fantasia,
                                   attachments: filesData.AsEnumerable());

            // Returns the transaction id reported by the API so the caller can track the message.
            return email.TransactionID;
        }

        /// <summary>
        /// Envia email pelo servidor de email customizado do cliente 
        /// </summary>
        /// <param name="serv">Entidade Servidor_Email que contém as configurações do servidor de email</param>
        /// <param name="body">Corpo do email a ser enviado</param>
        /// <param name="subject">Assunto do email</param>
        /// <param name="destinatarios">Email ou lista de emails separados por vírgula</param>
        /// <param name="files">Arquivos anexos</param>
        public static void sendMailServidorProprio(Servidor_Email serv, string body, string subject, string destinatarios, List<Attachment>? files = null) {
            // The host and port come from the stored configuration. Timeout is in milliseconds, so
            // 20000 is 20 seconds.
            SmtpClient smtp = new SmtpClient(serv.Servidor) {
                Host = serv.Servidor,
                Port = serv.Porta,
                EnableSsl = serv.SSL,
                DeliveryMethod = SmtpDeliveryMethod.Network,
                UseDefaultCredentials = false,
                Timeout = 20000
            };

            // Credentials are attached only when the configuration requires authentication;
            // otherwise the client connects anonymously, since default credentials are disabled.
            if (serv.Autenticacao) {
                var credentials = new NetworkCredential(serv.Usuario, serv.Senha);
                smtp.Credentials = credentials;
            }

            var mailMessage = new MailMessage();
            // The login user name doubles as the sender address, with Nome as the display name.
            // Semicolons are replaced with commas here and for the recipients, because the .NET
            // address collections accept comma-separated lists.
            mailMessage.From = new MailAddress(serv.Usuario.Replace(';', ','), serv.Nome);
            mailMessage.To.Add(destinatarios.Replace(';', ','));//email que vai receber a msg

            // The CC and BCC addresses come from the configuration and are added to every message
            // sent through it.
            if (serv.Cc.isNotEmpty()) mailMessage.CC.Add(serv.Cc);
            if (serv.Bcc.isNotEmpty()) mailMessage.Bcc.Add(serv.Bcc);
            mailMessage.Subject = subject;
            mailMessage.SubjectEncoding = Encoding.UTF8;
            mailMessage.Body = body;
            mailMessage.BodyEncoding = Encoding.UTF8;
            // The body is always sent as HTML, so a plain-text body is shown as HTML too.
            mailMessage.IsBodyHtml = true;

            if (files is not null) {
                // The caller's Attachment objects are added to the message as they are, not
                // copied.
                foreach (var file in files) mailMessage.Attachments.Add(file);
            }

            // Sends synchronously; SMTP errors and timeouts propagate to the caller as exceptions.
            smtp.Send(mailMessage);
        }

        public static List<Servidor_Email> listServidorEmailByIdes(List<int> listCodigoServidorEmail) {
            // An empty list returns at once without a query.
            if (listCodigoServidorEmail.isEmpty()) return new List<Servidor_Email>();
            var db = new DAL.Servidor_EmailDAL();
            // Unlike the other reads, there is no Status condition, so rows marked as deleted
            // whose codes are in the list are returned as well.
            db.where = $"{SqlFilter.inForInt<int>(() => db.tbl.Codigo, [.. listCodigoServidorEmail])}";
            return db.list();
        }

        #endregion

    }
}
