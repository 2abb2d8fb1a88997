using DAL;
using DALCore.Databases.SqlRecords;
using ElasticEmail.ApiTypes;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// MovimentoBLL members the Comercial screens (sale, freight, notes, loans) call, written
    /// beside their siblings.
    /// </summary>
    public partial class MovimentoBLL
    {
        /// <summary>Sets one settlement date on the given loan movements (their product lines are set by MovimentoEmprestimoBLL).</summary>
        public static void updateDataAcertoEmprestimoPendente(List<Guid> idesMovimento, DateTime newDataAcerto)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.field = "DataAcerto = @DataAcerto";
            db.where = "(" + SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, idesMovimento) + ")";
            db.param = new List<SqlParameter> { SqlDbParameter.create("DataAcerto", SqlDbType.DateTime, newDataAcerto) };
            db.updateField();
        }

        /// <summary>Saves only the note of the movement (it may already be posted).</summary>
        public static void saveObservacaoMovimentoEfetivado(Movimento obj)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Observacao) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Observacao), SqlDbType.VarChar, obj.Observacao ?? string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            db.updateField();
        }

        /// <summary>
        /// The customer's freight (by whose account, a fixed value or a percentage of the products)
        /// is put on an open movement; a posted one is left as it is.
        /// </summary>
        public static void setFreteCliente(Movimento movimento)
        {
            if (movimento.Efetivado || movimento.Cli_For == null) return;

            Cli_For cliente = movimento.Cli_For;
            if (cliente.Frete_Conta.isNotZero()) movimento.Frete_Tipo = cliente.Frete_Conta;
            if (cliente.Frete_Valor.isGreaterThanZero()) movimento.Valor_Frete = cliente.Frete_Valor;
            else if (cliente.Frete_Perc.isGreaterThanZero()) movimento.Valor_Frete = Math.Round(movimento.Total_Produtos * cliente.Frete_Perc / 100, 2);
        }

        /// <summary>The movements, in full, whose delivery labels are printed.</summary>
        public static List<Movimento> listMovimentosToEtiquetaEntrega(List<Guid> ides) =>
            ides.Select(ide => get(ide, 0)).ToList();

        /// <summary>True when the fiscal document was printed before and reprints are refused.</summary>
        public static bool validPermiteReimpressaoDfe(Movimento movimento) =>
            movimento.TicketImpresso && negado(getPermissaoReimpressaoByMovimento(movimento));

        /// <summary>
        /// Mails the movement's PDF: through the chosen mail server, or the system's own mailer
        /// when none is chosen; a copy goes to the branch's address when asked.
        /// </summary>
        public static void sendMailTicket(Movimento mov, string destinatarios, byte[] pdf, Servidor_Email servidorEmail, string assuntoEmail, string mensagem, bool enviarCopiaParaEmailFilial)
        {
            if (enviarCopiaParaEmailFilial && Login.get.Filial.Email.isNotEmpty())
                destinatarios += ";" + Login.get.Filial.Email;

            string bodyTxt = mensagem ?? string.Empty;
            string body = bodyTxt.Replace(Environment.NewLine, "<br>");
            var fileData = new List<FileData> { new FileData { FileName = "Movimento_" + mov.Sequencia + ".pdf", Content = pdf, ContentType = "application/pdf" } };

            if (servidorEmail == null || servidorEmail.Codigo.isZero())
                sendMailTicketServidorProprio(mov, Login.get.Filial.Fantasia, destinatarios, pdf, assuntoEmail, body, bodyTxt, fileData);
            else
                sendMailTicketByServidor(mov, destinatarios, pdf, servidorEmail, assuntoEmail, body, bodyTxt, fileData);
        }
    }
}
