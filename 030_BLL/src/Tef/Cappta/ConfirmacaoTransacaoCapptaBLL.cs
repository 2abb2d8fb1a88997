/*
 * Builds a confirmation (CNF) request that echoes the identification, amount, acquirer network and
 * control code of a finished transaction, so the caller passes values belonging to that one
 * transaction. Fixed automation name, company and version lines follow. Lines are written in
 * ascending field-code order and end with the 999-999 terminator.
 */
using Entity;
using System;
using Util.Exceptions;

namespace BLL.Tef.Cappta
{
    public class ConfirmacaoTransacaoCapptaBLL
    {
        /// <summary>
        /// valorTotal is sent in cents, truncated toward zero: 12.34 becomes 1234 and 12.345 also
        /// becomes 1234. An amount above int.MaxValue cents makes the cast throw OverflowException.
        /// redeAdquirente and codControle are inserted verbatim, with no trimming or formatting.
        /// </summary>
        public static string gerarSolicitacao(string numIdentificacao, string redeAdquirente, string codControle, decimal valorTotal)
        {
            var solicitacao = new ArquivoTefSolicitacao()
            {
                Comando_000000 = "000-000 = CNF",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                ValorTotal_003000 = "003-000 = " + ((int)(valorTotal * 100)).ToString(),
                RedeAdquirente_010000 = "010-000 = " + redeAdquirente,
                CodControle_027000 = "027-000 = " + codControle,

                NomeSoftware_701000 = "701-000 = MibeVio",
                EmpresaAutomacao_716000 = "716-000 = SELVEDOR LTDA",
                VersaoAutomacao_736000 = "736-000 = v" + Login.get.AppVersion,

                RegistroFinalizador_999999 = "999-999 = 0"
            };

            var arquivo = solicitacao.Comando_000000 + Environment.NewLine;

            arquivo += solicitacao.Identificacao_001000 + Environment.NewLine;
            arquivo += solicitacao.ValorTotal_003000 + Environment.NewLine;
            arquivo += solicitacao.RedeAdquirente_010000 + Environment.NewLine;
            arquivo += solicitacao.CodControle_027000 + Environment.NewLine;
            arquivo += solicitacao.NomeSoftware_701000 + Environment.NewLine;
            arquivo += solicitacao.EmpresaAutomacao_716000 + Environment.NewLine;
            arquivo += solicitacao.VersaoAutomacao_736000 + Environment.NewLine;
            arquivo += solicitacao.RegistroFinalizador_999999 + Environment.NewLine;

            return arquivo;
        }
    }
}
