/*
 * Turns a Movimento_Financeiro into a sale (CRT) request. The payment supplies the amount in
 * cents, currency, transaction type, installment plan, installment count and card modality, and
 * fixed automation identity lines and the 999-999 terminator follow. The request object is filled
 * first and then serialized through the insertNewLine extension. A field set on the object reaches
 * the output only if it is also appended below.
 */
using Entity;
using Util.Extensions;
using System;
using Util.Exceptions;

namespace BLL.Tef.Cappta
{
    public class TransacaoVendaCapptaBLL
    {
        public static string gerarSolicitacao(string numIdentificacao, Movimento_Financeiro financeiro)
        {
            var solicitacao = new ArquivoTefSolicitacao();

            solicitacao.Comando_000000 = "000-000 = CRT";
            solicitacao.Identificacao_001000 = "001-000 = " + numIdentificacao;
            // Cents with truncation: a Valor of 50.999 becomes 5099. An amount above int.MaxValue
            // cents throws OverflowException.
            solicitacao.ValorTotal_003000 = "003-000 = " + ((int)(financeiro.Valor * 100)).ToString();
            solicitacao.Moeda_004000 = string.Format("004-000 = {0}", (int)ArquivoTefSolicitacao.TIPO_MOEDA.REAL);
            solicitacao.TipoTansacao_011000 = "011-000 = " + financeiro.getTipoTransacaoTef;
            // The installment plan depends only on the payment form's FinanciadoAdministradora
            // flag, not on Cartao_Qtde, so a single installment still gets an ADMINISTRADORA or
            // LOJA value.
            solicitacao.TipoParcelamento_017000 = string.Format("017-000 = {0}",
                    financeiro.Forma_Pagamento.FinanciadoAdministradora ? (int)ArquivoTefSolicitacao.TIPO_PARCELAMENTO.ADMINISTRADORA : (int)ArquivoTefSolicitacao.TIPO_PARCELAMENTO.LOJA);
            solicitacao.QtdeParcelas_018000 = string.Format("018-000 = {0}", financeiro.Cartao_Qtde);
            // Voucher is tested first, so a voucher administrator is sent as VOUCHER whatever its
            // Tipo. Otherwise Tipo is compared with the CREDITO description, and every other
            // value, not only debit, is sent as DEBITO.
            solicitacao.Modalidade_500000 = "500-000 = " + (
                financeiro.AdministradoraCartao.Voucher ? ((int)ArquivoTefSolicitacao.MODALIDADE_CAPPTA.VOUCHER).ToString() : financeiro.AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()) ?
                                                                ((int)ArquivoTefSolicitacao.MODALIDADE_CAPPTA.CREDITO).ToString() :
                                                                ((int)ArquivoTefSolicitacao.MODALIDADE_CAPPTA.DEBITO).ToString());

            solicitacao.NomeSoftware_701000 = "701-000 = MibeVio";
            solicitacao.EmpresaAutomacao_716000 = "716-000 = SELVEDOR LTDA";
            solicitacao.VersaoAutomacao_736000 = "736-000 = v" + Login.get.AppVersion;
            solicitacao.RegistroFinalizador_999999 = "999-999 = 0";

            string arquivo = solicitacao.Comando_000000;
            arquivo = arquivo.insertNewLine(solicitacao.Identificacao_001000);
            arquivo = arquivo.insertNewLine(solicitacao.ValorTotal_003000);
            arquivo = arquivo.insertNewLine(solicitacao.TipoTansacao_011000);
            arquivo = arquivo.insertNewLine(solicitacao.TipoParcelamento_017000);
            arquivo = arquivo.insertNewLine(solicitacao.QtdeParcelas_018000);
            // Lines are not in field-code order here: 004-000 is written after 018-000.
            arquivo = arquivo.insertNewLine(solicitacao.Moeda_004000);
            arquivo = arquivo.insertNewLine(solicitacao.Modalidade_500000);
            arquivo = arquivo.insertNewLine(solicitacao.NomeSoftware_701000);
            arquivo = arquivo.insertNewLine(solicitacao.EmpresaAutomacao_716000);
            arquivo = arquivo.insertNewLine(solicitacao.VersaoAutomacao_736000);
            arquivo = arquivo.insertNewLine(solicitacao.RegistroFinalizador_999999);

            return arquivo;
        }
    }
}
