using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using Muxx.Lib.Entities;
using Muxx.Lib.ValueObjects.Enums;
using Newtonsoft.Json;
using Util.Extensions;

namespace BLL.Tef.Paygo
{
    /// <summary>
    /// The PayGo card sale: the request file of the file-exchange manager (CRT), or the sale run
    /// through the PayGo API (PGWebLib), whose result becomes the payment's Movimento_TEF.
    /// </summary>
    public class TransacaoVendaPaygoBLL
    {
        /// <summary>
        /// The CRT request in "field = value" lines ending with 999-999: identification, amount in
        /// cents (truncated), currency, card kind (731-000: 1 credit, 2 debit), instalments when
        /// more than one, and the automation's data.
        /// </summary>
        public static string gerarSolicitacao(string numIdentificacao, Movimento_Financeiro financeiro)
        {
            var solicitacao = new ArquivoTefSolicitacao
            {
                Comando_000000 = "000-000 = CRT",
                Identificacao_001000 = "001-000 = " + numIdentificacao,
                ValorTotal_003000 = $"003-000 = {(int)(financeiro.Valor * 100)}",
                Moeda_004000 = $"004-000 = {ArquivoTefSolicitacao.TIPO_MOEDA.REAL.toInt()}",
                QtdeParcelas_018000 = $"018-000 = {Math.Max(1, financeiro.Cartao_Qtde)}",
                CapacidadeAutomacao_706000 = "706-000 = 28",
                EmpresaAutomacao_716000 = "716-000 = SELVEDOR LTDA",
                IdiomaCliente_726000 = "726-000 = pt",
                TipoCartao_731000 = $"731-000 = {(financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()) ? 1 : financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()) ? 2 : 0)}",
                VersaoInterface_733000 = "733-000 = 210",
                NomeAutomacao_735000 = "735-000 = MibeVio",
                VersaoAutomacao_736000 = "736-000 = v" + Login.get.AppVersion,
                RegistroCertificacao_738000 = "738-000 = " + Login.get.Filial.Registro_Certificacao,
                RegistroFinalizador_999999 = "999-999 = 0"
            };

            string arquivo = solicitacao.Comando_000000;
            arquivo = arquivo.insertNewLine(solicitacao.Identificacao_001000);
            arquivo = arquivo.insertNewLine(solicitacao.ValorTotal_003000);
            arquivo = arquivo.insertNewLine(solicitacao.Moeda_004000);
            if (financeiro.Cartao_Qtde > 1) arquivo = arquivo.insertNewLine(solicitacao.QtdeParcelas_018000);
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
        /// The sale's parameters for the PayGo API: amount in cents (truncated), currency 986 with
        /// 2 decimals, the administrator's acquirer when set, and the card kind (voucher first,
        /// then credit/debit; none for another kind).
        /// </summary>
        public static List<Param> getParametrosVenda(Movimento_Financeiro financeiro)
        {
            var parametros = new List<Param>
            {
                new Param(PWINFO.TOTAMNT, ((int)(financeiro.Valor * 100)).ToString(), true),
                new Param(PWINFO.CURRENCY, "986", true),
                new Param(PWINFO.CURREXP, "2", true)
            };
            if (financeiro.AdministradoraCartao.Adquirente.isNotEmpty())
                parametros.Add(new Param(PWINFO.AUTHSYST, financeiro.AdministradoraCartao.Adquirente.ToUpper(), false));
            if (financeiro.AdministradoraCartao.Voucher)
                parametros.Add(new Param(PWINFO.CARDTYPE, PWINFO_CARDTYPE.VOUCHER.toStringDescription(), false));
            else if (financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()))
                parametros.Add(new Param(PWINFO.CARDTYPE, PWINFO_CARDTYPE.CREDIT.toStringDescription(), false));
            else if (financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()))
                parametros.Add(new Param(PWINFO.CARDTYPE, PWINFO_CARDTYPE.DEBIT.toStringDescription(), false));
            return parametros;
        }

        /// <summary>
        /// Runs the card sale through the PayGo API and records it on the payment: a new
        /// Movimento_TEF of the PayGo API model with the NSU, control code, acquirer, receipt time,
        /// instalments, the request and answer (JSON, from which the receipts are reloaded) and
        /// the receipt copies. A refused sale throws with the library's messages.
        /// </summary>
        public static void efetuarTefPayGoApi(Movimento_Financeiro financeiro)
        {
            TefBLL.isValidTEF();
            TefBLL.checkDirectoryTef();

            var parametros = getParametrosVenda(financeiro);
            List<Info> resposta = TefBLL.ExecuteApiPayGo(PWOPER.Pagamento, parametros);

            string valor(PWINFO info) => resposta.Where(i => i.PwInfo.Equals(info)).FirstOrDefault()?.Value ?? string.Empty;
            List<string> linhas(PWINFO info) => valor(info).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();

            var tef = financeiro.Movimento_TEF ?? new Movimento_TEF();
            tef.Ide = tef.Ide.genGuidIfEmpty();
            tef.Movimento_Financeiro__Ide = financeiro.Ide;
            tef.ModeloTEF = Entity.Enumerators.Tef.ModeloTef.PayGoApi.toInt();
            tef.NSU = valor(PWINFO.NSU).isNotEmpty() ? valor(PWINFO.NSU) : valor(PWINFO.AUTEXTREF);
            tef.Codigo_Controle = valor(PWINFO.CodigoControleCTF);
            tef.Rede_Adquirente = valor(PWINFO.AUTHSYST).isNotEmpty() ? valor(PWINFO.AUTHSYST) : financeiro.AdministradoraCartao.Adquirente;
            tef.CodigoReferenciaLocal = valor(PWINFO.TRNORIGLOCREF);
            tef.Data_Comprovante = DateTime.Now;
            tef.Qtd_Parcelas = Math.Max(1, financeiro.Cartao_Qtde);
            tef.Versao_MibeVio = Login.get.AppVersion;
            tef.Arq_Solicitacao_Venda = JsonConvert.SerializeObject(parametros);
            tef.Arq_Resposta_Venda = JsonConvert.SerializeObject(resposta.Select(i => new Param(i.PwInfo, i.Value, false)).ToList());
            tef.Via_Unica_Comprovante = linhas(PWINFO.RCPTFULL);
            tef.Via_Reduzida_Comprovante = linhas(PWINFO.RCPTCHSHORT);
            tef.Via_Cliente_Comprovante = linhas(PWINFO.RCPTCHOLDER);
            tef.Via_Estabelecimento_Comprovante = linhas(PWINFO.RCPTMERCH);
            financeiro.Movimento_TEF = tef;
        }
    }
}
