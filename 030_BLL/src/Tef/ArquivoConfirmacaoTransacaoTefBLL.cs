/*
 * Picks, from the TEF model configured for the logged-in branch, the provider-specific builder
 * that produces the confirmation request text for a finished transaction, and returns that text
 * unchanged. The models are tried in the order GetCard, Cappta, Paygo, Multiplus, Destaxa, and the
 * first match returns. The cancellation flow in this document calls it to build the CNF request it
 * writes to the manager's exchange folder.
 */
using Entity;
using DALCore;
using System;
using Util.Exceptions;
using Util.Extensions;
using Entity.Enumerators.Tef;

namespace BLL.Tef

{
    public class ArquivoConfirmacaoTransacaoTefBLL

    {

        /// <summary>
        /// Returns string.Empty when ModeloTEF matches none of the five models.
        /// </summary>
        public static string gerar(string numIdentificacao, string redeAdquirente, string nsu, string codControle, decimal valorTotal)

        {

            // Verifica o modelo de TEF que está configurado na estação TEF

            if (Login.get.Filial.ModeloTEF.Equals(ModeloTef.GetCard.toInt()))

            {

                return GetCard.ConfirmacaoTransacaoGetCardBLL.gerarSolicitacao(numIdentificacao, redeAdquirente, codControle);

            }

            if (Login.get.Filial.ModeloTEF.Equals(ModeloTef.Cappta.toInt()))

            {

                // Cappta is the only builder that receives valorTotal.
                return Cappta.ConfirmacaoTransacaoCapptaBLL.gerarSolicitacao(numIdentificacao, redeAdquirente, codControle, valorTotal);

            }

            if (Login.get.Filial.ModeloTEF.Equals(ModeloTef.Paygo.toInt()))

            {

                return Paygo.ConfirmacaoTransacaoPaygoBLL.gerarSolicitacao(numIdentificacao, redeAdquirente, codControle);

            }

            else if (Login.get.Filial.ModeloTEF.Equals(ModeloTef.Multiplus.toInt()))

            {

                // Multiplus is the only builder that receives the nsu; the other branches ignore
                // it.
                return Multiplus.ConfirmacaoTransacaoMultiplusBLL.gerarSolicitacao(numIdentificacao, redeAdquirente, nsu, codControle);

            }
            else if (Login.get.Filial.ModeloTEF.Equals(ModeloTef.Destaxa.toInt()))
            {

                return Destaxa.ConfirmacaoTransacaoDestaxaBLL.gerarSolicitacao(numIdentificacao, redeAdquirente, codControle);

            }
            else

            {

                // Exibir quando não tiver nenhum modelo de TEF configurado na estação

                return string.Empty;

            }
        }
    }
}
