/*
 * Builds the request text for cancelling a card-terminal (TEF) sale. The TEF model configured on
 * the logged-in branch selects which provider-specific generator to use, and that generator's
 * string is returned.
 */
using Entity;
using Util;
using Util.Extensions;
using System;
using BLL.Tef.Cappta;
using Enumerators = Entity.Enumerators;

namespace BLL.Tef
{
    public class ArquivoCancelamentoVendaTefBLL
    {
        /// <summary>
        /// Compares the branch's ModeloTEF with each supported model in turn. One model's generator
        /// takes only the identification number, while the others also receive the financial
        /// movement.
        /// </summary>
        public static string gerar(string numIdentificacao, Movimento_Financeiro financeiro)
        {
            if (Login.get.Filial.ModeloTEF.Equals(Enumerators.Tef.ModeloTef.GetCard.toInt()))
                return Tef.GetCard.CancelamentoVendaGetCardBLL.gerarSolicitacao(numIdentificacao, financeiro);
            else if (Login.get.Filial.ModeloTEF.Equals(Enumerators.Tef.ModeloTef.CAPPTA.toInt()))
                return Tef.Cappta.CancelamentoVendaCapptaBLL.gerarSolicitacao(numIdentificacao);
            else if (Login.get.Filial.ModeloTEF.Equals(Enumerators.Tef.ModeloTef.PAYGO.toInt()))
                return Tef.Paygo.CancelamentoVendaPaygoBLL.gerarSolicitacao(numIdentificacao, financeiro);
            else if (Login.get.Filial.ModeloTEF.Equals(Enumerators.Tef.ModeloTef.MULTIPLUS.toInt()))
                return Tef.Multiplus.CancelamentoVendaMultiplusBLL.gerarSolicitacao(numIdentificacao, financeiro);
            else if (Login.get.Filial.ModeloTEF.Equals(Enumerators.Tef.ModeloTef.DESTAXA.toInt()))
                return Tef.Destaxa.CancelamentoVendaDestaxaBLL.gerarSolicitacao(numIdentificacao, financeiro);
            // An unmatched model yields an empty string, so callers get no request text for it.
            return string.Empty;
        }
    }
}
