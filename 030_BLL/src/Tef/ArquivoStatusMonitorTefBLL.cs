/*
 * Builds the request text that checks the status of the TEF monitor. The TEF model of the
 * logged-in branch picks the provider-specific generator, whose string is returned.
 */
using Entity;
using Util;
using Util.Extensions;
using System;
using BLL.Tef.Cappta;
using Enumerators = Entity.Enumerators;

namespace BLL.Tef
{
    public class ArquivoStatusMonitorTefBLL
    {
        /// <summary>
        /// Compares the branch's ModeloTEF with each supported model in order. The first match
        /// builds the request from the identification number alone.
        /// </summary>
        public static string gerar(string numIdentificacao)
        {
            if (Login.get.Filial.ModeloTEF.Equals(Enumerators.Tef.ModeloTef.GetCard.toInt()))
                return Tef.GetCard.StatusMonitorGetCardBLL.gerarSolicitacao(numIdentificacao);
            else if (Login.get.Filial.ModeloTEF.Equals(Enumerators.Tef.ModeloTef.CAPPTA.toInt()))
                return Tef.Cappta.StatusMonitorCapptaBLL.gerarSolicitacao(numIdentificacao);
            else if (Login.get.Filial.ModeloTEF.Equals(Enumerators.Tef.ModeloTef.PAYGO.toInt()))
                return Tef.Paygo.StatusMonitorPaygoBLL.gerarSolicitacao(numIdentificacao);
            else if (Login.get.Filial.ModeloTEF.Equals(Enumerators.Tef.ModeloTef.MULTIPLUS.toInt()))
                return Tef.Multiplus.StatusMonitorMultiplusBLL.gerarSolicitacao(numIdentificacao);
            else if (Login.get.Filial.ModeloTEF.Equals(Enumerators.Tef.ModeloTef.DESTAXA.toInt()))
                return Tef.Destaxa.StatusMonitorDestaxaBLL.gerarSolicitacao(numIdentificacao);
            // An unmatched model yields an empty string.
            return string.Empty;
        }
    }
}
