/*
 * Serves the app's till (caixa) screens: opening and closing a till, and the data those screens
 * load first. Each entry point validates the device token first, and the open and close actions
 * also call Gourmet_ConfigBLL.validUserLogado. Opening builds a new Financeiro_Caixa_Mov from
 * Login.get values and hands it to a transaction that may zero the till before opening it. Closing
 * finds the current user's open movement, records the counted amounts, optionally prints and
 * emails, and then replaces Login.get.CaixaMov with an empty movement. The two fecharCaixa
 * overloads keep token validation apart from the closing itself.
 */
using Util.Extensions;
using System;
using ApiWs;
using ApiWs.Responses;
using Entity;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.DroidViewModels;
using Entity.Enumerators;
using Util;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Util.Exceptions;
using BLL.Configs;
using Entity.Models.View.FinanceiroCaixaMovViewModels;

namespace BLL.WS
{
    public class FinanceiroCaixaWsBLL
    {
        /// <summary>
        ///     Tela de novo caixa 
        /// </summary>
        public static AbrirCaixaInitializeTelaResponseWs initializeTelaAberturaCaixa(ParameterWS parameterWs)
        {
            /* Valida usuario */
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWs);

            AbrirCaixaInitializeTelaResponseWs retorno = new AbrirCaixaInitializeTelaResponseWs();

            // Every till is listed, with empty text filters and zero paging values. The screen
            // gets this list together with the default till of the logged-in user.
            retorno.Caixas = CaixaBLL.list(string.Empty, string.Empty, 0, 0, true);
            retorno.Token  = parameterWs.Token;

            // The default till is read from Login.get.User, not from the User__Ide in the token.
            retorno.CaixaPadrao__Ide = Login.get.User.CaixaPadrao.Ide;

            /* Valida se o configurador de permitir desmarcar não imprimir é validado ou não */
            retorno.PermitirDesmarcarImprimir = PermissionValidatorBLL.valPermissaoBool(Entity.Tela.DesmarcarOpçãoImprimirPDV);

            return retorno;
        }

        /// <summary>
        ///     Tela de fechamento de caixa 
        /// </summary>
        public static FecharCaixaInitializeTelaResponseWs initializeTelaFechamentoCaixa(ParameterWS parameterWs)
        {
            /* Valida usuario */
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWs);

            Gourmet_ConfigBLL.validUserLogado();

            /* Vai para resposta */
            FecharCaixaInitializeTelaResponseWs retorno = new FecharCaixaInitializeTelaResponseWs();

            // The open movement is looked up for the employee named by the token's User__Ide. The
            // closing itself (fecharCaixa) looks up by Login.get.User instead.
            Entity.Financeiro_Caixa_Mov caixaMov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(FuncionarioBLL.getAndValidFuncionario(parameterWs.User__Ide), Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.ListSozinho);
            // The employee id sent back is the movement's opener, not the requester taken from the
            // token.
            Guid idFuncionario = caixaMov.Abertura_Usuario__Ide;
            Entity.Caixa caixa = CaixaBLL.get(caixaMov.Caixa__Ide);
            // The last balances for this movement, split by payment type, fill the *SaldoFinal
            // fields below.
            SaldoFinalCaixaMovViewModel saldoFinalCaixaMov = Financeiro_CaixaBLL.getUltimoSaldoByCaixaMov(caixaMov.Ide);

            retorno.Token = parameterWs.Token;

            // Each Bloquear flag is true only when the till setting is on and the matching MesaBLL
            // check also reports something open. When the setting is off, && skips that check
            // entirely.
            retorno.CaixaUsuarioLogadoFecharCaixa = new CaixaUsuarioLogadoFecharCaixaDroidViewModel
            {
                Ide = caixa.Ide,
                Codigo = caixa.Codigo,
                Nome = caixa.Nome,
                ConfereDinheiro = caixa.Confere_Dinheiro,
                ConfereCheque = caixa.Confere_Cheque,
                ConfereCartao = caixa.Confere_Cartao,
                ConfereBoleto = caixa.Confere_Parcelamento_Boleto,
                ConfereCarne = caixa.Confere_Parcelamento_Carne,
                ConfereCarteira = caixa.Confere_Parcelamento_Carteira,
                ConferePix = caixa.ConferePix,
                ConfereContaBancaria = caixa.ConfereContaBancaria,
                ConfereOutros = caixa.Confere_Outros,
                BloquearFechamentoMesaAberto = caixa.BloquearFechamentoMesaAberto && MesaBLL.verifyMesaAberta(),
                BloquearFechamentoPedidoAberto = caixa.BloquearFechamentoPedidoAberto && MesaBLL.verifyPedidoAberto(),
                BloquearFechamentoDeliveryAberto = caixa.BloquearFechamentoDeliveryAberto && MesaBLL.verifyDeliveryAberto()
            };
            retorno.Funcionario__Ide = idFuncionario;
            retorno.DinheiroSaldoFinal = saldoFinalCaixaMov.Dinheiro;
            retorno.ChequeSaldoFinal = saldoFinalCaixaMov.Cheque;
            retorno.CartaoDebitoSaldoFinal = saldoFinalCaixaMov.Cartao_Debito;
            retorno.CartaoCreditoSaldoFinal = saldoFinalCaixaMov.Cartao_Credito;
            retorno.CartaoVoucherSaldoFinal = saldoFinalCaixaMov.CartaoVoucher;
            retorno.CarteiraSaldoFinal = saldoFinalCaixaMov.Parcelamento_Carteira;
            retorno.CarneSaldoFinal = saldoFinalCaixaMov.Parcelamento_Carne;
            retorno.BoletoSaldoFinal = saldoFinalCaixaMov.Parcelamento_Boleto;
            retorno.PixSaldoFinal = saldoFinalCaixaMov.Pix;
            retorno.ContaBancariaSaldoFinal = saldoFinalCaixaMov.ContaBancaria;
            retorno.OutrosSaldoFinal = saldoFinalCaixaMov.Outros;
            // Balances are filled in either way. This flag only tells the app whether it may show
            // them.
            retorno.PermiteVerSaldo = PermissionValidatorBLL.valPermissaoBool(Entity.Tela.PodeVerSaldoNoFechamentoCaixa);

            /* Valida se o configurador de permitir desmarcar não imprimir é validado ou não */
            retorno.PermitirDesmarcarImprimir = PermissionValidatorBLL.valPermissaoBool(Entity.Tela.DesmarcarOpçãoImprimirPDV);

            return retorno;
        }

        public static BaseResponseWS abrirCaixa(ParameterWS parameterWs, AbrirCaixaDroidInputModel parameter)
        {
            /* Valida usuario */
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWs);

            Gourmet_ConfigBLL.validUserLogado();

            // The permission check runs before any till data is built or any password is compared.
            PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.NaoPodeAbrirCaixaPdv);

            Entity.Financeiro_Caixa_Mov caixaMov = new Entity.Financeiro_Caixa_Mov();
            caixaMov.Abertura_UsuarioObj = Login.get.User;

            // The supplied password is compared with the stored CryptoSenha, ignoring case. A
            // mismatch throws before anything is saved.
            if (!caixaMov.Abertura_UsuarioObj.CryptoSenha.ToUpper().Equals(parameter.Senha.ToUpper()))
                throw new Exception("Senha incorreta.");

            caixaMov.CaixaObj = CaixaBLL.get(parameter.Caixa__Ide);

            // A till whose Codigo is zero is treated as no till having been chosen.
            if (caixaMov.CaixaObj.Codigo.isZero())
                throw new ExceptionFP("O caixa é obrigatório.");

            caixaMov.FundoAberturaAtual = parameter.SaldoInicial;
            caixaMov.Mov_Caixa = Financeiro_Caixa_MovBLL.nextMov_Caixa(false);
            caixaMov.FilialObj = Login.get.Filial;
            caixaMov.Abertura = DateTime.Now;
            caixaMov.MachineName = Login.get.Machine_Name;
            caixaMov.SaveMachineMac = Login.get.Machine_Mac;

            // This is decided only after every field above is set. The result tells the
            // transaction whether to zero the till before opening it, all in one call.
            bool needsZerarCaixa = Financeiro_Caixa_MovBLL.needsZerarCaixa(caixaMov);

            Financeiro_Caixa_MovBLL.zerarCaixaEAbrirTransaction(needsZerarCaixa, caixaMov, parameter.SaldoInicial, string.Empty);

            // The receipt is printed only after the transaction has returned, so an opening that
            // throws prints nothing.
            if (parameter.Impressao)
                TicketBLL.printTermica_ComprovanteFundoTroco(caixaMov, caixaMov.Abertura_UsuarioObj, parameter.SaldoInicial);

            return new BaseResponseWS(parameter.Token);
        }

        public static BaseResponseWS fecharCaixa(ParameterWS parameterWs, FecharCaixaDroidInputModel parameter)
        {
            /* Valida usuario */
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWs);

            // The closing runs only after token validation. The overload below leaves out that
            // check and can be called on its own.
            return fecharCaixa(parameter);
        }

        /// <summary>The app's till closing behind the device check: the user's password, as typed, and his open till closed.</summary>
        public static BaseResponseWS fecharCaixa(FecharCaixaDroidInputModel parameter)
        {
            Gourmet_ConfigBLL.validUserLogado();

            // The stored CryptoSenha is compared with the supplied password, ignoring case. The ?.
            // keeps a null Senha from throwing at ToUpper here.
            if (Login.get.User.CryptoSenha.ToUpper().isNotEquals(parameter.Senha?.ToUpper()))
                throw new Exception("Senha incorreta.");

            // The movement to close belongs to Login.get.User, the same user whose password was
            // just checked.
            Entity.Financeiro_Caixa_Mov caixaMov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.ListSozinho);

            Financeiro_Caixa_MovBLL.fechamentoCaixaTransaction(
                caixaMov,
                parameter.Dinheiro,
                parameter.Cheque,
                parameter.CartaoCredito,
                parameter.CartaoDebito,
                parameter.Boleto,
                parameter.Carteira,
                parameter.Carne,
                parameter.Outros,
                parameter.Pix,
                parameter.CartaoVoucher,
                parameter.ContaBancaria
                );

            if (parameter.Impressao)
            {
                // The report permission is checked only when printing was asked for, and only
                // after fechamentoCaixaTransaction has already run.
                PermissionValidatorBLL.valPermissao(Entity.Tela.RelatorioResumoCaixaPdvGourmetNoFechamento);

                TicketBLL.printTermica_FechamentoCaixa(caixaMov.Ide);
            }

            // The email is sent only when the till's EnviarEmailFechamento flag is set.
            if (caixaMov.CaixaObj.EnviarEmailFechamento == true)
            {
                Financeiro_Caixa_MovBLL.enviaEmailFechamento(caixaMov);
            }

            /* Insere zerado para nao ficar criando caixa atoa */
            Login.get.CaixaMov = new Entity.Financeiro_Caixa_Mov();

            return new BaseResponseWS(parameter.Token);
        }
    }
}
