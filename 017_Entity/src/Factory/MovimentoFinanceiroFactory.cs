/*
 * Static builders for Movimento_Financeiro payment lines, one per payment form: cash, bank
 * account, card, Pix, boleto or wallet installment, and two that derive their data from a
 * FormaPagamento. Most of them read the branch code from Login.get; the last two set no branch.
 * Tipo comes from TIPO or TIPO_CONTA enum values, and most lines are single (Linha and
 * Total_Linhas 1).
 */
using System;
using Util.Extensions;
using static Entity.Financeiro_Conta;

namespace Entity.Factory
{
    public static class MovimentoFinanceiroFactory
    {
        /// <summary>
        /// Change is kept in the value only when it becomes credit. Example: valor 100, troco 20
        /// gives 80 normally and 100 when isTrocoCredito is true. The due date is today with the
        /// time cut off.
        /// </summary>
        public static Movimento_Financeiro createMovimentoFinanceiroDinheiro(bool isTrocoCredito, decimal valor, decimal troco) => new Movimento_Financeiro()
        {
            Filial = Login.get.Filial.Codigo,
            Tipo = TIPO.DINHEIRO.toStringDescription(),
            Linha = 1,
            Total_Linhas = 1,
            Vencimento = DateTime.Now.Date,
            Valor = isTrocoCredito ? valor : valor - troco
        };
        /// <summary>
        /// Single bank-account line with the due date taken from the caller and the account kept in
        /// Conta_Corrente.
        /// </summary>
        public static Movimento_Financeiro createMovimentoFinanceiroContaBancaria(decimal valor, DateTime dataVencimento, ContaBancaria conta) => new Movimento_Financeiro()
        {
            Filial = Login.get.Filial.Codigo,
            Tipo = TIPO.CONTA_BANCARIA.toStringDescription(),
            Linha = 1,
            Total_Linhas = 1,
            Vencimento = dataVencimento,
            Valor = valor,
            Conta_Corrente = conta,
        };
        /// <summary>
        /// Card line: Linha and Total_Linhas are fixed at 1, and the installment count goes into
        /// Cartao_Qtde (default 1).
        /// </summary>
        public static Movimento_Financeiro createMovimentoFinanceiroCartao(decimal valor, AdministradoraCartao administradoraCartao, DateTime vencimento, int quantidade = 1, int linha = 1) => new Movimento_Financeiro()
        {
            Filial = Login.get.Filial.Codigo,
            Linha = 1,
            Total_Linhas = 1,
            Vencimento = vencimento,
            Valor = valor,
            Tipo = TIPO.CARTAO.toStringDescription(),
            AdministradoraCartao = administradoraCartao,
            Cartao_Qtde = quantidade
        };
        /// <summary>
        /// Pix line with a fresh Ide; the line number comes from the caller, while Total_Linhas and
        /// Cartao_Qtde stay at 1.
        /// </summary>
        public static Movimento_Financeiro createMovimentoFinanceiroPix(decimal valor, AdministradoraCartao administradoraCartao, DateTime vencimento, int linha = 1) => new Movimento_Financeiro()
        {
            Ide = Guid.NewGuid(),
            Filial = Login.get.Filial.Codigo,
            Linha = linha,
            Total_Linhas = 1,
            Vencimento = vencimento,
            Valor = valor,
            Tipo = TIPO.Pix.toStringDescription(),
            AdministradoraCartao = administradoraCartao,
            Cartao_Qtde = 1
        };
        /// <summary>
        /// One boleto installment of an installment plan: the caller numbers it with linha and
        /// links the wallet through Conta_Corrente_Carteira__Ide. Movimento__Ide is Guid.Empty, so
        /// no movement is linked yet. Unlike the builders above, the Tipo texts come from
        /// toString() rather than toStringDescription().
        /// </summary>
        public static Movimento_Financeiro fromQuasaTorBoleto(int linha, Guid ideCarteira, DateTime vencimento, decimal valor) => new Movimento_Financeiro
        {
            Filial = Login.get.Filial.Codigo,
            Movimento__Ide = Guid.Empty,
            Tipo = TIPO.PARCELAMENTO.toString(),
            Linha = linha,
            Tipo_Parcelamento = TIPO_CONTA.BOLETA.toString(),
            Conta_Corrente_Carteira__Ide = ideCarteira,
            Vencimento = vencimento,
            Valor = valor
        };
        /// <summary>
        /// Same shape as the boleto installment, but of wallet type and with no wallet id.
        /// </summary>
        public static Movimento_Financeiro createMovimentoFinanceiroParceladoCarteira(int linha, DateTime vencimento, decimal valor) => new Movimento_Financeiro
        {
            Filial = Login.get.Filial.Codigo,
            Movimento__Ide = Guid.Empty,
            Tipo = TIPO.PARCELAMENTO.toString(),
            Linha = linha,
            Tipo_Parcelamento = TIPO_CONTA.CARTEIRA.toString(),
            Vencimento = vencimento,
            Valor = valor
        };
        /// <summary>
        /// Pix line attached to an existing movement through movimento__Ide, with a fresh Ide and
        /// today's timestamp. The card administrator is read from formaPagamento, so a null
        /// formaPagamento throws.
        /// </summary>
        public static Movimento_Financeiro pixFromRecebimentoSaidas(Guid movimento__Ide, decimal valor, FormaPagamento formaPagamento) => new Movimento_Financeiro
        {
            Ide = Guid.NewGuid(),
            Movimento__Ide = movimento__Ide,
            Tipo = Movimento_Financeiro.TIPO.Pix.toStringDescription(),
            Linha = 1,
            Total_Linhas = 1,
            Vencimento = DateTime.Now,
            Valor = valor,
            AdministradoraCartao = formaPagamento.AdministradoraCartao,
            Forma_Pagamento = formaPagamento
        };
        /// <summary>
        /// Tipo is chosen by the administrator's Pix flag: a Pix administrator gives a Pix line,
        /// any other gives a card line with Cartao_Qtde set to parcela (for example 3).
        /// formaPagamento and its AdministradoraCartao must not be null.
        /// </summary>
        public static Movimento_Financeiro fromTefTelriBex(decimal valor, FormaPagamento formaPagamento, int parcela) => new Movimento_Financeiro
        {
            Valor = valor,
            Forma_Pagamento = formaPagamento,
            Cartao_Qtde = parcela,
            AdministradoraCartao = formaPagamento.AdministradoraCartao,
            Tipo = formaPagamento.AdministradoraCartao.Pix ? Movimento_Financeiro.TIPO.Pix.toStringDescription() : Movimento_Financeiro.TIPO.CARTAO.toStringDescription(),
            Linha = 1,
            Vencimento = DateTime.Now
        };
    }
}
