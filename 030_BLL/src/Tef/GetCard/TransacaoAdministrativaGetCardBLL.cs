/*
 * Builds an administrative (ADM) request with no amount or card data. It holds the command,
 * identification, fixed automation capability, company, interface version and name lines, the app
 * version from Login.get and the branch certification registry. Each field is written on its own
 * line in ascending field-code order, ending with the 999-999 terminator.
 */
using Entity;
using System;
using Util.Exceptions;

namespace BLL.Tef.GetCard
{
    public class TransacaoAdministrativaGetCardBLL
    {
        /// <summary>
        /// Login.get.Filial must be set, since 738-000 reads its Registro_Certificacao while the
        /// initializer runs, before any text is built.
        /// </summary>
        public static string gerarSolicitacao(string numIdentificacao)
        {
            var solicitacao = new ArquivoTefSolicitacao()
            {
                Comando_000000 = "000-000 = ADM",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                CapacidadeAutomacao_706000 = "706-000 = 31",
                EmpresaAutomacao_716000 = "716-000 = SELVEDOR LTDA",
                VersaoInterface_733000 = "733-000 = 210",
                NomeAutomacao_735000 = "735-000 = MibeVio",
                VersaoAutomacao_736000 = "736-000 = v" + Login.get.AppVersion,
                RegistroCertificacao_738000 = "738-000 = " + Login.get.Filial.Registro_Certificacao,
                RegistroFinalizador_999999 = "999-999 = 0"
            };


            var arquivo = solicitacao.Comando_000000 + Environment.NewLine;
            arquivo += solicitacao.Identificacao_001000 + Environment.NewLine;
            arquivo += solicitacao.CapacidadeAutomacao_706000 + Environment.NewLine;
            arquivo += solicitacao.EmpresaAutomacao_716000 + Environment.NewLine;
            arquivo += solicitacao.VersaoInterface_733000 + Environment.NewLine;
            arquivo += solicitacao.NomeAutomacao_735000 + Environment.NewLine;
            arquivo += solicitacao.VersaoAutomacao_736000 + Environment.NewLine;
            arquivo += solicitacao.RegistroCertificacao_738000 + Environment.NewLine;
            arquivo += solicitacao.RegistroFinalizador_999999 + Environment.NewLine;

            return arquivo;
        }
    }
}
