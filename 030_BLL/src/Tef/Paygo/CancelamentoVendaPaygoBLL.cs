/*
 * Cancels a previously approved card sale, using the data saved on a Movimento_Financeiro and its
 * Movimento_TEF. gerarSolicitacao renders a CNC request as "key = value" text lines.
 * cancelarTefApiPayGo instead sends a SALEVOID operation through TefBLL.ExecuteApiPayGo and writes
 * the reply back into the same Movimento_TEF. Both read the original sale's amount, NSU,
 * authorization code and receipt timestamp, so Movimento_TEF and AdministradoraCartao must be set.
 * The API path ends by optionally saving the record and then queueing its Movimento_TEF in the
 * static PrintTefBLL.cancelamentosImprimir list.
 */
using Entity;
using Muxx.Lib.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;
using Muxx.Lib.ValueObjects.Enums;
using Newtonsoft.Json;
using Entity.Enumerators.Tef;

namespace BLL.Tef.Paygo
{
    public class CancelamentoVendaPaygoBLL
    {
        /// <summary>
        /// Returns the cancel request text for the identification numIdentificacao. Fields are
        /// filled first and then joined in a fixed order, from the 000-000 command line to the
        /// closing 999-999 line.
        /// </summary>
        public static string gerarSolicitacao(string numIdentificacao, Movimento_Financeiro financeiro)
        {
            ArquivoTefSolicitacao solicitacao = new ArquivoTefSolicitacao();
            solicitacao.Comando_000000 = "000-000 = CNC";
            solicitacao.Identificacao_001000 = "001-000 = " + numIdentificacao;
            // The amount is written in cents, and the cast truncates toward zero: a Valor of 25.50
            // gives "003-000 = 2550", and 10.999 gives 1099.
            solicitacao.ValorTotal_003000 = $"003-000 = {(int)(financeiro.Valor * 100)}";
            solicitacao.Moeda_004000 = $"004-000 = {ArquivoTefSolicitacao.TIPO_MOEDA.REAL.toInt()}";
            solicitacao.RedeAdquirente_010000 = "010-000 = " + financeiro.Movimento_TEF.Rede_Adquirente;
            solicitacao.NSU_012000 = "012-000 = " + financeiro.Movimento_TEF.NSU;
            solicitacao.CodAutorizacao_013000 = "013-000 = " + financeiro.Movimento_TEF.Codigo_Autorizacao;
            solicitacao.QtdeParcelas_018000 = $"018-000 = {financeiro.Movimento_TEF.Qtd_Parcelas}";
            // The date and time of the original receipt both come from Data_Comprovante, split
            // into a ddMMyyyy field and an HHmmss field.
            solicitacao.DataComprovante_022000 = "022-000 = " + financeiro.Movimento_TEF.Data_Comprovante.ToString("ddMMyyyy");
            solicitacao.HoraComprovante_023000 = "023-000 = " + financeiro.Movimento_TEF.Data_Comprovante.ToString("HHmmss");
            solicitacao.CapacidadeAutomacao_706000 = "706-000 = 28";
            solicitacao.EmpresaAutomacao_716000 = "716-000 = SELVEDOR LTDA";
            solicitacao.IdiomaCliente_726000 = "726-000 = pt";
            // Card type code is 1 when AdministradoraCartao.Tipo matches the credit description, 2
            // when it matches the debit description, and 0 for any other Tipo.
            solicitacao.TipoCartao_731000 = $"731-000 = {(financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()) ? 1 : financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()) ? 2 : 0)}";
            solicitacao.VersaoInterface_733000 = "733-000 = 210";
            solicitacao.NomeAutomacao_735000 = "735-000 = MibeVio";
            solicitacao.VersaoAutomacao_736000 = "736-000 = v" + Login.get.AppVersion;
            solicitacao.RegistroCertificacao_738000 = "738-000 = " + Login.get.Filial.Registro_Certificacao;
            solicitacao.RegistroFinalizador_999999 = "999-999 = 0";

            // Lines are appended with insertNewLine in a fixed sequence starting from the command
            // line, and the finalizer line stays last.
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
            arquivo = arquivo.insertNewLine(solicitacao.CapacidadeAutomacao_706000);
            arquivo = arquivo.insertNewLine(solicitacao.EmpresaAutomacao_716000);
            arquivo = arquivo.insertNewLine(solicitacao.IdiomaCliente_726000);
            arquivo = arquivo.insertNewLine(solicitacao.TipoCartao_731000);
            arquivo = arquivo.insertNewLine(solicitacao.VersaoInterface_733000);
            arquivo = arquivo.insertNewLine(solicitacao.NomeAutomacao_735000);
            arquivo = arquivo.insertNewLine(solicitacao.VersaoAutomacao_736000);
            arquivo = arquivo.insertNewLine(solicitacao.RegistroCertificacao_738000);
            arquivo = arquivo.insertNewLine(solicitacao.RegistroFinalizador_999999);

            return arquivo;
        }

        /// <summary>
        /// Efetua o cancelamento TEF.
        /// </summary>
        /// <param name="financeiro">Movimento financeiro com as informações da transação.</param>
        /// <param name="saveFinanceiro">Informar se o financeiro deve ser salvo.</param>
        public static void cancelarTefApiPayGo(Movimento_Financeiro financeiro, bool saveFinanceiro)
        {
            // Both checks run before any parameter is built or the API is called.
            TefBLL.isValidTEF();
            TefBLL.checkDirectoryTef();

            // These parameters identify the original sale, and the third Param argument is true
            // for all of them except the local reference. The amount is sent twice, as the total
            // and as the original amount, in truncated cents as in gerarSolicitacao. The original
            // date uses a two-digit year (ddMMyy), unlike the ddMMyyyy of the text request.
            List<Param> paramCancelamento = new List<Param>()
            {
                new Param(PWINFO.AUTHSYST, financeiro.AdministradoraCartao.Adquirente.ToUpper(), true),
                new Param(PWINFO.TOTAMNT, ((int)(financeiro.Valor * 100)).ToString(), true),
                new Param(PWINFO.CURRENCY, "986", true),
                new Param(PWINFO.CURREXP, "2", true),
                new Param(PWINFO.TRNORIGDATE, financeiro.Movimento_TEF.Data_Comprovante.ToString("ddMMyy"), true),
                new Param(PWINFO.TRNORIGNSU, financeiro.Movimento_TEF.NSU, true),
                new Param(PWINFO.TRNORIGAMNT, ((int)(financeiro.Valor * 100)).ToString(), true),
                new Param(PWINFO.TRNORIGAUTH, financeiro.Movimento_TEF.Codigo_Autorizacao, true),
                new Param(PWINFO.TRNORIGTIME, financeiro.Movimento_TEF.Data_Comprovante.ToString("HHmmss"), true),
                new Param(PWINFO.TRNORIGLOCREF, financeiro.Movimento_TEF.CodigoReferenciaLocal, false)
            };

            // Voucher takes precedence over Tipo. If the card is not a voucher and Tipo is neither
            // credit nor debit, no CARDTYPE parameter is sent at all.
            if (financeiro.AdministradoraCartao.Voucher)
                paramCancelamento.Add(new Param(PWINFO.CARDTYPE, PWINFO_CARDTYPE.VOUCHER.toStringDescription(), false));
            else if (financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()))
                paramCancelamento.Add(new Param(PWINFO.CARDTYPE, PWINFO_CARDTYPE.CREDIT.toStringDescription(), false));
            else if (financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()))
                paramCancelamento.Add(new Param(PWINFO.CARDTYPE, PWINFO_CARDTYPE.DEBIT.toStringDescription(), false));

            // The reply is a list of Info items, and each one is looked up by its PwInfo key
            // below, taking only the first match per key.
            List<Info> respCancelamento = TefBLL.ExecuteApiPayGo(PWOPER.SALEVOID, paramCancelamento);

            // NSU is overwritten with the reply's AUTEXTREF value, or with an empty string if that
            // entry is absent. The original sale's NSU is then taken from the TRNORIGNSU entry
            // into NSU_Original.
            financeiro.Movimento_TEF.NSU = respCancelamento.Where(i => i.PwInfo.Equals(PWINFO.AUTEXTREF)).FirstOrDefault()?.Value ?? string.Empty;
            financeiro.Movimento_TEF.NSU_Original = respCancelamento.Where(i => i.PwInfo.Equals(PWINFO.TRNORIGNSU)).FirstOrDefault()?.Value ?? string.Empty;
            financeiro.Movimento_TEF.Codigo_Controle = respCancelamento.Where(i => i.PwInfo.Equals(PWINFO.PORTADORTRN)).FirstOrDefault()?.Value ?? string.Empty;
            // The request parameters and the reply are both kept as JSON via Newtonsoft.Json.
            financeiro.Movimento_TEF.Arq_Solicitacao_Cancelamento = JsonConvert.SerializeObject(paramCancelamento);
            financeiro.Movimento_TEF.Arq_Resposta_Cancelamento = JsonConvert.SerializeObject(respCancelamento);
            // Each receipt text is split on Environment.NewLine with empty lines dropped, so "A",
            // a blank line and "B" become two lines. A missing key yields an empty list, not null.
            financeiro.Movimento_TEF.Via_Unica_Comprovante = respCancelamento.Where(i => i.PwInfo.Equals(PWINFO.RCPTFULL))?.FirstOrDefault()?.Value?.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
            financeiro.Movimento_TEF.Via_Reduzida_Comprovante = respCancelamento.Where(i => i.PwInfo.Equals(PWINFO.RCPTCHSHORT))?.FirstOrDefault()?.Value?.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
            financeiro.Movimento_TEF.Via_Cliente_Comprovante = respCancelamento.Where(i => i.PwInfo.Equals(PWINFO.RCPTCHOLDER))?.FirstOrDefault()?.Value?.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
            financeiro.Movimento_TEF.Via_Estabelecimento_Comprovante = respCancelamento.Where(i => i.PwInfo.Equals(PWINFO.RCPTMERCH))?.FirstOrDefault()?.Value?.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();

            // When saveFinanceiro is false nothing is persisted, but the updated Movimento_TEF
            // fields remain on the object for the caller.
            if (saveFinanceiro) Movimento_FinanceiroBLL.save(financeiro, false, false, true, false);

            // The cancellation is queued for printing in every run that reaches this line, whether
            // or not it was saved.
            PrintTefBLL.cancelamentosImprimir.Add(financeiro.Movimento_TEF);
        }
    }
}
