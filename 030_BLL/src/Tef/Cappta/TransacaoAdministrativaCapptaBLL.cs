/*
 * Builds an administrative (ADM) request that carries no amount or card data. The command and
 * identification are followed by the automation name, company and version lines and the 999-999
 * terminator. The version comes from Login.get.AppVersion with a "v" prefix, so the session must
 * be loaded first.
 */
using Entity;
using Util.Extensions;
using System;
using Util.Exceptions;

namespace BLL.Tef.Cappta
{
    public class TransacaoAdministrativaCapptaBLL
    {
        public static string gerarSolicitacao(string numIdentificacao)
        {
            var solicitacao = new ArquivoTefSolicitacao()
            {
                Comando_000000 = "000-000 = ADM",
                Identificacao_001000 = "001-000 = " + numIdentificacao,

                NomeSoftware_701000 = "701-000 = MibeVio",
                EmpresaAutomacao_716000 = "716-000 = SELVEDOR LTDA",
                VersaoAutomacao_736000 = "736-000 = v" + Login.get.AppVersion,
                RegistroFinalizador_999999 = "999-999 = 0"
            };


            // The order of these appends fixes the line order of the request; the order of the
            // object initializer has no effect on the output.
            var arquivo = solicitacao.Comando_000000 + Environment.NewLine;
            arquivo += solicitacao.Identificacao_001000 + Environment.NewLine;
            arquivo += solicitacao.NomeSoftware_701000 + Environment.NewLine;
            arquivo += solicitacao.EmpresaAutomacao_716000 + Environment.NewLine;
            arquivo += solicitacao.VersaoAutomacao_736000 + Environment.NewLine;
            arquivo += solicitacao.RegistroFinalizador_999999 + Environment.NewLine;

            return arquivo;
        }
    }
}
