/*
 * Builds the sale request text for a TEF payment by handing the identification number and the
 * financial entry to the builder of the branch's configured TEF model, and returns what that
 * builder produces. The models are checked in the order GetCard, Cappta, Paygo, Multiplus,
 * Destaxa, and an unmatched model returns string.Empty. The EnumExtension.toInt calls are written
 * in static form but do the same enum-to-int conversion the sibling classes call as an extension.
 */
using Entity;

using DALCore;

using System;




namespace BLL.Tef

{
    public class ArquivoTransacaoVendaTefBLL

    {

        /// <summary>
        /// Unlike the confirmation and administrative dispatchers, this one passes the whole
        /// Movimento_Financeiro instead of individual fields.
        /// </summary>
        public static string gerar(string numIdentificacao, Movimento_Financeiro financeiro)

        {

            // Verifica o modelo de TEF que está configurado na estação TEF

            if (Login.get.Filial.ModeloTEF.Equals(Util.Extensions.EnumExtension.toInt(Entity.Enumerators.Tef.ModeloTef.GetCard)))

            {

                return GetCard.TransacaoVendaGetCardBLL.gerarSolicitacao(numIdentificacao, financeiro);

            }

            if (Login.get.Filial.ModeloTEF.Equals(Util.Extensions.EnumExtension.toInt(Entity.Enumerators.Tef.ModeloTef.Cappta)))

            {

                return Cappta.TransacaoVendaCapptaBLL.gerarSolicitacao(numIdentificacao, financeiro);

            }

            if (Login.get.Filial.ModeloTEF.Equals(Util.Extensions.EnumExtension.toInt(Entity.Enumerators.Tef.ModeloTef.Paygo)))

            {

                return Paygo.TransacaoVendaPaygoBLL.gerarSolicitacao(numIdentificacao, financeiro);

            }

            else if (Login.get.Filial.ModeloTEF.Equals(Util.Extensions.EnumExtension.toInt(Entity.Enumerators.Tef.ModeloTef.Multiplus)))

            {

                return Multiplus.TransacaoVendaMultiplusBLL.gerarSolicitacao(numIdentificacao, financeiro);

            }
            else if (Login.get.Filial.ModeloTEF.Equals(Util.Extensions.EnumExtension.toInt(Entity.Enumerators.Tef.ModeloTef.Destaxa)))
            {

                return Destaxa.TransacaoVendaDestaxaBLL.gerarSolicitacao(numIdentificacao, financeiro);

            }
            else

            {

                // Exibir quando não tiver nenhum modelo de TEF configurado na estação

                return string.Empty;

            }

        }

    }

}
