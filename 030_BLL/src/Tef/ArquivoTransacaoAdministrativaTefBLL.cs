/*
 * Returns the administrative-transaction request text built by the provider-specific builder that
 * matches the branch's configured TEF model, forwarding only the identification number. Models are
 * checked in the order GetCard, Cappta, Paygo, Multiplus, Destaxa, and the first match returns. A
 * model outside these five yields string.Empty, so an empty result means no listed model matched.
 */
using Entity;

using DALCore;

using System;


using Util.Exceptions;

using Util.Extensions;

using Entity.Enumerators.Tef;



namespace BLL.Tef

{
    public class ArquivoTransacaoAdministrativaTefBLL

    {


        /// <summary>
        /// The model is read from Login.get.Filial on every comparison, so the result depends on
        /// the current login's branch rather than on any argument.
        /// </summary>
        public static string gerar(string numIdentificacao)

        {

            // Verifica o modelo de TEF que está configurado na estação TEF

            if (Login.get.Filial.ModeloTEF.Equals(ModeloTef.GetCard.toInt()))

            {

                return GetCard.TransacaoAdministrativaGetCardBLL.gerarSolicitacao(numIdentificacao);

            }

            if (Login.get.Filial.ModeloTEF.Equals(ModeloTef.Cappta.toInt()))

            {

                return Cappta.TransacaoAdministrativaCapptaBLL.gerarSolicitacao(numIdentificacao);

            }

            if (Login.get.Filial.ModeloTEF.Equals(ModeloTef.Paygo.toInt()))

            {

                return Paygo.TransacaoAdministrativaPaygoBLL.gerarSolicitacao(numIdentificacao);

            }

            else if (Login.get.Filial.ModeloTEF.Equals(ModeloTef.Multiplus.toInt()))

            {

                return Multiplus.TransacaoAdministrativaMultiplusBLL.gerarSolicitacao(numIdentificacao);

            }
            else if (Login.get.Filial.ModeloTEF.Equals(ModeloTef.Destaxa.toInt()))
            {

                return Destaxa.TransacaoAdministrativaDestaxaBLL.gerarSolicitacao(numIdentificacao);

            }
            else

            {

                // Exibir quando não tiver nenhum modelo de TEF configurado na estação

                return string.Empty;

            }

        }

    }

}
