/*
 * Sends boleto PDFs by e-mail and provides several helpers for financial accounts. The three mail
 * methods share one flow. Each builds a plain-text body, an HTML body and a subject, gets the PDF
 * bytes from a generator, wraps them as attachments and passes everything to Servidor_EmailBLL. A
 * server record with a nonzero Codigo goes through the own-server path. Otherwise the default path
 * runs, and only there, when it returns a non-empty value, an Email_Log row is saved. The other
 * methods run existence queries through Financeiro_ContaDAL, check a customer's credit balance,
 * build cash and credit accounts, and spread a discount or interest total over a list of accounts.
 * Login.get supplies the current branch and user wherever they are recorded.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Mail;
using Util;
using Util.Exceptions;
using Util.Extensions;
using static DAL.DataRecords.Financeiro_ContaDR;
using static Entity.Cli_For;
using static Entity.Login;
using static Entity.Movimento;
using static Entity.Movimento_Financeiro;
using static Util.Enumerators.Registro;
using static Util.Extensions.BoolExtension;
using Entity.Reports;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Sends every boleto generated for a movement as separate attachments. It throws
        /// ExceptionFP when the generator returns no PDFs.
        /// </summary>
        public static void sendMailBoletos(Movimento mov, string destinatarios, Servidor_Email servidor)
        {
            // Plain-text body. It is passed only to the default-server send and stored in the log;
            // the own-server path receives only the HTML body.
            var txt = "Razão Social: " + mov.Filial.Razao + Environment.NewLine
              + "Fantasia: " + mov.Filial.Fantasia + Environment.NewLine
              + "CNPJ: " + mov.Filial.CNPJ + Environment.NewLine
              + Environment.NewLine
              + "Segue em anexo os PDFs dos Boletos." + Environment.NewLine
              + Environment.NewLine + "Destinatário: " + mov.Cli_For.Nome
              + "Valor total: R$ " + mov.Total_Final.ToString("n")
              + Environment.NewLine
              + Environment.NewLine
              + Environment.NewLine
              + "Cordialmente," + Environment.NewLine
              + "Departamento Comercial" + Environment.NewLine
              + Environment.NewLine
              + Environment.NewLine
              + "ps. E-mail enviado automaticamente pelo sistema, favor nao responder." + Environment.NewLine;

            // HTML body. The table appended below is built with display:none, and its braced
            // placeholders such as {accountcompany} are passed through as literal text; this
            // method never fills them.
            var html = "Razão Social: " + mov.Filial.Razao + " <br>"
              + "Fantasia: " + mov.Filial.Fantasia + " <br>"
              + "CNPJ: " + mov.Filial.CNPJ + " <br>"
              + "<br>"
              + "Segue em anexo os PDFs dos Boletos. <br>"
              + "<br>"
              + "Destinatário: " + mov.Cli_For.Nome + " <br>"
              + "Valor total: R$ " + mov.Total_Final.ToString("n") + " <br>"
              + "<br>"
              + "<br>"
              + "Cordialmente,<br>"
              + "Departamento Comercial<br>"
              + "<br>"
              + "<br>"
              + "ps. E-mail enviado automaticamente pelo sistema, favor não responder.<br><br>" +
              #region merge tags
              "<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" align=\"center\" width=\"100%\" style=\"display: none; font-size: 15px; font-family: 'Helvetica Neue', Arial, Helvetica, Geneva, sans-serif; line-height: 1.4em;\"><tr><td style=\"color: #777; background: #ddd; font-size: 11px; padding: 0 10px; line-height: 1.3em;\"><p style=\"margin: 10px 0\">E-mail enviado por: <a style=\"color: #555;\" href=\"http://mailer-erp.example\">{accountcompany}</a></p><p style=\"margin: 10px 0\">{accountaddress1} - {accountcity} - {accountstate} - {accountzip} - {accountcountry} {accountphone}</p><p style=\"margin: 10px 0; \"><center><img src=\"http://mailer-erp.example/assets/images/logo_tiny.png\" /></center></p></td></tr></table><p hidden><a href=\"{unsubscribe:http://redirect-to-your-own-unsubscribe}\">Unsubscribe</a></p>"
              #endregion
              ;
            // Uses the NFe access key as the reference when it is present and falls back to the
            // movement's Sequencia when the key is an empty string. Example: an empty key with
            // Sequencia 345 gives "<Fantasia> - Boletos Ref. 345".
            var assunto = mov.Filial.Fantasia + " - Boletos Ref. " + (mov.NFe.Chave_Acesso.Equals(string.Empty) ? mov.Sequencia.ToString() : mov.NFe.Chave_Acesso);

            // This address is recorded only as Email_De in the log entry. It is not passed to
            // either send call.
            var destinoTmp = "noreply@mailer-erp.example";

            // Each element of the returned array is treated as the bytes of one PDF file.
            var bytes = genPDFBoletos(mov);

            // Stops before any send when there are no boletos, so no mail goes out and no log is
            // written.
            if (bytes.Length.isZero())
                throw new ExceptionFP("Nenhum boleto encontrado");

            var attachments = new System.Collections.Generic.List<Attachment>();
            // Names the attachments by 1-based position, zero-padded to five digits. The first PDF
            // becomes BOLETO00001.pdf and the twelfth becomes BOLETO00012.pdf, so the names sort
            // in generation order.
            for (int i = 0; i < bytes.Length; i++)
            {
                var byteArray = bytes[i];
                // The stream reads straight from the generated byte array, so no temporary file is
                // involved.
                MemoryStream stream = new MemoryStream(byteArray);
                attachments.Add(new Attachment(stream, "BOLETO" + (i + 1).ToString("D5") + ".pdf", "application/pdf"));
            }

            // A nonzero Codigo means a configured server record was chosen. That branch returns no
            // transaction value, so nothing is logged for it.
            if (servidor.Codigo.isNotZero())
                Servidor_EmailBLL.sendMailServidorProprio(servidor, html, assunto, destinatarios, attachments);
            else
            {
                // The default send also receives the movement's Filial and the text body. Its
                // return value is the only thing that decides whether a log entry is created.
                var retorno = Servidor_EmailBLL.sendMailServidorPadrao(html, txt, assunto, destinatarios, mov.Filial, attachments);

                // An empty return leaves no log row. A non-empty one is converted with toGuid and
                // stored as Transaction_ID.
                if (retorno.isNotEmpty())
                {
                    // The list is built but only its first element is saved, so exactly one log
                    // row is written per send.
                    var logs = new System.Collections.Generic.List<Email_Log>();
                    // The log's Filial comes from the logged-in session, not from mov.Filial. It
                    // links to the movement through Relacionado_Ide and uses type COBRANCA.
                    logs.Add(new Email_Log
                    {
                        Ide = Guid.NewGuid(),
                        Filial = Entity.Login.get.Filial.Codigo,
                        Relacionado_Tipo = (int)Email_Log.RELACIONADO_TIPO.COBRANCA,
                        Relacionado_Ide = mov.Ide,
                        Transaction_ID = retorno.toGuid(),
                        Email_Data = DateTime.Now,
                        Email_De = destinoTmp,
                        Email_Para = destinatarios,
                        Assunto = assunto,
                        Mensagem = html,
                        Mensagem_TXT = txt,
                        Usuario_Envio = Login.get.copyUser.Codigo,
                        Usuario_Envio__Ide = Login.get.copyUser.Ide
                    });
                    // Runs only after the default-server send has already completed. A failure
                    // here happens after the mail has gone out.
                    Email_LogBLL.save(logs[0]);
                }
            }
        }

        /// <summary>
        /// Contract variant of the boleto mail. The gerarBoletosComVencimentoOriginal flag is
        /// forwarded unchanged to the PDF generator. Unlike the movement variant, the body shows no
        /// total value.
        /// </summary>
        public static void sendMailBoletosFromContrato(FinanceiroContaContrato contrato, string destinatarios, Servidor_Email servidor, bool gerarBoletosComVencimentoOriginal)
        {
            // The text body is built from the same markup as the HTML body, including <br> tags
            // and the hidden footer table. The verbatim segments carry their line breaks and
            // leading spaces into the string.
            var txt = "Razão Social: " + contrato.FinanceiroConta.Filial.Razao + " <br>"
                      + @"
                    Fantasia: " + contrato.FinanceiroConta.Filial.Fantasia + " <br>" + @"
                    CNPJ: " + contrato.FinanceiroConta.Filial.CNPJ + " <br><br>" + @"
                    Segue em anexo os PDFs dos Boletos. <br><br>" + @"
                    Destinatário: " + contrato.FinanceiroConta.Cliente__Nome + " <br>" + @"
                    Cordialmente,<br>" + @"
                    Departamento Comercial<br><br><br>" + @"
                    ps. E-mail enviado automaticamente pelo sistema, favor não responder.<br><br> "
            +
            #region marge txt
            @"
                    <table cellpadding=""0"" cellspacing=""0"" border=""0"" align=""center"" width=""100%"" style=""display: none; font-size: 15px; font-family: 'Helvetica Neue', Arial, Helvetica, Geneva, sans-serif; line-height: 1.4em;""><tr><td style=""color: #777; background: #ddd; font-size: 11px; padding: 0 10px; line-height: 1.3em;""><p style=""margin: 10px 0"">E-mail enviado por: <a style=""color: #555;"" href=""http://mailer-erp.example"">{accountcompany}</a></p><p style=""margin: 10px 0"">{accountaddress1} - {accountcity} - {accountstate} - {accountzip} - {accountcountry} {accountphone}</p><p style=""margin: 10px 0; ""><center><img src=""http://mailer-erp.example/assets/images/logo_tiny.png"" /></center></p></td></tr></table><p hidden><a href=""{unsubscribe:http://redirect-to-your-own-unsubscribe}"">Unsubscribe</a></p>";
            #endregion
            // The HTML body has the same content as the text body. The indentation inside the
            // verbatim strings ends up in the markup, where HTML rendering collapses it.
            var html = "Razão Social: " + contrato.FinanceiroConta.Filial.Razao + " <br>"
                       + @"
                    Fantasia: " + contrato.FinanceiroConta.Filial.Fantasia + " <br>" + @"
                    CNPJ: " + contrato.FinanceiroConta.Filial.CNPJ + " <br><br>" + @"
                    Segue em anexo os PDFs dos Boletos. <br><br>" + @"
                    Destinatário: " + contrato.FinanceiroConta.Cliente__Nome + " <br>" + @"
                    Cordialmente,<br>" + @"
                    Departamento Comercial<br><br><br>" + @"
                    ps. E-mail enviado automaticamente pelo sistema, favor não responder.<br><br> "
                        +
                        #region marge html
                        @"<table cellpadding=""0"" cellspacing=""0"" border=""0"" align=""center"" width=""100%"" style=""display: none; font-size: 15px; font-family: 'Helvetica Neue', Arial, Helvetica, Geneva, sans-serif; line-height: 1.4em;""><tr><td style=""color: #777; background: #ddd; font-size: 11px; padding: 0 10px; line-height: 1.3em;""><p style=""margin: 10px 0"">E-mail enviado por: <a style=""color: #555;"" href=""http://mailer-erp.example"">{accountcompany}</a></p><p style=""margin: 10px 0"">{accountaddress1} - {accountcity} - {accountstate} - {accountzip} - {accountcountry} {accountphone}</p><p style=""margin: 10px 0; ""><center><img src=""http://mailer-erp.example/assets/images/logo_tiny.png"" /></center></p></td></tr></table><p hidden><a href=""{unsubscribe:http://redirect-to-your-own-unsubscribe}"">Unsubscribe</a></p>";
            #endregion


            // Example: Fantasia "Loja", Sequencia 12 and Descricao "Aluguel" produce the subject
            // "Loja- Boletos contrato -12-Aluguel".
            var assunto = string.Format("{0}- Boletos contrato -{1}-{2}", contrato.FinanceiroConta.Filial.Fantasia,
                contrato.Sequencia, contrato.FinanceiroConta.Descricao);

            var destinoTmp = "noreply@mailer-erp.example";

            // Whether the boletos keep their original due dates is decided by the caller's flag.
            // This method does not inspect it.
            var bytes = genPDFBoletosFromContrato(contrato, gerarBoletosComVencimentoOriginal);

            // As in the movement variant, an empty result throws before any attachment is built or
            // any mail is sent.
            if (bytes.Length.isZero())
                throw new ExceptionFP("Nenhum boleto encontrado");

            var attachments = new System.Collections.Generic.List<Attachment>();
            // Uses the same BOLETO00001.pdf numbering as the movement variant.
            for (int i = 0; i < bytes.Length; i++)
            {
                var byteArray = bytes[i];
                MemoryStream stream = new MemoryStream(byteArray);
                attachments.Add(new Attachment(stream, "BOLETO" + (i + 1).ToString("D5") + ".pdf", "application/pdf"));
            }

            // Uses the same branch rule: a nonzero server Codigo sends through that server, and no
            // log is written.
            if (servidor.Codigo.isNotZero())
                Servidor_EmailBLL.sendMailServidorProprio(servidor, html, assunto, destinatarios, attachments);
            else
            {
                // The Filial passed to the default send is the one on the contract's financial
                // account.
                var retorno = Servidor_EmailBLL.sendMailServidorPadrao(html, txt, assunto, destinatarios, contrato.FinanceiroConta.Filial, attachments);

                if (retorno.isNotEmpty())
                {
                    var logs = new System.Collections.Generic.List<Email_Log>();
                    // The log entry is typed CONTA_BANCARIA_CONTRATO and points at the contract's
                    // Ide, not at the financial account's Ide.
                    logs.Add(new Email_Log
                    {
                        Ide = Guid.NewGuid(),
                        Filial = Entity.Login.get.Filial.Codigo,
                        Relacionado_Tipo = (int)Email_Log.RELACIONADO_TIPO.CONTA_BANCARIA_CONTRATO,
                        Relacionado_Ide = contrato.Ide,
                        Transaction_ID = retorno.toGuid(),
                        Email_Data = DateTime.Now,
                        Email_De = destinoTmp,
                        Email_Para = destinatarios,
                        Assunto = assunto,
                        Mensagem = html,
                        Mensagem_TXT = txt,
                        Usuario_Envio = Login.get.copyUser.Codigo,
                        Usuario_Envio__Ide = Login.get.copyUser.Ide
                    });
                    // Saves the single log entry for the contract send.
                    Email_LogBLL.save(logs[0]);
                }
            }
        }

        /// <summary>
        /// Sends one combined boleto PDF for a single financial account, with the movement given to
        /// the generator as context. The body shows the account's Valor_Final.
        /// </summary>
        public static void sendMailBoletos(Movimento movimento, Financeiro_Conta financeiroConta, string destinatarios, Servidor_Email servidor)
        {
            // Plain-text body. Its verbatim segments add line breaks and indentation between the
            // Environment.NewLine pieces.
            var txt = "Razão Social: " + financeiroConta.Filial.Razao + " " + Environment.NewLine +
                      @"
                    Fantasia: " + financeiroConta.Filial.Fantasia + " " + Environment.NewLine + @"
                    CNPJ: " + financeiroConta.Filial.CNPJ + " " + Environment.NewLine + @"
                    " + Environment.NewLine + @"
                    Segue em anexo os PDFs dos Boletos. " + Environment.NewLine + @"
                    " + Environment.NewLine + @"
                    Destinatário: " + financeiroConta.Cliente.Nome + @"
                    Valor total: R$ " + financeiroConta.Valor_Final.ToString("n") + " " + Environment.NewLine + @"
                    " + Environment.NewLine + @"
                    " + Environment.NewLine + @"
                    Cordialmente, " + Environment.NewLine + @"
                    Departamento Comercial " + Environment.NewLine + @"
                    " + Environment.NewLine + @"
                    " + Environment.NewLine + @"
                    ps. E-mail enviado automaticamente pelo sistema, favor nao responder. " + Environment.NewLine;

            // HTML body with the same hidden footer table and literal placeholders as the other
            // two methods.
            var html = "Razão Social: " + financeiroConta.Filial.Razao + " <br>"
                       + @"
                    Fantasia: " + financeiroConta.Filial.Fantasia + " <br>" + @"
                    CNPJ: " + financeiroConta.Filial.CNPJ + " <br><br>" + @"
                    Segue em anexo os PDFs dos Boletos. <br><br>" + @"
                    Destinatário: " + financeiroConta.Cliente.Nome + " <br>" + @"
                    Valor total: R$ " + financeiroConta.Valor_Final.ToString("n") + " <br><br><br>" + @"
                    Cordialmente,<br>" + @"
                    Departamento Comercial<br><br><br>" + @"
                    ps. E-mail enviado automaticamente pelo sistema, favor não responder.<br><br> "
            +
            #region merge tags
                        @"<table cellpadding=""0"" cellspacing=""0"" border=""0"" align=""center"" width=""100%"" style=""display: none; font-size: 15px; font-family: 'Helvetica Neue', Arial, Helvetica, Geneva, sans-serif; line-height: 1.4em;""><tr><td style=""color: #777; background: #ddd; font-size: 11px; padding: 0 10px; line-height: 1.3em;""><p style=""margin: 10px 0"">E-mail enviado por: <a style=""color: #555;"" href=""http://mailer-erp.example"">{accountcompany}</a></p><p style=""margin: 10px 0"">{accountaddress1} - {accountcity} - {accountstate} - {accountzip} - {accountcountry} {accountphone}</p><p style=""margin: 10px 0; ""><center><img src=""http://mailer-erp.example/assets/images/logo_tiny.png"" /></center></p></td></tr></table><p hidden><a href=""{unsubscribe:http://redirect-to-your-own-unsubscribe}"">Unsubscribe</a></p>";
            #endregion

            // The subject carries no reference number, only the branch's Fantasia name followed by
            // " Boletos ".
            var assunto = financeiroConta.Filial.Fantasia + " Boletos ";
            var destinoTmp = "noreply@mailer-erp.example";

            // This overload of genPDFBoletos returns a single byte array, not an array of PDFs.
            var bytes = genPDFBoletos(financeiroConta, movimento);

            // Wraps the single PDF as BOLETO.pdf. No empty check is made here, so a zero-length
            // array is still attached and sent.
            var attachments = new System.Collections.Generic.List<Attachment>() { new Attachment(new MemoryStream(bytes), "BOLETO.pdf", "application/pdf") };

            // Uses the same server choice as the other two methods.
            if (servidor.Codigo.isNotZero())
                Servidor_EmailBLL.sendMailServidorProprio(servidor, html, assunto, destinatarios, attachments);
            else
            {
                // Passes the financial account's Filial to the default send.
                var retorno = Servidor_EmailBLL.sendMailServidorPadrao(html, txt, assunto, destinatarios, financeiroConta.Filial, attachments);

                if (retorno.isNotEmpty())
                {
                    var logs = new System.Collections.Generic.List<Email_Log>();
                    // The log is typed COBRANCA, like the movement variant, but Relacionado_Ide is
                    // the financial account's Ide.
                    logs.Add(new Email_Log
                    {
                        Ide = Guid.NewGuid(),
                        Filial = Entity.Login.get.Filial.Codigo,
                        Relacionado_Tipo = (int)Email_Log.RELACIONADO_TIPO.COBRANCA,
                        Relacionado_Ide = financeiroConta.Ide,
                        Transaction_ID = retorno.toGuid(),
                        Email_Data = DateTime.Now,
                        Email_De = destinoTmp,
                        Email_Para = destinatarios,
                        Assunto = assunto,
                        Mensagem = html,
                        Mensagem_TXT = txt,
                        Usuario_Envio = Login.get.copyUser.Codigo,
                        Usuario_Envio__Ide = Login.get.copyUser.Ide
                    });
                    // Writes the one log row for this send.
                    Email_LogBLL.save(logs[0]);
                }
            }
        }

        #region gets

        /// <summary>
        /// Returns true when at least one account uses the given carteira and its Status is not
        /// Removido.
        /// </summary>
        public static bool valExisteFinanceiroContaByCarteira(Guid pk)
        {
            var db = new Financeiro_ContaDAL();
            // Both filters become parameter placeholders. The parameter names come from
            // SqlFilter.get on the same columns, so they match the placeholders in the where
            // clause.
            db.where = SqlFilter.equal(() => db.tbl.Conta_Corrente_Carteira__Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            // The Status parameter holds Removido's integer value, which the notEqual filter
            // excludes.
            db.param = new System.Collections.Generic.List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Conta_Corrente_Carteira__Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Removido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Returns true when any account of cheque type references the given bank code. No status
        /// filter is applied, so removed records also count.
        /// </summary>
        public static bool existeFinanceiroContaByCheque(int banco)
        {
            var db = new Financeiro_ContaDAL();
            // Tipo is compared as text, so the parameter below uses the cheque type's description
            // string, not its numeric value.
            db.where = SqlFilter.equal(() => db.tbl.Cheque_Banco__Codigo) + @" AND 
                            " + SqlFilter.equal(() => db.tbl.Tipo);
            db.param = new System.Collections.Generic.List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cheque_Banco__Codigo), System.Data.SqlDbType.Int, banco),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, (Movimento_Financeiro.TIPO.CHEQUE).toStringDescription())
            };
            return db.exists();
        }

        /// <summary>
        /// Throws ExceptionFP when a credit payment cannot be accepted. It returns nothing, so
        /// returning normally means the payment passed.
        /// </summary>
        public static void isValidRecebimentoCreditoValor(Movimento movimento, decimal valorAReceberEmCredito, bool isPagamentoPorCodigoBarra, string codigoBarraCredito, System.Collections.Generic.List<string> historyCodeBar, bool creditoViaConfirmar)
        {
            // Barcode checks run only for barcode payments. creditoViaConfirmar selects the
            // duplicate-barcode validation instead of the regular credit validation, and both
            // receive the barcodes already used in historyCodeBar.
            if (isPagamentoPorCodigoBarra)
            {
                if (creditoViaConfirmar)
                    Financeiro_Conta.validCreditoClienteDuplicidadeCodigoBarra(codigoBarraCredito, movimento.Cli_For, historyCodeBar, valorAReceberEmCredito, isPagamentoPorCodigoBarra);
                else
                    Financeiro_Conta.validCreditoCliente(codigoBarraCredito, movimento.Cli_For, historyCodeBar, valorAReceberEmCredito, isPagamentoPorCodigoBarra);
            }

            // The client whose Codigo equals Cli_For.clienteAvulsoCodigo skips the balance check
            // entirely.
            if (!movimento.Cli_For.Codigo.Equals(Cli_For.clienteAvulsoCodigo))
            {
                // Gets the client's available credit through getTotalCreditoServer, called with
                // true as its second argument.
                var saldoCredito = getTotalCreditoServer(movimento.Cli_For, true);
                // Adds the credit-type payments already on the movement's active financial lines
                // to the new amount. Example: existing credit payments of 60 plus a new 50 give
                // 110; against a balance of 100, the check below throws "Saldo insuficiente".
                var valorCreditosAReceber = (movimento.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals(Movimento_Financeiro.TIPO.CREDITOES.toStringDescription())).Sum(i => i.Valor) + valorAReceberEmCredito);
                // Uses a strict comparison, so using exactly the whole balance is allowed.
                if (valorCreditosAReceber > saldoCredito)
                    throw new ExceptionFP("Saldo insuficiente");
            }
        }

        /// <summary>
        /// Returns true when any financial account is linked, through one of its carteiras, to the
        /// given bank account.
        /// </summary>
        public static bool valExisteFinanceiroContaByContaBancariaCarteira(Guid ideContaBancaria)
        {
            var db = new Financeiro_ContaDAL();
            // Inner-joins the carteira table on the account's carteira Ide so the filter can reach
            // the carteira's ContaBancaria__Ide. If the join builder returns null, an empty string
            // is used.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.ContaBancariaCarteiraDR.TABLE_ALIAS, () => db.tbl.Conta_Corrente_Carteira__Ide, () => db.tbl.ContaBancariaCarteiraDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.where = "(" + SqlFilter.equal(() => db.tbl.ContaBancariaCarteiraDR.ContaBancaria__Ide) + ")";
            db.param = new System.Collections.Generic.List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancariaCarteiraDR.ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, ideContaBancaria)
            };
            // existsJoin is used rather than exists so that the join set above is part of the
            // query.
            return db.existsJoin();
        }
        #endregion

        #region caixa cliente

        /// <summary>
        /// Creates a customer credit from a cash movement. The caixa is taken from
        /// caixa_Mov.CaixaObj, not from the caixa parameter.
        /// </summary>
        public static void gerarCreditoCliente(Funcionario func, decimal valor, Cli_For cliente, Caixa caixa, Financeiro_Caixa_Mov caixa_Mov, bool imprimir = true, string descricao = "")
        {
            try
            {
                var conta = new Financeiro_Conta
                {
                    Valor = valor,
                    Vendedor = func,
                    Cliente = cliente,
                    Caixa = caixa_Mov.CaixaObj,
                    Descricao = descricao,
                };
                // The transaction is created first, so when printing is enabled the thermal
                // receipt is printed only after generateCreditoClienteTransaction returns without
                // throwing.
                generateCreditoClienteTransaction(conta, caixa_Mov, descricao);
                if (imprimir)
                    TicketBLL.printTermica_ComprovanteCreditoCliente(conta, caixa_Mov, descricao);
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Builds an unsaved financial account that is already settled in cash: a single 1/1
        /// installment dated today, with Valor, Valor_Final and Valor_Quitado all equal to valor.
        /// The caller is responsible for persisting it.
        /// </summary>
        public static Financeiro_Conta genContaDinheiro(Financeiro_Caixa caixa, Entity.Caixa selCaixa, Cli_For selCli_For, PlanoConta1 selPlano_Conta, string descricao, decimal valor)
        {
            var item = new Financeiro_Conta();
            // A fresh Ide is needed here because the second link below refers to it as its parent.
            item.Ide = Guid.NewGuid();
            item.Filial = Login.get.copyFilial;
            // These fixed codes, together with the DINHEIRO receipt type, describe the account.
            // The "Q" situation is consistent with the settlement dates set below.
            item.Pagar_Receber = "P";
            item.Tipo = "G";
            item.Tipo_Conta = Financeiro_Conta.TIPO_CONTA.OUTRO.toStringDescription();
            item.Tipo_Recebimento = Financeiro_Conta.TIPO.DINHEIRO.toStringDescription();
            item.Situacao = "Q";
            item.Caixa = selCaixa;
            item.Cliente = selCli_For;
            item.Plano_Conta = selPlano_Conta;
            item.Vendedor = Login.get.copyUser;
            item.Descricao = descricao;
            // Emission, due and original due dates keep only the date part, while the settlement
            // fields keep the full current time.
            item.Emissao = DateTime.Now.Date;
            item.Vencimento = DateTime.Now.Date;
            item.Vencimento_Original = DateTime.Now.Date;
            item.Quitacao = DateTime.Now;
            item.Quitacao_Original = DateTime.Now;
            item.Valor = valor;
            item.Valor_Final = item.Valor;
            item.Valor_Quitado = item.Valor;
            item.Data_Alteracao = DateTime.Now.Date;
            // Funcionario_Alteracao takes the Codigo from Login.get.User, while the other user
            // fields take Login.get.copyUser.
            item.Funcionario_Alteracao = Login.get.User.Codigo;
            item.FuncionarioQuitacao = Login.get.copyUser;
            item.Parcela_Numero = 1;
            item.Parcela_Descricao = "1/1";
            item.Data_Criacao = DateTime.Now.Date;
            // Both origin and destination point at the same cash register record, caixa.Ide.
            item.Tela_Origem = Financeiro_Conta.TELA_LINK.Caixa.ToString();
            item.Ide_Origem = caixa.Ide;
            item.Tela_Destino = Financeiro_Conta.TELA_LINK.Caixa.ToString();
            item.Ide_Destino = caixa.Ide;
            // Two links are added. The first has the cash register as parent. The second has this
            // account as parent and the register as child, tying the new account to the register.
            item.Link.Add(new Financeiro_Caixa_Link { Ide = Guid.NewGuid(), Ide_Pai = caixa.Ide });
            item.Link.Add(new Financeiro_Caixa_Link { Ide = Guid.NewGuid(), Ide_Pai = item.Ide, Ide_Filho = caixa.Ide });
            return item;
        }

        /// <summary>
        /// Calls cancelarJurosEDesconto on each account in list order. If one throws, the accounts
        /// before it stay changed and the ones after it are left untouched.
        /// </summary>
        public static void cancelarJurosEDescontos(System.Collections.Generic.List<Financeiro_Conta> lo)
        {
            try
            {
                lo.ForEach(i => i.cancelarJurosEDesconto());
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks a proposed split without applying it. It runs diluirDesconto on Clone() copies
        /// and throws if any copy ends with Valor_Final at or below zero.
        /// </summary>
        public static void validDiluirDesconto(System.Collections.Generic.List<Financeiro_Conta> lo, decimal perc, decimal descontoValor, bool eDesconto)
        {
            var orderPai = new System.Collections.Generic.List<Financeiro_Conta>();
            foreach (var item in lo)
            {
                // Splitting clones keeps the Desconto or Juros values and the manual-change flags
                // on the items in lo from being set by this check.
                orderPai.Add((Financeiro_Conta)item.Clone());
            }
            diluirDesconto(orderPai, perc, descontoValor, eDesconto);
            if (orderPai.Any(i => i.Valor_Final <= 0))
                throw new ExceptionFP("Valor do item deve ser ao menos R$0,01");
        }

        /// <summary>
        /// Spreads descJuros over the accounts in proportion to perc, writing either Desconto or
        /// Juros depending on eDesconto. Any rounding remainder goes to the account with the
        /// highest Valor.
        /// </summary>
        public static void diluirDesconto(System.Collections.Generic.List<Financeiro_Conta> lo, decimal perc, decimal descJuros, bool eDesconto)
        {
            decimal valorDesc = 0;
            foreach (var item in lo)
            {
                // Each share is rounded to cents with Math.Round's default to-even rule. Example:
                // 10% of 50.05 is 5.005, which rounds to 5.00.
                var desc = Math.Round(((perc / 100) * item.Valor), 2);
                // When perc would consume the whole value, for example at 100%, one cent is held
                // back so the item keeps at least 0.01.
                if (desc.Equals(item.Valor))
                    desc -= 0.01M;
                valorDesc += desc;
                // Marks the value as manually changed and clears its cancelled flag, so the new
                // share counts as an active, user-set amount.
                if (eDesconto)
                {
                    item.Desconto = desc;
                    item.Desc_Alterado_Manualmente = true;
                    item.Desc_Cancelado = false;
                }
                else
                {
                    item.Juros = desc;
                    item.Juros_Alterados_Manualmente = true;
                    item.Juros_Cancelados = false;
                }
            }
            // The remainder corrects the rounding. Example: Valor 100 and 50.05 at 10% give shares
            // of 10.00 and 5.00, which sum to 15.00; with descJuros 15.01 the remaining 0.01 is
            // added to the 100 account, making its share 10.01.
            var total = descJuros - valorDesc;
            if (total != 0)
            {
                // The largest account absorbs the difference; on a tie, OrderByDescending keeps
                // the earlier one first. With an empty list and a nonzero remainder, order is null
                // when the next line runs.
                var order = lo.OrderByDescending(i => i.Valor).FirstOrDefault();
                if (eDesconto)
                    order.Desconto += total;
                else
                    order.Juros += total;
            }
        }

        /// <summary>
        /// Compares the sum of original Valor with the sum of values after interest and discount,
        /// and returns the percentage between them as computed by calcPercBetweenValues.
        /// </summary>
        public static decimal calcularPercJurosContas(System.Collections.Generic.List<Financeiro_Conta> financeiroContas)
        {
            var totalValor = financeiroContas.Sum(i => i.Valor);
            // Each account's corrected value comes from getValorFinalCalculadoJurosDesconto, so
            // both sums are taken over the same set of accounts.
            var totalValorCorrigido = financeiroContas.Sum(i => i.getValorFinalCalculadoJurosDesconto());
            return totalValor.calcPercBetweenValues(totalValorCorrigido);
        }
    }
}
