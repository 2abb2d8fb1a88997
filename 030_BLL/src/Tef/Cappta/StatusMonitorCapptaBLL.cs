/*
 * Builds a status check (ATV) request whose text holds the command, the caller's identification
 * and the 999-999 terminator, one per line. It reads no session state.
 */
using Entity;
using System;
using Util.Exceptions;

namespace BLL.Tef.Cappta
{
    public class StatusMonitorCapptaBLL
    {
        public static string gerarSolicitacao(string numIdentificacao)
        {
            var solicitacao = new ArquivoTefSolicitacao()
            {
                Comando_000000 = "000-000 = ATV",
                Identificacao_001000 = "001-000 = " + numIdentificacao,

                RegistroFinalizador_999999 = "999-999 = 0"
            };


            var arquivo = solicitacao.Comando_000000 + Environment.NewLine;
            arquivo += solicitacao.Identificacao_001000 + Environment.NewLine;
            arquivo += solicitacao.RegistroFinalizador_999999 + Environment.NewLine;

            return arquivo;
        }
    }
}
