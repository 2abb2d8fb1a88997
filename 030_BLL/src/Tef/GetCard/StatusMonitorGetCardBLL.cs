/*
 * Builds a status check (ATV) request whose written text holds the command, the caller's
 * identification and the 999-999 terminator, one per line.
 */
using Entity;
using System;
using Util.Exceptions;

namespace BLL.Tef.GetCard
{
    public class StatusMonitorGetCardBLL
    {
        /// <summary>
        /// numIdentificacao is concatenated as given; a null value leaves nothing after "001-000 =
        /// ".
        /// </summary>
        public static string gerarSolicitacao(string numIdentificacao)
        {
            var solicitacao = new ArquivoTefSolicitacao()
            {
                Comando_000000 = "000-000 = ATV",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                VersaoInterface_733000 = "733-000 = 210",
                RegistroCertificacao_738000 = "738-000 = " + Login.get.Filial.Registro_Certificacao,
                RegistroFinalizador_999999 = "999-999 = 0"
            };


            var arquivo = solicitacao.Comando_000000 + Environment.NewLine;
            arquivo += solicitacao.Identificacao_001000 + Environment.NewLine;
            arquivo += solicitacao.RegistroFinalizador_999999 + Environment.NewLine;

            return arquivo;
        }
    }
}
