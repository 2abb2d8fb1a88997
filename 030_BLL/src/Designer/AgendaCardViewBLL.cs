/*
 * Builds the cards for the previous day's summary panel: sales total, profit, sale count, average
 * ticket, per-payment-type totals, paid bills, a bank-movement sum and the current balance of the
 * cash registers. Every report query is scoped to the logged-in user's branch, and most of them
 * use the static dateRange, which listDiaDeOntem resets to yesterday before querying. The register
 * balance mixes two sources: summed entries of the movements returned by
 * Financeiro_Caixa_MovBLL.list, plus the last final balance of each register not among them. Money
 * totals are formatted with "n2" and tagged with a card-type integer.
 */
using Entity;
using Entity.Designer;
using Entity.Models.View.FinanceiroCaixaMovViewModels;
using Entity.Parameters.Reports.Comercial;
using Entity.Parameters.Reports.Financeiro;
using Entity.Reports;
using Util;
using Util.Collections;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using BLL.Reports;

namespace BLL.Designer
{
    public class AgendaCardViewBLL
    {
        /// <summary>
        /// Static field holding yesterday's range. It is set again at the start of each
        /// listDiaDeOntem call, so it follows the current date.
        /// </summary>
        private static DateRangeVr dateRange = new DateRangeVr(DateTime.Now.Date.AddDays(-1), DateTime.Now.Date.AddDays(-1));

        /// <summary>
        /// Returns one card per indicator, in a fixed order. It runs every query synchronously on
        /// each call and caches nothing, so each call reflects the current database state.
        /// </summary>
        public static List<AgendaCardView> listDiaDeOntem()
        {
            List<AgendaCardView> ListResult = new List<AgendaCardView>();
            // Start and end are both yesterday at midnight, so the reports receive a one-day
            // range. Being static, this field is shared by every caller of the class.
            dateRange = new DateRangeVr(DateTime.Now.Date.AddDays(-1), DateTime.Now.Date.AddDays(-1));

            // Each movement's Ide is used to sum its register entries. Their Caixa__Codigo values
            // also exclude those registers from the continuous-register loop below, so no register
            // is counted twice.
            List<FinanceiroCaixaMovForCaixaPdvViewModel> lcm = Financeiro_Caixa_MovBLL.list(true, false, Tool.getDefaultDateTime(), Tool.getDefaultDateTime(), 0, new Funcionario(), "").ToList();
            List<Caixa> ListCaixa = CaixaBLL.listAll();
            decimal valorCaixas = 0;
            // Entries whose Tipo_Movimentacao equals the SANGRIA description are left out of the
            // sum. The test compares description strings, so a change to that enum description
            // changes what is excluded.
            foreach (var mov in lcm)
                valorCaixas += Financeiro_CaixaBLL.listFinanceiroCaixa(mov.Ide).Where(i => i.Tipo_Movimentacao.isNotEquals(Financeiro_Caixa.TIPO_MOVIMENTACAO.SANGRIA.toStringDescription())).ToList().Sum(i => i.getTotalSoma);
            
            //loop para buscar apenas saldos da Conta Caixa de Movimento Continuo, que estão aberto no sistema.
            foreach (var cx in ListCaixa.Where(i => !lcm.Select(j => j.Caixa__Codigo).Contains(i.Codigo)))
            {
                // For a register without a listed movement, the code finds its last movement date
                // up to now, then adds the final balance at that date. A null balance adds 0.
                var lastDta = Financeiro_CaixaBLL.getLastDataMovimentoCaixaContinuo(Login.get.Filial.Codigo, cx.Codigo, DateTime.Now);
                valorCaixas += Financeiro_CaixaBLL.getSaldoFinalCaixaContinuo(Login.get.Filial.Codigo, cx.Codigo, lastDta)?.getTotalSoma ?? 0;
            }

            List<RelTicketMedio> listTicket = RelTicketMedioBLL.listTicketMedio(new RelVendasTicketMedioParameter(Login.get.Filial, dateRange));
            List<RelMovContaBancaria> listContaBanco = RelMovContaBancariaBLL.list(new RelMovContaBancariaParameter(Login.get.Filial, dateRange) { MostrarSaldo = RelMovContaBancariaParameter.MOSTRAR_SALDO.COM_SALDO });
            // Only bills whose situation is QUITADA are listed. Their Valor_Quitado sum becomes
            // the PAGO card.
            List<Financeiro_Conta> listPagar = RelContasPagarBLL.listContaRelatorio(new RelContaPagaQuitacaoParameter(Login.get.Filial, dateRange, new Cli_For(), new PlanoConta1(), new CentroCusto() ) { Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription() });
            // The range holds midnight values, so the end is pushed to the end of the day to cover
            // all of yesterday.
            List<Financeiro_Caixa> listMovimentacao = Financeiro_CaixaBLL.listMovimentacao(Login.get.Filial, new Caixa(), dateRange.StartDate, dateRange.EndDate.endOfDay());

            decimal totalVendas = listTicket.Sum(i => i.ValorFinal);
            decimal totalLucro = RelLucratividadeBLL.listLucratividadeAgrupada(new RelLucratividadeAgrupadaParameter(Login.get.Filial, dateRange)).Sum(i => i.Lucro);
            int totalVendasQtd = listTicket.Sum(i => i.Qtde);
            // For example, 1500.00 in sales over 30 sales gives 50.00. When there are no sales the
            // result is 0 instead of a division by zero.
            decimal ticketMedio = totalVendasQtd.isZero() ? 0 : totalVendas / totalVendasQtd;

            // Only the first row of each payment type is read. A type with no row counts as 0.
            decimal dinheiro = listTicket.FirstOrDefault(i => i.TipoRecebimento.Equals(RelTicketMedio.TIPO_RECEBIMENTO.DINHEIRO))?.ValorFinal ?? 0;
            decimal cheque = listTicket.FirstOrDefault(i => i.TipoRecebimento.Equals(RelTicketMedio.TIPO_RECEBIMENTO.CHEQUE))?.ValorFinal ?? 0;
            decimal vale = listTicket.FirstOrDefault(i => i.TipoRecebimento.Equals(RelTicketMedio.TIPO_RECEBIMENTO.VALE))?.ValorFinal ?? 0;
            decimal outros = listTicket.FirstOrDefault(i => i.TipoRecebimento.Equals(RelTicketMedio.TIPO_RECEBIMENTO.OUTROS))?.ValorFinal ?? 0;
            decimal dup = listTicket.FirstOrDefault(i => i.TipoRecebimento.Equals(RelTicketMedio.TIPO_RECEBIMENTO.DUPLICATA))?.ValorFinal ?? 0;
            // Only the CARTAO_DEBITO row is read here. The CARTAO card later adds the OUTROS value
            // to it.
            decimal cartaodebitoCredito = listTicket.FirstOrDefault(i => i.TipoRecebimento.Equals(RelTicketMedio.TIPO_RECEBIMENTO.CARTAO_DEBITO))?.ValorFinal ?? 0;
            decimal pxnota = listTicket.FirstOrDefault(i => i.TipoRecebimento.Equals(RelTicketMedio.TIPO_RECEBIMENTO.PIX_NOTA))?.ValorFinal ?? 0;



            // This range starts the day after the default date and ends now, so the sum covers all
            // bank movements up to the present, not just yesterday. It feeds the bank card.
            List<RelMovContaBancaria> listMovBancaria = RelMovContaBancariaBLL.list(new RelMovContaBancariaParameter(Login.get.Filial, new DateRangeVr(Tool.getDefaultDateTime().AddDays(1), DateTime.Now)) { MostrarSaldo = RelMovContaBancariaParameter.MOSTRAR_SALDO.COM_SALDO });
            decimal sicoob = listMovBancaria.Sum(i => i.ContaBancariaMov.Valor);

            // Money values use "n2", so they get two decimals and group separators in the current
            // culture. The sale count on the next card is a plain integer.
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.VENDAS.toInt(), Total = totalVendas.ToString("n2")});
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.LUCRO.toInt(), Total = totalLucro.ToString("n2") });
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.QTDVENDAS.toInt(), Total = totalVendasQtd.ToString() });
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.TICKET.toInt(), Total = ticketMedio.ToString("n2") });
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.DINHEIRO.toInt(), Total = dinheiro.ToString("n2") });
            // The card total is debit plus OTHERS. For example, 300.00 + 20.00 shows "320.00" (in
            // an en-US culture).
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.CARTAO.toInt(), Total = (cartaodebitoCredito + outros).ToString("n2") });
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.PIXNOTA.toInt(), Total = pxnota.ToString("n2") });
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.VALE.toInt(), Total = vale.ToString("n2") });
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.DUP.toInt(), Total = dup.ToString("n2") });
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.CHEQUE.toInt(), Total = cheque.ToString("n2") });
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.PAGO.toInt(), Total = listPagar.Sum(i => i.Valor_Quitado).ToString("n2") });
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.SICOOB.toInt(), Total = sicoob.ToString("n2") });
            ListResult.Add(new AgendaCardView() { TipoCardView = AgendaCardView.TIPO_CARD.CAIXAS.toInt(), Total = valorCaixas.ToString("n2") });

            // When no query throws, the list always holds 13 cards.
            return ListResult;
        }
    }
}
