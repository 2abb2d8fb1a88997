/*
 * Turns a Movimento_Financeiro into a sale (CRT) request that also covers PIX. The payment
 * supplies the amount in cents, currency, transaction type and installment count, plus an optional
 * card-type line for PIX and a financing type derived from the installment count and payment form.
 * Fixed automation, interface and certification lines follow, then the 999-999 terminator. The PIX
 * check runs twice, once to fill 731-000 and once to write it, and both checks must stay in step.
 */
using Entity;
using Util.Extensions;
using System;
using Util.Exceptions;

namespace BLL.Tef.GetCard
{
    public class TransacaoVendaGetCardBLL
    {
        public static string gerarSolicitacao(string numIdentificacao, Movimento_Financeiro financeiro)
        {
            var solicitacao = new ArquivoTefSolicitacao();
            
            solicitacao.Comando_000000 = "000-000 = CRT";
            solicitacao.Identificacao_001000 = "001-000 = " + numIdentificacao;
            // Cents with truncation: 19.999 becomes 1999. An amount above int.MaxValue cents
            // throws OverflowException.
            solicitacao.ValorTotal_003000 = "003-000 = " + ((int)(financeiro.Valor * 100)).ToString();
            solicitacao.Moeda_004000 = string.Format("004-000 = {0}",(int)ArquivoTefSolicitacao.TIPO_MOEDA.REAL);
            
            // The type comes from getTipoTransacaoTefOrPix, so PIX and card sales both take their
            // 011-000 value from this one property.
            solicitacao.TipoTansacao_011000 = "011-000 = " + financeiro.getTipoTransacaoTefOrPix;

            solicitacao.QtdeParcelas_018000 = string.Format("018-000 = {0}", financeiro.Cartao_Qtde);

            solicitacao.CapacidadeAutomacao_706000 = "706-000 = 31";
            solicitacao.EmpresaAutomacao_716000 = "716-000 = SELVEDOR LTDA";
            // 727-000 and 728-000 are always written with an empty value after the equals sign.
            solicitacao.TaxaServico_727000 = "727-000 = ";
            solicitacao.TaxaEmbarque_728000 = "728-000 = ";
            
            if (financeiro.isPix()) solicitacao.TipoCartao_731000 = "731-000 = " + (int)ArquivoTefSolicitacao.TIPO_CARTAO.PIX;

            // One installment or fewer is AVISTA, whatever FinanciadoAdministradora says. With
            // more than one, the flag chooses between PARCELADO_ADM and PARCELADO_LOJISTA. For
            // example, Cartao_Qtde 3 with the flag set gives PARCELADO_ADM, and Cartao_Qtde 1
            // gives AVISTA.
            solicitacao.TipoFinanciamento_732000 = string.Format("732-000 = {0}",
                financeiro.Cartao_Qtde > 1 ?
                    
                    financeiro.Forma_Pagamento.FinanciadoAdministradora ? (int)ArquivoTefSolicitacao.TIPO_FINANCIAMENTO.PARCELADO_ADM : (int)ArquivoTefSolicitacao.TIPO_FINANCIAMENTO.PARCELADO_LOJISTA  : (int)ArquivoTefSolicitacao.TIPO_FINANCIAMENTO.AVISTA);
            
            solicitacao.VersaoInterface_733000 = "733-000 = 210";
            solicitacao.NomeAutomacao_735000 = "735-000 = MibeVio";
            solicitacao.VersaoAutomacao_736000 = "736-000 = v" + Login.get.AppVersion;
            solicitacao.RegistroCertificacao_738000 = "738-000 = " + Login.get.Filial.Registro_Certificacao;
            solicitacao.RegistroFinalizador_999999 = "999-999 = 0";

            var arquivo = solicitacao.Comando_000000 + Environment.NewLine;
            arquivo += solicitacao.Identificacao_001000 + Environment.NewLine;
            arquivo += solicitacao.ValorTotal_003000 + Environment.NewLine;
            arquivo += solicitacao.Moeda_004000 + Environment.NewLine;
            arquivo += solicitacao.TipoTansacao_011000 + Environment.NewLine;
            arquivo += solicitacao.QtdeParcelas_018000 + Environment.NewLine;
            arquivo += solicitacao.CapacidadeAutomacao_706000 + Environment.NewLine;
            arquivo += solicitacao.EmpresaAutomacao_716000 + Environment.NewLine;
            arquivo += solicitacao.TaxaServico_727000 + Environment.NewLine;
            arquivo += solicitacao.TaxaEmbarque_728000 + Environment.NewLine;
            // For a non-PIX payment TipoCartao_731000 is never filled, and this line is skipped
            // entirely instead of being written empty.
            if (financeiro.isPix()) arquivo += solicitacao.TipoCartao_731000 + Environment.NewLine;
            arquivo += solicitacao.TipoFinanciamento_732000 + Environment.NewLine;
            arquivo += solicitacao.VersaoInterface_733000 + Environment.NewLine;
            arquivo += solicitacao.NomeAutomacao_735000 + Environment.NewLine;
            arquivo += solicitacao.VersaoAutomacao_736000 + Environment.NewLine;
            arquivo += solicitacao.RegistroCertificacao_738000 + Environment.NewLine;
            arquivo += solicitacao.RegistroFinalizador_999999 + Environment.NewLine;

            return arquivo;
        }
    }
}
