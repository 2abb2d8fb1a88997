/*
 * Builds a cancellation (CNC) request for an already approved sale by replaying the stored
 * Movimento_TEF data: network, transaction type, NSU, authorization code, installments, receipt
 * timestamp and control code. Only the amount comes from financeiro.Valor instead of the stored
 * TEF record. Automation identity and interface version are fixed text, while the app version and
 * the branch certification registry come from Login.get. Lines are written in ascending field-code
 * order and end with the 999-999 terminator.
 */
using Entity;
using Util.Extensions;
using System;
using Util.Exceptions;

namespace BLL.Tef.GetCard
{
    public class CancelamentoVendaGetCardBLL
    {
        /// <summary>
        /// Nearly every field is read through financeiro.Movimento_TEF, so the stored TEF record of
        /// the sale being cancelled must be loaded before calling. The whole request is assembled
        /// in the initializer before any text is produced.
        /// </summary>
        public static string gerarSolicitacao(string numIdentificacao, Movimento_Financeiro financeiro)
        {
            // Valor is converted to cents with truncation, e.g. 99.90 becomes 9990. A value above
            // int.MaxValue cents throws OverflowException.
            var solicitacao = new ArquivoTefSolicitacao()
            {
                Comando_000000 = "000-000 = CNC",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                ValorTotal_003000 = "003-000 = " + ((int)(financeiro.Valor * 100)).ToString(),
                Moeda_004000 = string.Format("004-000 = {0}", (int)ArquivoTefSolicitacao.TIPO_MOEDA.REAL),
                RedeAdquirente_010000 = "010-000 = " + financeiro.Movimento_TEF.Rede_Adquirente,
                TipoTansacao_011000 = "011-000 = " + financeiro.Movimento_TEF.Tipo_Transacao.ToString(),
                NSU_012000 = "012-000 = " + financeiro.Movimento_TEF.NSU,
                CodAutorizacao_013000 = "013-000 = " + financeiro.Movimento_TEF.Codigo_Autorizacao,
                QtdeParcelas_018000 = "018-000 = " + financeiro.Movimento_TEF.Qtd_Parcelas.ToString(),
                DataComprovante_022000 = "022-000 = " + financeiro.Movimento_TEF.Data_Comprovante.ToString("ddMMyyyy"),
                HoraComprovante_023000 = "023-000 = " + financeiro.Movimento_TEF.Data_Comprovante.ToString("HHmmss"),
                CodControle_027000 = "027-000 = " + financeiro.Movimento_TEF.Codigo_Controle.right(11),
                CapacidadeAutomacao_706000 = "706-000 = 31",
                EmpresaAutomacao_716000 = "716-000 = SELVEDOR LTDA",
                VersaoInterface_733000 = "733-000 = 210",
                NomeAutomacao_735000 = "735-000 = MibeVio",
                VersaoAutomacao_736000 = "736-000 = v" + Login.get.AppVersion,
                RegistroCertificacao_738000 = "738-000 = " + Login.get.Filial.Registro_Certificacao,
                RegistroFinalizador_999999 = "999-999 = 0"
            };


            // Field 013-000 carries the authorization code from the approved sale.
            // The receipt date and time come from one value, split into ddMMyyyy and HHmmss.
            var arquivo = solicitacao.Comando_000000 + Environment.NewLine;
            arquivo += solicitacao.Identificacao_001000 + Environment.NewLine;
            arquivo += solicitacao.ValorTotal_003000 + Environment.NewLine;
            arquivo += solicitacao.Moeda_004000 + Environment.NewLine;
            arquivo += solicitacao.RedeAdquirente_010000 + Environment.NewLine;
            arquivo += solicitacao.TipoTansacao_011000 + Environment.NewLine;
            arquivo += solicitacao.NSU_012000 + Environment.NewLine;
            arquivo += solicitacao.CodAutorizacao_013000 + Environment.NewLine;
            arquivo += solicitacao.QtdeParcelas_018000 + Environment.NewLine;
            arquivo += solicitacao.DataComprovante_022000 + Environment.NewLine;
            arquivo += solicitacao.HoraComprovante_023000 + Environment.NewLine;
            // The control code goes through the right(11) extension instead of being sent whole,
            // unlike the confirmation builders, which insert codControle as given.
            arquivo += solicitacao.CodControle_027000 + Environment.NewLine;
            // 706-000 and 733-000 are fixed literals, the same values used by this integration's
            // administrative and sale requests.
            arquivo += solicitacao.CapacidadeAutomacao_706000 + Environment.NewLine;
            arquivo += solicitacao.EmpresaAutomacao_716000 + Environment.NewLine;
            arquivo += solicitacao.VersaoInterface_733000 + Environment.NewLine;
            arquivo += solicitacao.NomeAutomacao_735000 + Environment.NewLine;
            arquivo += solicitacao.VersaoAutomacao_736000 + Environment.NewLine;
            // 738-000 takes Registro_Certificacao from the branch in the current Login.get
            // session, not from any data stored with the sale.
            arquivo += solicitacao.RegistroCertificacao_738000 + Environment.NewLine;
            arquivo += solicitacao.RegistroFinalizador_999999 + Environment.NewLine;

            return arquivo;
        }
    }
}
