/*
 * Builds a confirmation (CNF) request that acknowledges a transaction by echoing its
 * identification, acquirer network and control code. It adds the fixed interface version and the
 * branch certification registry from Login.get. Unlike the sale confirmation of the other
 * integration, no amount or automation name is part of this request.
 */
using Entity;
using System;
using Util.Exceptions;

namespace BLL.Tef.GetCard
{
    public class ConfirmacaoTransacaoGetCardBLL
    {
        /// <summary>
        /// redeAdquirente and codControle are concatenated verbatim after their field codes, with
        /// no trimming or length limit. Login.get.Filial must be set, because the initializer reads
        /// its Registro_Certificacao.
        /// </summary>
        public static string gerarSolicitacao(string numIdentificacao, string redeAdquirente, string codControle)
        {
            var solicitacao = new ArquivoTefSolicitacao()
            {
                Comando_000000 = "000-000 = CNF",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                RedeAdquirente_010000 = "010-000 = " + redeAdquirente,
                CodControle_027000 = "027-000 = " + codControle,
                VersaoInterface_733000 = "733-000 = 210",
                RegistroCertificacao_738000 = "738-000 = " + Login.get.Filial.Registro_Certificacao,
                RegistroFinalizador_999999 = "999-999 = 0"
            };

            var arquivo = solicitacao.Comando_000000 + Environment.NewLine;
            arquivo += solicitacao.Identificacao_001000 + Environment.NewLine;
            arquivo += solicitacao.DocumentoFiscal_002000 + Environment.NewLine;
            arquivo += solicitacao.RedeAdquirente_010000 + Environment.NewLine;
            arquivo += solicitacao.CodControle_027000 + Environment.NewLine;
            arquivo += solicitacao.IndiceEstabelecimento_702000 + Environment.NewLine;
            arquivo += solicitacao.DataHoraFiscal_717000 + Environment.NewLine;
            arquivo += solicitacao.VersaoInterface_733000 + Environment.NewLine;
            arquivo += solicitacao.RegistroCertificacao_738000 + Environment.NewLine;
            arquivo += solicitacao.RegistroFinalizador_999999 + Environment.NewLine;

            return arquivo;
        }
    }
}
