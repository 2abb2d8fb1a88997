using System;
using System.Linq;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Com
{
    /// <summary>
    /// The Destaxa request (ArquivoTransacaoVendaTefBLL.gerar) of a credit card sale of
    /// 300.00 in 3 instalments, its payment built as MovimentoBLL.pgtoCartao builds it: field
    /// 732-000 is 2 (',') with the form's "Financia Adm." on and 3 ('/') with it off.
    /// </summary>
    [Collection("ArqID.txt")]
    public class TefDestaxaSolicitacaoTests
    {
        [Fact]
        public void an_instalment_sale_asks_destaxa_for_the_financing_of_financia_adm()
        {
            Tests.BLL.Core.CoreLogin.entrar(false);
            Login.get.Filial.ModeloTEF = global::Entity.Enumerators.Tef.ModeloTef.Destaxa.toInt();
            string campo732(bool financiaAdm)
            {
                var forma = new FormaPagamento { Ide = Guid.NewGuid(), Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO.toInt(), DividirEm = 3, FinanciadoAdministradora = financiaAdm,
                    AdministradoraCartao = new AdministradoraCartao { Ide = Guid.NewGuid(), Nome = "ADM CREDITO", Tipo = "C" } };
                var cartao = new Movimento_Financeiro { Ide = Guid.NewGuid(), Tipo = Financeiro_Conta.TIPO.CARTAO.toStringDescription(), AdministradoraCartao = forma.AdministradoraCartao,
                    Cartao_Qtde = forma.DividirEm, Valor = 300.00m, Forma_Pagamento = forma };
                return global::BLL.Tef.ArquivoTransacaoVendaTefBLL.gerar("1", cartao).Split(new[] { Environment.NewLine }, StringSplitOptions.None).Single(i => i.StartsWith("732-000"));
            }

            Assert.Equal(("732-000 = 2", "732-000 = 3"), (campo732(true), campo732(false)));
        }
    }
}
