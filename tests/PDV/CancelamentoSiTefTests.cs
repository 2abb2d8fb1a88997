using System;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.PDV
{
    public partial class VendaRapidaTests
    {
        /// <summary>
        /// A SiTef credit sale answered with its NSU (133) and the card's expiry (2022) stores the NSU;
        /// its cancel (efetuaCancelamento with the progress cancelarTef builds: splash screen, no input window) answers
        /// the library's questions for the sale's date (515) and document (516), the amount and the confirmation, and
        /// ends with 0. (cancelarTef's own log of the payment serializes WPF brushes, which Mono can't load.)
        /// </summary>
        [Fact]
        public void a_sitef_sale_stores_its_nsu_and_its_cancel_sends_the_sales_date_and_nsu()
        {
            var venda = vendaSiTef(new AdministradoraCartao { Tipo = "C" }, (105, "20261217143005"), (133, "654321"), (2022, "1227"));
            var enviado = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".txt");
            Environment.SetEnvironmentVariable("CLISITEF_ENVIADO", enviado);
            Environment.SetEnvironmentVariable("CLISITEF_RESPOSTA", "30:515=Data da transacao\n30:516=Documento\n34:0=Forneca o valor da transacao original\n20:0=Confirma Cancelamento?");

            var retorno = global::BLL.Tef.SoftwareExpress.SiTefCoreBLL.efetuaCancelamento(new global::Entity.Tef.SoftwareExpress.CupomSitef(), new global::Entity.Parameter.TefProgressoParameter { UsesSplashScreen = true }, movimentoFinanceiro: venda);
            Environment.SetEnvironmentVariable("CLISITEF_ENVIADO", null);

            Assert.Equal((0, "654321", "30:515=17122026|30:516=654321|34:0=" + 10.00m.toStringFormat(2) + "|20:0=0"), (retorno, venda.Movimento_TEF.NSU, string.Join("|", System.IO.File.ReadAllLines(enviado))));
        }
    }
}
