/*
 * Builds a four-line ATV request of command, identification, interface version 210 and the closing
 * 999-999 line, joined with insertNewLine.
 */
using Entity;
using Util.Extensions;

namespace BLL.Tef.Paygo
{
    public class StatusMonitorPaygoBLL
    {
        /// <summary>
        /// Only the identification varies between calls, and the other three lines are constant.
        /// </summary>
        public static string gerarSolicitacao(string numIdentificacao)
        {
            var solicitacao = new ArquivoTefSolicitacao
            {
                Comando_000000 = "000-000 = ATV",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                VersaoInterface_733000 = "733-000 = 210",
                RegistroFinalizador_999999 = "999-999 = 0"
            };

            var arquivo = solicitacao.Comando_000000;
            arquivo = arquivo.insertNewLine(solicitacao.Identificacao_001000);
            arquivo = arquivo.insertNewLine(solicitacao.VersaoInterface_733000);
            arquivo = arquivo.insertNewLine(solicitacao.RegistroFinalizador_999999);

            return arquivo;
        }
    }
}
