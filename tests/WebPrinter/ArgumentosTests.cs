using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Entity;
using WebPrinter;
using Xunit;

namespace Tests.WebPrinter
{
    /// <summary>
    /// A payment request as the webprinterapp: protocol hands it over: App.ParseQueryString splits
    /// it and TefUI's flow reads the order, the value in cents, the payment form and the
    /// instalments, which it writes to its log before it takes the payment.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ArgumentosTests
    {
        /// <summary>
        /// A payment link as the protocol starts WebPrinter (App.handleArguments): the branch of
        /// WebPrinterConfig.txt, then the bridge settings, which are read by it; a MibeVio web
        /// integration stops there (TelriBex's goes on to TefUI, below).
        /// </summary>
        [Fact]
        public void a_payment_link_loads_the_branch_of_the_settings_then_the_bridge_settings()
        {
            Tests.DAL.ArqIDLocal.write();
            if (global::BLL.FilialBLL.get(1).Codigo == 0)
                global::BLL.FilialBLL.save(new Filial { Codigo = 1, Nome = "LOJA TESTE" }, create: true);
            string arquivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebPrinterConfig.txt");
            File.WriteAllText(arquivo, "{\"Filial\":1,\"TipoIntegracao\":1}");
            Login.get.Filial = null;
            Login.get.Bridge = null;
            try
            {
                Assert.True((bool)typeof(App).GetMethod("handleArguments", BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { new[] { "webprinterapp://?codigo_pedido=4521&valor=1250&forma_pagamento=CRT&parcela=1" } }));
                Assert.Equal(1, Login.get.Filial.Codigo);
                Assert.NotNull(Login.get.Bridge);
            }
            finally { File.Delete(arquivo); }
        }

        [Fact]
        public void a_value_holding_an_equals_sign_is_kept_whole()
            => Assert.Equal("YWJjZA==", App.ParseQueryString("webprinterapp://?codigo_pedido=4521&dados=YWJjZA==")["dados"]);

        [Fact]
        public void the_order_value_in_cents_payment_form_and_instalments_are_read_from_the_url()
        {
            Dictionary<string, string> args = App.ParseQueryString("webprinterapp://pagamento/?codigo_pedido=4521&VALOR=1250&forma_pagamento=CRT&parcela=3&sobra");

            Assert.Equal(new[] { "codigo_pedido", "VALOR", "forma_pagamento", "parcela" }, args.Keys.ToArray());
            Assert.Equal("1250", args["valor"]);

            // The flow stops at the TelriBex settings (none here), after the arguments are read.
            Login.get.Filial = new Filial { Codigo = 1, Ativar_TEF = false };
            Login.get.Bridge = null;
            Login.get.DebugMode = false;
            string id = Guid.NewGuid().ToString("N");
            var janela = (TefUI)FormatterServices.GetUninitializedObject(typeof(TefUI));
            typeof(TefUI).GetField("config", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(janela, new global::Entity.Configs.WebPrinterConfig { Filial = 1 });
            typeof(TefUI).GetField("logCorrelationId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(janela, id);
            try { typeof(TefUI).GetMethod("handleArgs", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, new object[] { args }); }
            catch (TargetInvocationException) { }

            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "WebPrinter", DateTime.Now.ToString("yyyyMMdd") + ".txt");
            string linha = File.ReadAllLines(log).Single(i => i.Contains("[" + id + "]") && i.Contains("Argumentos processados"));
            var campos = linha.Substring(linha.IndexOf(" - ") + 3).Split(new[] { "; " }, StringSplitOptions.None).Select(i => i.Split('=')).ToDictionary(i => i[0], i => i[1]);
            Assert.Equal("4521", campos["Pedido"]);
            Assert.Equal(12.50m, decimal.Parse(campos["Valor"]));
            Assert.Equal("CRT", campos["FormaPagamento"]);
            Assert.Equal("3", campos["Parcela"]);
        }
    }
}
