/*
 * Sends a sales-ticket e-mail for a movement, either through the ElasticEmail API or through a
 * configured SMTP server, and records the send as an Email_Log tied to the movement and to the
 * logged-in branch and user. It also builds, from an effectuated service-order movement, a child
 * movement that keeps only its goods or only its services. A validation pass runs first and
 * rejects repeats, wrong operations and unsuitable items. The last two methods turn grid field
 * names into qualified SQL column names used when ordering movement lists.
 */
using DAL;
using Entity;
using Util;
using Util.Exceptions;
using DALCore.Databases.SqlRecords;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.IO;
using System.Net;
using DAL.DataRecords;
using DALCore;
using Util.Extensions;
using ElasticEmail.ApiTypes;

namespace BLL
{
    public partial class MovimentoBLL
    {
        public static void sendMailTicketServidorProprio(Movimento mov, string fromEmail, string destinatarios, byte[] pdf, string assuntoEmail, string body, string bodyTxt, List<FileData> fileData)
        {
            // The log is filled in before the API call but is saved only after a usable
            // transaction id comes back. Recipients are stored comma-separated.
            Email_Log log = new Email_Log()
            {
                Ide = Guid.NewGuid(),
                Filial = Login.get.Filial.Codigo,
                Relacionado_Tipo = Email_Log.RELACIONADO_TIPO.Movimento_Ficha_de_Vendas.toInt(),
                Relacionado_Ide = mov.Ide,
                Email_Data = DateTime.Now,
                Email_De = fromEmail,
                Email_Para = destinatarios.Replace(';', ','),
                Assunto = assuntoEmail,
                Mensagem = body,
                Mensagem_TXT = bodyTxt,
                Usuario_Envio = Login.get.copyUser.Codigo,
                Usuario_Envio__Ide = Login.get.copyUser.Ide,
            };

            // Recipients go to the API as an array split on ';', while the log keeps them joined
            // by ','. The branch's Email and Fantasia values from Login fill two of the positional
            // arguments, and the unused slots are null.
            var result = ElasticEmail.Api.Email.Send(
                assuntoEmail,
                "noreply@mailer.example",
                fromEmail,
                null, null, null, null,
                Login.get.Filial.Email,
                Login.get.Filial.Fantasia,
                destinatarios.Split(';'),
                null, null, null, null, null, null, null,
                body,
                bodyTxt,
                null, null, null,
                EncodingType.None,
                null,
                fileData.AsEnumerable(),
                null, null, null, null, null,
                true);

            // If the API returns null, an empty id or an id that is not a Guid, nothing is logged
            // and no error is raised here, so that send leaves no Email_Log row.
            if (result != null && !result.TransactionID.isEmpty() && Guid.TryParse(result.TransactionID, out Guid t))
            {
                log.Transaction_ID = Guid.Parse(result.TransactionID);
                Email_LogBLL.save(log);
            }
        }
        /// <summary>
        /// Sends the ticket through the SMTP server described by servidorEmail, then logs it. The
        /// mail carries only the HTML body; bodyTxt is written to the log alone.
        /// </summary>
        public static void sendMailTicketByServidor(Movimento mov, string destinatarios, byte[] pdf, Servidor_Email servidorEmail, string assuntoEmail, string body, string bodyTxt, List<FileData> fileData)
        {
            // Usuario será o emails from: 
            SmtpClient client = new SmtpClient(Entity.Servidor_Email.VR_System.Servidor);
            if (servidorEmail.Codigo.isNotZero())
                client = new SmtpClient(servidorEmail.Servidor);

            // Whichever constructor ran above, Host is overwritten here with
            // servidorEmail.Servidor, so the configured server is always the one used.
            client.Host = servidorEmail.Servidor;
            client.Port = servidorEmail.Porta;
            client.EnableSsl = servidorEmail.SSL;
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            // The value is in milliseconds, so the synchronous Send below gets a 20-second limit.
            client.Timeout = 20000;
            client.UseDefaultCredentials = false;
            // Because UseDefaultCredentials is false, a server without Autenticacao is contacted
            // with no credentials at all.
            if (servidorEmail.Autenticacao)
                client.Credentials = new NetworkCredential(servidorEmail.Usuario, servidorEmail.Senha);

            MailMessage mailMsg = new MailMessage();
            mailMsg.From = new MailAddress(servidorEmail.Usuario.Replace(';', ','), servidorEmail.Nome, Encoding.UTF8);
            // MailAddressCollection.Add parses a comma-separated list, which is why ';' is swapped
            // for ','. For example, "a@x;b@y" becomes two To entries.
            mailMsg.To.Add(destinatarios.Replace(';', ','));

            if (servidorEmail.Cc.isNotEmpty())
                mailMsg.CC.Add(servidorEmail.Cc);
            if (servidorEmail.Bcc.isNotEmpty())
                mailMsg.Bcc.Add(servidorEmail.Bcc);

            mailMsg.Subject = assuntoEmail;
            mailMsg.SubjectEncoding = Encoding.UTF8;
            mailMsg.IsBodyHtml = true;
            mailMsg.Body = body;
            mailMsg.BodyEncoding = Encoding.UTF8;

            // Each attachment wraps the file's Content bytes in a MemoryStream, under its own file
            // name and content type.
            foreach (var file in fileData)
                mailMsg.Attachments.Add(new Attachment(new MemoryStream(file.Content), file.FileName, file.ContentType));

            // Send throws on an SMTP failure. That skips the log below, so only sends that
            // completed are recorded.
            client.Send(mailMsg);

            // Unlike the API path, Email_De holds the server's display name, and Email_Para keeps
            // the recipient list exactly as passed, ';' separators included.
            Email_Log log = new Email_Log()
            {
                Ide = Guid.NewGuid(),
                Filial = Login.get.Filial.Codigo,
                Relacionado_Tipo = Email_Log.RELACIONADO_TIPO.Movimento_Ficha_de_Vendas.toInt(),
                Relacionado_Ide = mov.Ide,
                Email_Data = DateTime.Now,
                Email_De = servidorEmail.Nome,
                Email_Para = destinatarios,
                Assunto = assuntoEmail,
                Mensagem = body,
                Mensagem_TXT = bodyTxt,
                Usuario_Envio = Login.get.copyUser.Codigo,
                Usuario_Envio__Ide = Login.get.copyUser.Ide,
            };

            Email_LogBLL.save(log);
        }
        /// <summary>
        /// Validates the source movement and the operation, then returns a cloned child movement
        /// that has no identity, no effectuation data, no financial entries and no fiscal data. The
        /// child is linked to its parent and holds only goods (gerarApenasProdutos true) or only
        /// services (false), with its totals recalculated.
        /// </summary>
        public static Entity.Movimento gerarMovimentoParaNF_OS(Entity.Movimento o, int codOperacao, bool gerarApenasProdutos = true)
        {
            var operacao = OperacaoBLL.get(codOperacao);
            validGerarMovimentoParaNfe(o, operacao, gerarApenasProdutos);

            Entity.Movimento newMov = (Entity.Movimento)o.Clone();
            // An empty Ide and a zero Sequencia mark the clone as a new record. The parent link
            // makes validGerarMovimentoParaNfe reject this child if it is later used as a source.
            newMov.Ide = Guid.Empty;
            newMov.Operacao = operacao;
            newMov.Sequencia = 0;
            newMov.MovimentoRelacionadoPai__Ide = o.Ide;
            // Every effectuation flag, date, user and machine field is reset, so the child starts
            // out uneffectuated regardless of the parent's state.
            newMov.Efetivado = false;
            newMov.EfetivadoEstoque = false;
            newMov.EfetivadoEstoqueData = Tool.getDefaultDateTime();
            newMov.EfetivadoEstoquePor = 0;
            newMov.EfetivadoFinanceiro = false;
            newMov.EfetivadoFinanceiroData = Tool.getDefaultDateTime();
            newMov.EfetivadoFinanceiroPor = 0;
            newMov.Efetivado_Data = Tool.getDefaultDateTime();
            newMov.Efetivado_Estoque_Bridge = false;
            newMov.Efetivado_Estoque_Por__Ide = Guid.Empty;
            newMov.Efetivado_Financeiro_Por__Ide = Guid.Empty;
            newMov.Efetivado_Machine_Mac = string.Empty;
            newMov.Efetivado_Machine_Name = string.Empty;
            newMov.Efetivado_Por = 0;
            newMov.Efetivado_Por__Ide = Guid.Empty;
            newMov.Efetivado_Versao = string.Empty;

            // With true, service items are removed and goods remain; with false, the reverse
            // happens. A movement with 2 goods and 1 service gives a child with 2 items or 1 item.
            if(gerarApenasProdutos)
                newMov.Produtos.RemoveAll(i => i.Produto.isServico());
            else
                newMov.Produtos.RemoveAll(i => i.Produto.isNotServico());

            // Installments are cleared, and fresh OS and NFe/NFCe records replace the cloned ones.
            // Each fiscal record gets its model code, and NFCe also gets Tipo_Documento 1.
            newMov.Financeiro.Clear();
            newMov.Movimento_OS = new Movimento_OS();
            newMov.NFCe_Identificador = newMov.NFe_Identificador = Guid.Empty;
            newMov.NFe = new Movimento_NFe() { Modelo = Movimento_NFe.MODELO.NFe.toInt() };
            newMov.NFCe = new Movimento_NFe() { Modelo = Movimento_NFe.MODELO.NFCe.toInt(), Tipo_Documento = 1 };

            // Each kept item gets a new Ide, and every item pointing at the old one is repointed.
            // If item A has Ide X and B has Relacionado__Ide X, A becomes Y and B's link becomes
            // Y. Only properties change, so List.ForEach sees no structural change.
            newMov.Produtos.ForEach(i => {
                Guid ideAntigo = i.Ide;
                i.Ide = System.Guid.NewGuid();
                i.MovimentoProdutoEntrega = null;
                newMov.Produtos.Where(j => j.Relacionado__Ide.Equals(ideAntigo)).ToList().ForEach(j => j.Relacionado__Ide = i.Ide);

                // Item totals are recomputed with the discount applied and without proration,
                // because the removed items no longer share the header values.
                new Movimento_ProdutoBLL().calcularTotais(movimento: newMov, item: i, calcularTotalComDesconto: true, calcularValorTotalRateado: false, calcularDescontoViaRateado: false);
                Movimento_ProdutoBLL.setaDadosDeEfetivacao(i, true, true);
            });

            // Line numbers and header totals are recalculated only after every item has been
            // rebuilt.
            newMov.recalculeLinhas_Produtos();
            newMov.calcTotais();
           
            return newMov;
        }
        /// <summary>
        /// Each check throws ExceptionFP with a user-facing message, and the checks run in the
        /// order shown, so the first rule broken decides the message.
        /// </summary>
        private static void validGerarMovimentoParaNfe(Movimento o, Operacao operacao, bool validNotaProduto = true)
        {
            if (o.Desefetivado)
                throw new ExceptionFP("Sequencia já foi desefetivada.");
            if (o.isNotOrdemServico())
                throw new ExceptionFP("A operação selecionada não é de ordem de serviço");
            if (o.MovimentoRelacionadoPai__Ide.isNotEmpty())
                throw new ExceptionFP("Operação bloqueada para movimentos gerados anteriormente por ordens de serviço");
            // Effectuation is read from the database by Ide rather than from the in-memory flags,
            // so unsaved local changes do not count.
            if (!isEfetivadoDb(o.Ide))
                throw new ExceptionFP("Movimento deve estar efetivado para emissão de NF dos produtos");
            if (operacao.Codigo.isZero())
                throw new ExceptionFP("É necessário informar uma operação para gerar NF dos produtos do movimento (Ordem serviço/Configurar)");
            if (operacao.isEntrada())
                throw new ExceptionFP("É necessário informar uma operação de saída.");
            // In goods mode, an order whose entry/exit items are all services is rejected; in
            // services mode, one with no service items is rejected.
            if (validNotaProduto && o.ProdutosOnlyEntradaSaida.All(i => i.Produto.isServico()))
                throw new ExceptionFP("Só é possível gerar movimento para emissão de NF de produtos que não sejam do tipo \"Serviço\"");
            if (!validNotaProduto && o.ProdutosOnlyEntradaSaida.All(i => i.Produto.isNotServico()))
                throw new ExceptionFP("Só é possível gerar movimento para emissão de NF de produtos que sejam do tipo \"Serviço\"");
            // Checks for an existing child of the same kind (goods or services), so each kind can
            // be generated only once per order.
            if (hasMovimentoFilho(o.Ide, validNotaProduto))
                throw new ExceptionFP("Este movimento já gerou um movimento filho . Favor recarregá-lo!");
        }
        /// <summary>
        /// Matches the field name produced by Tool.GETNAME for each listed Movimento property and
        /// returns the joined table and column to order by. Any other name is returned unchanged.
        /// </summary>
        public static string getCustomOrderByName(string field)
        {
            MovimentoDR tbl = new MovimentoDR();
            if (field.Equals(Tool.GETNAME<Movimento, DateTime>(x => x.MovimentoOS__DataCadastro))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.Cadastro_Data);
            else if (field.Equals(Tool.GETNAME<Movimento, DateTime>(x => x.MovimentoOS__DataPrevisao))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.Data_Prevista_Conclusao);
            else if (field.Equals(Tool.GETNAME<Movimento, DateTime>(x => x.MovimentoOS__DataConclusao))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.Data_Conclusao);
            else if (field.Equals(Tool.GETNAME<Movimento, int>(x => x.MovimentoOS__NumeroOS))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.Codigo_OS);
            else if (field.Equals(Tool.GETNAME<Movimento, string>(x => x.CliFor__Nome))) return SqlField.tableAndField<Int32>(() => tbl.Cli_ForDR.Nome);
            else if (field.Equals(Tool.GETNAME<Movimento, string>(x => x.MovimentoOS__SituacaoSigla))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.OS_SituacaoDR.Sigla);
            else if (field.Equals(Tool.GETNAME<Movimento, string>(x => x.MovimentoOS__TipoNome))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.OS_TipoDR.Nome);
            else if (field.Equals(Tool.GETNAME<Movimento, string>(x => x.MovimentoOS__Campo1))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.Campo1);
            else if (field.Equals(Tool.GETNAME<Movimento, string>(x => x.MovimentoOS__SiglaPrioridade))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.Prioridade);
            else if (field.Equals(Tool.GETNAME<Movimento, DateTime>(x => x.Data))) return SqlField.tableAndField<Int32>(() => tbl.Data);
            else if (field.Equals(Tool.GETNAME<Movimento, DateTime>(x => x.DataAcerto))) return SqlField.tableAndField<Int32>(() => tbl.DataAcerto);
            else if (field.Equals(Tool.GETNAME<Movimento, int>(x => x.Sequencia))) return SqlField.tableAndField<Int32>(() => tbl.Sequencia);
            else if (field.Equals(Tool.GETNAME<Movimento, string>(x => x.Observacao))) return SqlField.tableAndField<Int32>(() => tbl.Observacao);
            else if (field.Equals(Tool.GETNAME<Movimento, DateTime>(x => x.Data_Alteracao))) return SqlField.tableAndField<Int32>(() => tbl.Data_Alteracao);
            else if (field.Equals(Tool.GETNAME<Movimento, string>(x => x.Vendedor__Apelido))) return SqlField.tableAndField<Int32>(() => tbl.VendedorDR.Apelido);
            else return field;
        }
        /// <summary>
        /// Maps view field paths to qualified SQL columns for ordering the outgoing-movements list.
        /// </summary>
        public static string getCustomOrderBySaidasView(string field)
        {
            MovimentoDR tbl = new MovimentoDR();
            // A dot means a nested path such as Cli_For.Nome, which has to resolve to a column of
            // a joined table.
            if (field.Contains("."))
            {
                if (field.Equals(Tool.GetFullName<string>(x => new Movimento().Cli_For.Nome))) return SqlField.tableAndField<Int32>(() => tbl.Cli_ForDR.Nome);
                if (field.Equals(Tool.GetFullName<string>(x => new Movimento().Operacao.Nome))) return SqlField.tableAndField<Int32>(() => tbl.OperacaoDR.Nome);
                // These suffix and prefix tests return columns qualified with the CFe, NFe or NFCe
                // alias, so they must match the aliases used in the query's joins.
                if (field.EndsWith("getCfeNumeroNota")) return SqlField.tableAndField<Int32>(() => tbl.CFeDR.Cancelado, alias: "CFe");
                if (field.StartsWith("NFe.") && field.EndsWith("Numero_Nota")) return SqlField.tableAndField<Int32>(() => tbl.NFeDR.Numero_Nota, alias: "NFe");
                if (field.StartsWith("NFCe.") && field.EndsWith("Numero_Nota")) return SqlField.tableAndField<Int32>(() => tbl.NFCeDR.Numero_Nota, alias: "NFCe");
                if (field.Equals(Tool.GetFullName<string>(x => new Movimento().Movimento_OS.getStr_DataCadastro))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.Cadastro_Data);
                if (field.Equals(Tool.GetFullName<string>(x => new Movimento().Movimento_OS.getStr_DataPrevisao))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.Data_Prevista_Conclusao);
                if (field.Equals(Tool.GetFullName<string>(x => new Movimento().Movimento_OS.getStr_DataConclusao))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.Data_Conclusao);
                if (field.Equals(Tool.GetFullName<int>(x => new Movimento().Movimento_OS.Codigo_OS))) return SqlField.tableAndField<Int32>(() => tbl.Movimento_OSDR.Codigo_OS);
            }
            else
            {
                if (field.Equals("getStrPedido__Filial")) return SqlField.tableAndField<Int32>(() => tbl.Pedido_Filial);
            }

            // An unmatched field is assumed to be a column of the main movement table and is
            // prefixed with MovimentoCoreDR.
            return "MovimentoCoreDR." + field;
        }
    }
}
