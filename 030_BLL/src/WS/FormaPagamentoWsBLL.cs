/*
 * Handles the app's payment steps for a sale movement: listing payment methods with values,
 * listing down-payment options, validating a chosen payment, and recording it. Each method
 * validates the device token first, and most of them load the movement and the payment method by
 * the ids in RecebimentoDroidInputModel. Only addFinanceiro also requires a logged-in user and
 * writes to Login.get before handing the payment to MovimentoBLL.
 */
using ApiWs;
using ApiWs.Responses;
using Entity;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.DroidViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;

namespace BLL.WS
{
    public class FormaPagamentoWsBLL
    {
        public static FormaPagamentoResponseWs addFinanceiro(ParameterWS paramWS, RecebimentoDroidInputModel parameter)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            BLL.Configs.Gourmet_ConfigBLL.validUserLogado();

            // Before the payment is recorded, the machine MAC in the shared login is refreshed
            // with this machine's address.
            Entity.Login.get.Machine_Mac = Util.Tool.getMACAdderess();

            Entity.Movimento movimento = MovimentoBLL.get(parameter.MovimentoIde);

            Entity.FormaPagamento formaPagamento = FormaPagamentoBLL.get(parameter.FormaPagamentoIde);

            Entity.FormaPagamento formaPagamentoEntrada = FormaPagamentoBLL.get(parameter.FormaPagamentoEntradaIde);

            // The chosen installment is resolved from the input, the movement, the payment method
            // and the down-payment method. It is then passed along with them to
            // efetuaPagamentoDroid.
            Entity.FormaPagamentoParcela parcela = MovimentoBLL.getParceladaSelecionada(parameter, movimento, formaPagamento, formaPagamentoEntrada, parameter.FormaPagamentoParcelaIde);

            MovimentoBLL.efetuaPagamentoDroid(parameter, movimento, formaPagamento, formaPagamentoEntrada, parcela);

            return new FormaPagamentoResponseWs(paramWS.Token);
        }

        public static FormaPagamentoResponseWs listFormaPagamentoWithValoresByRecebimento(ParameterWS paramWS, decimal valorRecebimento, int modeloDroid)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            FormaPagamentoResponseWs retorno = new FormaPagamentoResponseWs(paramWS.Token);

            // The flag is true for any modeloDroid other than the int value of ModeloTef.Cielo.
            // For example, sending the Cielo value gives false, and any other value gives true.
            List<Entity.FormaPagamento> pagamentosDaBase = FormaPagamentoBLL.fillValoresPorPagamentoByValorRecebimento(valorRecebimento, modeloDroid.isNotEquals((int)Entity.Enumerators.Tef.ModeloTef.Cielo));

            retorno.FormaPagamento = CommonWsBLL.useMapperForViewModel<FormaPagamentoDroidViewModel, Entity.FormaPagamento>(pagamentosDaBase);

            return retorno;
        }

        public static FormaPagamentoResponseWs listEntradasForRecebimento(ParameterWS paramWS, RecebimentoDroidInputModel parameter)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            FormaPagamentoResponseWs retorno = new FormaPagamentoResponseWs(paramWS.Token);

            Entity.Movimento movimento = MovimentoBLL.get(parameter.MovimentoIde);

            Entity.FormaPagamento formaPagamento = FormaPagamentoBLL.get(parameter.FormaPagamentoIde);

            FormaPagamentoBLL.fillValorCondicao(formaPagamento, parameter.ValorRecebimento);

            // When FormaPagamentoParcelaIde matches no active installment, the lookup falls back
            // to getFirstParcelaFillFieldsTile instead of leaving no installment chosen.
            Entity.FormaPagamentoParcela parcela = formaPagamento.ParcelaOnlyAtivo.FirstOrDefault((i) => i.Ide.Equals(parameter.FormaPagamentoParcelaIde)) ?? formaPagamento.getFirstParcelaFillFieldsTile();

            List<Entity.FormaPagamento> pagamentos = FormaPagamentoBLL.listOnlyAtivoAndUtilizarComoEntrada();

            // The down payment is computed from the installment count (getParcelaNotZero). It is
            // passed with the sale's remaining value to build the list from the active payment
            // methods that can be used as a down payment.
            List<Entity.FormaPagamento> pagamentosComEntradas = FormaPagamentoBLL.createListForDroid(pagamentos, formaPagamento.getEntrada(parcela.getParcelaNotZero), movimento.getValorRestanteVenda);

            retorno.FormaPagamento = CommonWsBLL.useMapperForViewModel<FormaPagamentoDroidViewModel, Entity.FormaPagamento>(pagamentosComEntradas);

            return retorno;
        }

        /// <summary>
        /// Faz a valições base de um recebimento, Recebimento
        /// </summary>
        public static FormaPagamentoResponseWs validPagamento(ParameterWS parameterWS, RecebimentoDroidInputModel parameter)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWS);

            Entity.Movimento movimento = MovimentoBLL.get(parameter.MovimentoIde);

            Entity.FormaPagamento model = FormaPagamentoBLL.get(parameter.FormaPagamentoIde);

            // This only validates: nothing is saved here, and a successful return carries just the
            // token.
            MovimentoBLL.validPagamentoDroid(parameter, movimento, model);

            return new FormaPagamentoResponseWs(parameterWS.Token);
        }
    }
}
