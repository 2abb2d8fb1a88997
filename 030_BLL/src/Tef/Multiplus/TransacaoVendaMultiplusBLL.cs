/*
 * Turns a Movimento_Financeiro into a sale (CRT) request for an integration that adds its own
 * 800-xxx block. That block carries card type, payment form, interest bearer, installment count,
 * the branch CNPJ and a fixed equipment value. Standard fields 000 to 011 come first, then the 800
 * block, then the 999-999 terminator, joined with the insertNewLine extension. No automation name,
 * version or certification lines are sent.
 */
using Util.Extensions;
using Util.Exceptions;
using Entity;
using BLL;
using Util;

namespace BLL.Tef.Multiplus
{
    public class TransacaoVendaMultiplusBLL
    {
        public static string gerarSolicitacao(string numIdentificacao, Entity.Movimento_Financeiro financeiro)
        {
            var solicitacao = new ArquivoTefSolicitacao();

            solicitacao.Comando_000000 = "000-000 = CRT";
            solicitacao.Identificacao_001000 = "001-000 = " + numIdentificacao;
            // Cents with truncation, padded to at least three digits: 0.05 becomes "005", 1.00
            // becomes "100" and 123.45 stays "12345".
            solicitacao.ValorTotal_003000 = "003-000 = " + ((int)(financeiro.Valor * 100)).ToString("000");
            solicitacao.Moeda_004000 = string.Format("004-000 = {0}", (int)ArquivoTefSolicitacao.TIPO_MOEDA.REAL);
            solicitacao.TipoTansacao_011000 = "011-000 = " + financeiro.getTipoTransacaoTef;
            // Voucher wins over Tipo and sends 2. Otherwise credit sends 0 and debit sends 1, and
            // any other Tipo also sends 0, the same as credit.
            solicitacao.TipoTransacao_800001 = string.Format("800-001 = {0}",
                financeiro.AdministradoraCartao.Voucher ?
                    2 : financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()) ?
                        0 : financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription()) ?
                            1 : 0);
            // More than one installment is PARCELADO; one or fewer is AVISTA.
            solicitacao.FormaPagamento_800002 = string.Format("800-002 = {0}",
                financeiro.Cartao_Qtde > 1 ?
                //1 – TRANSACAO PARCELADA
                    (int)ArquivoTefSolicitacao.TIPO_FINANCIAMENTO_MULTIPLUS.PARCELADO : (int)ArquivoTefSolicitacao.TIPO_FINANCIAMENTO_MULTIPLUS.AVISTA);
            
            
            // FinanciadoAdministradora true maps to FINANCIADO_LOJA and false to
            // FINANCIADO_CLIENTE, independent of the installment count.
            solicitacao.JurosTransacao_800003 = string.Format("800-003 = {0}",
                financeiro.Forma_Pagamento.FinanciadoAdministradora ?
                    (int)ArquivoTefSolicitacao.TIPO_PARCELAMENTO_MULTIPLUS.FINANCIADO_LOJA : (int)ArquivoTefSolicitacao.TIPO_PARCELAMENTO_MULTIPLUS.FINANCIADO_CLIENTE);
            
            solicitacao.QtdeParcelas_800004 = string.Format("800-004 = {0}", financeiro.Cartao_Qtde);
            // The CNPJ is taken from the branch of the current Login.get session through
            // getFormatCNPJ(false).
            solicitacao.CNPJEstabelecimento_800005 = "800-005 = " + Login.get.Filial.getFormatCNPJ(false);
            solicitacao.EquipamentoRecebimento_800006 = "800-006 = 1";
            solicitacao.RegistroFinalizador_999999 = "999-999 = 0";


            string arquivo = solicitacao.Comando_000000;
            arquivo = arquivo.insertNewLine(solicitacao.Identificacao_001000);
            arquivo = arquivo.insertNewLine(solicitacao.ValorTotal_003000);
            arquivo = arquivo.insertNewLine(solicitacao.Moeda_004000);
            arquivo = arquivo.insertNewLine(solicitacao.TipoTansacao_011000);
            arquivo = arquivo.insertNewLine(solicitacao.TipoTransacao_800001);
            arquivo = arquivo.insertNewLine(solicitacao.FormaPagamento_800002);
            arquivo = arquivo.insertNewLine(solicitacao.JurosTransacao_800003);
            arquivo = arquivo.insertNewLine(solicitacao.QtdeParcelas_800004);
            arquivo = arquivo.insertNewLine(solicitacao.CNPJEstabelecimento_800005);
            arquivo = arquivo.insertNewLine(solicitacao.EquipamentoRecebimento_800006);
            arquivo = arquivo.insertNewLine(solicitacao.RegistroFinalizador_999999);

            return arquivo;
        }
    }
}
