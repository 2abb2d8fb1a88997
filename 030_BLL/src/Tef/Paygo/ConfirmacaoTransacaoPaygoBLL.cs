/*
 * Builds the CNF confirmation request text as seven "key = value" lines joined in order with
 * insertNewLine. They are the command, identification, acquirer network, control code, interface
 * version, the logged-in branch's certification registry and the closing 999-999 line.
 */
using Entity;
using Util.Extensions;

namespace BLL.Tef.Paygo
{
    public class ConfirmacaoTransacaoPaygoBLL
    {
        /// <summary>
        /// redeAdquirente and codControle are written verbatim after their keys. A null value
        /// leaves the key with an empty value, because string concatenation treats null as empty.
        /// </summary>
        public static string gerarSolicitacao(string numIdentificacao, string redeAdquirente, string codControle)
        {
            var solicitacao = new ArquivoTefSolicitacao
            {
                Comando_000000 = "000-000 = CNF",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                RedeAdquirente_010000 = "010-000 = " + redeAdquirente,
                CodControle_027000 = "027-000 = " + codControle,
                VersaoInterface_733000 = "733-000 = 210",
                RegistroCertificacao_738000 = "738-000 = " + Login.get.Filial.Registro_Certificacao,
                RegistroFinalizador_999999 = "999-999 = 0"
            };

            var arquivo = solicitacao.Comando_000000;
            arquivo = arquivo.insertNewLine(solicitacao.Identificacao_001000);
            arquivo = arquivo.insertNewLine(solicitacao.RedeAdquirente_010000);
            arquivo = arquivo.insertNewLine(solicitacao.CodControle_027000);
            arquivo = arquivo.insertNewLine(solicitacao.VersaoInterface_733000);
            arquivo = arquivo.insertNewLine(solicitacao.RegistroCertificacao_738000);
            arquivo = arquivo.insertNewLine(solicitacao.RegistroFinalizador_999999);

            return arquivo;
        }
    }
}
