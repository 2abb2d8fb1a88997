/*
 * Builds one report row per closed cash session: first the sessions of the period are listed, then
 * their movements are filled in by Financeiro_Caixa_MovBLL.listAndFillMovimentos. Each row then
 * takes the first closing movement of its session.
 */
using System.Collections.Generic;
using System.Linq;
using Entity;
using Entity.Parameters.Reports.Financeiro.CaixaRelatorioParameter;
using Entity.Reports;
using Util.Extensions;

namespace BLL.Reports
{
    public class CaixaFechamentoPagamentoRelatorioBLL
    {
        /// <summary>
        /// The sessions closed in the period (of the register chosen), each with what its movements
        /// gave per payment form (the closing row takes that out of the session, so its sign is
        /// turned), what the operator counted at the closing, and the difference (counted less given).
        /// </summary>
        public static List<CaixaFechamentoPagamentoRelatorio> list(CaixaFechamentoFormaPagamentoRelatorioParameter parameter)
        {
            var periodo = parameter.ReportBase.DateRange;
            // When no register is chosen, 0 is passed as the register code.
            var sessoes = Financeiro_Caixa_MovBLL.list(false, true, periodo.StartDate, periodo.EndDate, parameter.Caixa?.Codigo ?? 0, null, null, parameter.ReportBase.Filial.Codigo);
            // Movements are matched by their type's description text, not by the enum value.
            string fechamento = Financeiro_Caixa.TIPO_MOVIMENTACAO.FECHAMENTO_CAIXA.toStringDescription();
            return Financeiro_Caixa_MovBLL.listAndFillMovimentos(sessoes.Select(i => i.Ide).ToList()).Select(mov =>
            {
                // A session without a closing movement falls back to a fresh Financeiro_Caixa, so
                // it still yields a row.
                var f = mov.Movimentacao.FirstOrDefault(i => fechamento.Equals(i.Tipo_Movimentacao)) ?? new Financeiro_Caixa();
                // The difference adds the counted amount to the closing row's own (negative)
                // amount. For example, closing Dinheiro -500 means 500 given; with 480 counted,
                // the difference is 480 + (-500) = -20.
                return new CaixaFechamentoPagamentoRelatorio
                {
                    Filial = parameter.ReportBase.Filial, Caixa = mov.CaixaObj, Caixa_Mov = mov,
                    FinanceiroCaixa = new Financeiro_Caixa
                    {
                        Dinheiro = -f.Dinheiro, Cheque = -f.Cheque, Cartao_Credito = -f.Cartao_Credito, Cartao_Debito = -f.Cartao_Debito, CartaoVoucher = -f.CartaoVoucher,
                        Parcelamento_Boleto = -f.Parcelamento_Boleto, Parcelamento_Carne = -f.Parcelamento_Carne, Parcelamento_Carteira = -f.Parcelamento_Carteira,
                        Outros = -f.Outros, Pix = -f.Pix, ContaBancaria = -f.ContaBancaria
                    },
                    Diferenca = new Financeiro_Caixa
                    {
                        Dinheiro = mov.Confere_Dinheiro + f.Dinheiro, Cheque = mov.Confere_Cheque + f.Cheque, Cartao_Credito = mov.Confere_Cartao_Credito + f.Cartao_Credito,
                        Cartao_Debito = mov.Confere_Cartao_Debito + f.Cartao_Debito, CartaoVoucher = mov.ConfereCartaoVoucher + f.CartaoVoucher,
                        Parcelamento_Boleto = mov.Confere_Parcelamento_Boleto + f.Parcelamento_Boleto, Parcelamento_Carne = mov.Confere_Parcelamento_Carne + f.Parcelamento_Carne,
                        Parcelamento_Carteira = mov.Confere_Parcelamento_Carteira + f.Parcelamento_Carteira, Outros = mov.Confere_Outros + f.Outros,
                        Pix = mov.ConferePix + f.Pix, ContaBancaria = mov.ConfereContaBancaria + f.ContaBancaria
                    }
                };
            }).ToList();
        }
    }
}
