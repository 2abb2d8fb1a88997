/*
 * Lists the installment options of one payment method for a receipt. After token validation it
 * loads the sale movement and the payment method, fills the method's condition values from the
 * amount received, and runs two validations. It then maps the installment entities it builds into
 * view models for the app.
 */
using ApiWs.Responses;
using Entity;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.DroidViewModels;
using System.Collections.Generic;
using Util.Extensions;

namespace BLL.WS
{
    public class FormaPagamentoParcelaWsBLL
    {
        public static FormaPagamentoParcelaResponseWs listParcelas(ParameterWS paramWS, RecebimentoDroidInputModel parameter)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            FormaPagamentoParcelaResponseWs retorno = new FormaPagamentoParcelaResponseWs { Token = paramWS.Token };

            Entity.Movimento movimento = MovimentoBLL.get(parameter.MovimentoIde);
            Entity.FormaPagamento formaPagamento = FormaPagamentoBLL.get(parameter.FormaPagamentoIde);

            // The values are filled first so that the validations and fillOpcoesParcelaForDroid
            // below work on amounts derived from ValorRecebimento. All of them use this same
            // formaPagamento instance.
            FormaPagamentoBLL.fillValorCondicao(formaPagamento, parameter.ValorRecebimento);

            FormaPagamentoBLL.isValidForUse(formaPagamento);

            FormaPagamentoBLL.isValidRecebimento(formaPagamento, movimento, parameter.ValorRecebimento);

            List<Entity.FormaPagamentoParcela> parcelas = FormaPagamentoBLL.fillOpcoesParcelaForDroid(formaPagamento);

            // A list is mapped here, where other endpoints map a single entity.
            retorno.FormaPagamentoParcela = CommonWsBLL.useMapperForViewModel<FormaPagamentoParcelaDroidViewModel, Entity.FormaPagamentoParcela>(parcelas);

            return retorno;
        }
    }
}
