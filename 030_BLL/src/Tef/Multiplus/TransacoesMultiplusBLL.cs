/*
 * Builds the text of the Multiplus manager's request files for its cancel, confirm, status and
 * administrative commands. Each method fills an ArquivoTefSolicitacao with ready "code = value"
 * strings, then joins the fields it needs with insertNewLine, starting with the 000-000 command
 * and ending with "999-999 = 0", and returns the text without writing it anywhere. The caller
 * supplies the identification number for 001-000, and the cancel and administrative requests also
 * take the logged branch's CNPJ through getFormatCNPJ(false).
 */
using Entity;
using Util.Extensions;

namespace BLL.Tef.Multiplus
{
    /// <summary>
    /// The Multiplus manager's request files other than the sale (TransacaoVendaMultiplusBLL):
    /// "field = value" lines ending with the 999-999 finalizer, as its sale writes them.
    /// </summary>
    public class CancelamentoVendaMultiplusBLL
    {
        /// <summary>
        /// CNC: the sale to cancel by its acquirer, NSU, authorization, instalments and receipt
        /// date/time, with the amount in cents (truncated).
        /// </summary>
        public static string gerarSolicitacao(string numIdentificacao, Movimento_Financeiro financeiro)
        {
            // The amount is multiplied by 100 and cast to int, so fractions of a cent are dropped,
            // and "000" pads it to at least three digits: a Valor of 12.345 gives "1234" and one
            // of 0.05 gives "005". financeiro.Movimento_TEF must be set, since six fields read
            // from it, and the receipt date and time both come from Data_Comprovante.
            var solicitacao = new ArquivoTefSolicitacao
            {
                Comando_000000 = "000-000 = CNC",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                ValorTotal_003000 = "003-000 = " + ((int)(financeiro.Valor * 100)).ToString("000"),
                Moeda_004000 = string.Format("004-000 = {0}", (int)ArquivoTefSolicitacao.TIPO_MOEDA.REAL),
                RedeAdquirente_010000 = "010-000 = " + financeiro.Movimento_TEF.Rede_Adquirente,
                NSU_012000 = "012-000 = " + financeiro.Movimento_TEF.NSU,
                CodAutorizacao_013000 = "013-000 = " + financeiro.Movimento_TEF.Codigo_Autorizacao,
                QtdeParcelas_018000 = "018-000 = " + financeiro.Movimento_TEF.Qtd_Parcelas,
                DataComprovante_022000 = "022-000 = " + financeiro.Movimento_TEF.Data_Comprovante.ToString("ddMMyyyy"),
                HoraComprovante_023000 = "023-000 = " + financeiro.Movimento_TEF.Data_Comprovante.ToString("HHmmss"),
                CNPJEstabelecimento_800005 = "800-005 = " + Login.get.Filial.getFormatCNPJ(false),
                RegistroFinalizador_999999 = "999-999 = 0"
            };

            // The file's line order is set by these calls, not by the initializer above, so a
            // field set there but not appended here would not reach the file.
            string arquivo = solicitacao.Comando_000000;
            arquivo = arquivo.insertNewLine(solicitacao.Identificacao_001000);
            arquivo = arquivo.insertNewLine(solicitacao.ValorTotal_003000);
            arquivo = arquivo.insertNewLine(solicitacao.Moeda_004000);
            arquivo = arquivo.insertNewLine(solicitacao.RedeAdquirente_010000);
            arquivo = arquivo.insertNewLine(solicitacao.NSU_012000);
            arquivo = arquivo.insertNewLine(solicitacao.CodAutorizacao_013000);
            arquivo = arquivo.insertNewLine(solicitacao.QtdeParcelas_018000);
            arquivo = arquivo.insertNewLine(solicitacao.DataComprovante_022000);
            arquivo = arquivo.insertNewLine(solicitacao.HoraComprovante_023000);
            arquivo = arquivo.insertNewLine(solicitacao.CNPJEstabelecimento_800005);
            // The finalizer stays last, after the CNPJ line.
            arquivo = arquivo.insertNewLine(solicitacao.RegistroFinalizador_999999);
            return arquivo;
        }
    }

    public class ConfirmacaoTransacaoMultiplusBLL
    {
        /// <summary>CNF: confirms the transaction by its acquirer, NSU and control code.</summary>
        public static string gerarSolicitacao(string numIdentificacao, string redeAdquirente, string nsu, string codControle)
        {
            // Acquirer, NSU and control code are written exactly as passed, with no check or
            // padding, so an empty argument yields a line with nothing after the "=".
            var solicitacao = new ArquivoTefSolicitacao
            {
                Comando_000000 = "000-000 = CNF",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                RedeAdquirente_010000 = "010-000 = " + redeAdquirente,
                NSU_012000 = "012-000 = " + nsu,
                CodControle_027000 = "027-000 = " + codControle,
                RegistroFinalizador_999999 = "999-999 = 0"
            };

            string arquivo = solicitacao.Comando_000000;
            arquivo = arquivo.insertNewLine(solicitacao.Identificacao_001000);
            arquivo = arquivo.insertNewLine(solicitacao.RedeAdquirente_010000);
            arquivo = arquivo.insertNewLine(solicitacao.NSU_012000);
            // 027-000 goes after the NSU and before the finalizer, so the lines follow the order
            // of their field numbers.
            arquivo = arquivo.insertNewLine(solicitacao.CodControle_027000);
            arquivo = arquivo.insertNewLine(solicitacao.RegistroFinalizador_999999);
            return arquivo;
        }
    }

    public class StatusMonitorMultiplusBLL
    {
        /// <summary>ATV: asks whether the manager is active.</summary>
        public static string gerarSolicitacao(string numIdentificacao)
        {
            // Only the command, identification and finalizer are sent, which gives a three-line
            // file.
            var solicitacao = new ArquivoTefSolicitacao
            {
                Comando_000000 = "000-000 = ATV",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                RegistroFinalizador_999999 = "999-999 = 0"
            };

            string arquivo = solicitacao.Comando_000000;
            arquivo = arquivo.insertNewLine(solicitacao.Identificacao_001000);
            arquivo = arquivo.insertNewLine(solicitacao.RegistroFinalizador_999999);
            return arquivo;
        }
    }

    public class TransacaoAdministrativaMultiplusBLL
    {
        /// <summary>ADM: opens the manager's administrative menu for the branch.</summary>
        public static string gerarSolicitacao(string numIdentificacao)
        {
            // Unlike the status request, this one adds the branch CNPJ as 800-005 before the
            // finalizer.
            var solicitacao = new ArquivoTefSolicitacao
            {
                Comando_000000 = "000-000 = ADM",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                CNPJEstabelecimento_800005 = "800-005 = " + Login.get.Filial.getFormatCNPJ(false),
                RegistroFinalizador_999999 = "999-999 = 0"
            };

            string arquivo = solicitacao.Comando_000000;
            arquivo = arquivo.insertNewLine(solicitacao.Identificacao_001000);
            arquivo = arquivo.insertNewLine(solicitacao.CNPJEstabelecimento_800005);
            arquivo = arquivo.insertNewLine(solicitacao.RegistroFinalizador_999999);
            return arquivo;
        }
    }
}
