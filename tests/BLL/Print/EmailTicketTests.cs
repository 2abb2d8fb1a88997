using System;
using System.IO;
using System.Linq;
using BLL;
using Entity;
using Xunit;

namespace Tests.BLL.Print
{
    /// <summary>
    /// The quote/sale mail of SaidaUI_Enviar_EmailOrcamento on the SQL Server stand-in: the
    /// movement's PDF sent through the system's own mailer (its stand-in keeps each message in a
    /// folder), and the mail log kept for it.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EmailTicketTests
    {
        [Fact]
        public void a_movement_mailed_without_a_message_is_sent_and_logged_with_the_same_body()
        {
            Core.CoreLogin.entrar(true);
            Login.get.Filial.Fantasia = "LOJA TESTE";
            var pasta = Path.Combine(Path.GetTempPath(), "mail-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            ElasticEmail.Api.Email.PickupDirectory = pasta;
            var venda = new Movimento { Ide = Guid.NewGuid(), Sequencia = 4242 };
            try
            {
                MovimentoBLL.sendMailTicket(venda, "cliente@example.com", new byte[] { 37, 80, 68, 70 }, new Servidor_Email(), "Orçamento 4242", string.Empty, false);
            }
            finally { ElasticEmail.Api.Email.PickupDirectory = null; }

            var log = Email_LogBLL.list(Login.get.Filial.Codigo, DateTime.Today, DateTime.Today).Single(i => i.Relacionado_Ide.Equals(venda.Ide));
            Assert.NotEmpty(log.Mensagem);
            Assert.EndsWith("\r\n\r\n" + log.Mensagem, File.ReadAllText(Directory.GetFiles(pasta).Single()));
        }
    }
}
