/*
 * Builds a cash-box movement report and shows it in the window's document preview. Each
 * constructor fills the report's header and final-balance parameters, sets its data source to the
 * cash rows, and then renders the document. The date-range constructor takes the final balances
 * from a stored balance lookup. The movement constructor totals the rows of that one movement
 * instead.
 */
using System.Windows;
using BLL;
using Entity.Models.View.FinanceiroCaixaMovViewModels;
using Entity;
using Util.Extensions;
using Util.Collections;
using System.Linq;
using Entity.Models.View;
using System;
using DevExpress.Xpf.Core;

namespace MibeVio.Financeiro.Relatorios.CaixasUIs
{
    public partial class RelCaixaMovUIResult : ThemedWindow
    {
        private System.DateTime dataIN;
        private System.DateTime dataFN;

        private Entity.Filial selFilial;
        private Entity.Caixa selCaixa;
        
        /// <summary>
        /// Row source for the report; both constructors assign it before it becomes the report's
        /// DataSource.
        /// </summary>
        IQueryable<Financeiro_Caixa> lo;


        /// <summary>
        /// Report for one cash box over the dataIN to dataFN range. The queries are keyed by the
        /// logged-in user's branch code, while the filial argument only feeds the header text.
        /// </summary>
        public RelCaixaMovUIResult(Filial filial, Caixa caixa, System.DateTime data,System.DateTime datafn)
        {
            InitializeComponent();

            this.selFilial = filial;
            this.selCaixa = caixa;
            this.dataIN = data;
            this.dataFN = datafn;

           

            DateTime a = Financeiro_CaixaBLL.getLastDataMovimentoCaixa(Login.get.Filial.Codigo, selCaixa.Codigo, dataIN, dataFN);

            if (a == new DateTime(1900, 1, 1))
            {
                a = dataFN;
            }

            // The balance range ends at datafn.endOfDay(), so a datafn at midnight still covers
            // that whole last day; the listing below receives dataFN unchanged.
            SaldoFinalCaixaMovViewModel s = Financeiro_CaixaBLL.getUltimoSaldoByCaixaContinuo(Login.get.Filial.Codigo, selCaixa.Codigo, new DateRangeVr(data, datafn.endOfDay()));

            lo = Financeiro_CaixaBLL.listByDate(Login.get.Filial.Codigo, selCaixa.Codigo, this.dataIN, this.dataFN).AsQueryable();

            var ra = new RelCaixaMovSource();

            ra.Parameters["Filial"].Value = selFilial.Codigo + " - " + selFilial.Nome;
            ra.Parameters["Caixa"].Value = selCaixa.Codigo + " - " + selCaixa.Nome;
            ra.Parameters["Data"].Value = dataIN;
            ra.Parameters["DataFN"].Value = dataFN;

            ra.Parameters["SaldoFinal_Dinheiro"].Value = s.Dinheiro;
            ra.Parameters["SaldoFinal_Cheque"].Value = s.Cheque;
            ra.Parameters["SaldoFinal_Cartao"].Value = s.Cartao;
            ra.Parameters["SaldoFinal_CartaoCredito"].Value = s.Cartao_Credito;
            ra.Parameters["SaldoFinal_CartaoDebito"].Value = s.Cartao_Debito;
            ra.Parameters["SaldoFinalCartaoVoucher"].Value = s.CartaoVoucher;
            // Unlike the other balances, this one is computed by a method on the view model rather
            // than read from a field.
            ra.Parameters["SaldoFinal_Parcelado"].Value = s.ParceladoTotal();
            ra.Parameters["SaldoFinalContaBancaria"].Value = s.ContaBancaria;
            ra.Parameters["SaldoFinal_Outros"].Value = s.Outros;
            ra.Parameters["SaldoFinalPix"].Value = s.Pix;

            ra.DataSource = lo;
            // Rendering has to come after the parameter and data source assignments, since the
            // preview shows the document as built here.
            ra.CreateDocument();

            this.DocumentPreview.DocumentSource = ra;
        }

        /// <summary>
        /// Report for a single cash movement: rows are fetched by its Ide, and the header dates are
        /// its opening and closing times.
        /// </summary>
        public RelCaixaMovUIResult(Filial filial, Financeiro_Caixa_Mov cx_Mov)
        {
            InitializeComponent();

            this.selFilial = filial;
            this.selCaixa = CaixaBLL.get(cx_Mov.Caixa);
            this.lo = Financeiro_CaixaBLL.listByCaixa_Mov(cx_Mov.Ide);

            var ra = new RelCaixaMovSource();

            ra.Parameters["Filial"].Value = selFilial.Codigo + " - " + selFilial.Nome;
            ra.Parameters["Caixa"].Value = selCaixa.Codigo + " - " + selCaixa.Nome;
            ra.Parameters["Data"].Value = cx_Mov.Abertura;
            ra.Parameters["DataFN"].Value = cx_Mov.Fechamento;

            // The final balances here are plain sums of each payment column over the movement's
            // own rows.
            ra.Parameters["SaldoFinal_Dinheiro"].Value = lo.Sum(i => i.Dinheiro);
            ra.Parameters["SaldoFinal_Cheque"].Value = lo.Sum(i => i.Cheque);
            ra.Parameters["SaldoFinal_Cartao"].Value = lo.Sum(i => i.Cartao);
            ra.Parameters["SaldoFinal_CartaoCredito"].Value = lo.Sum(i => i.Cartao_Credito);
            ra.Parameters["SaldoFinal_CartaoDebito"].Value = lo.Sum(i => i.Cartao_Debito);
            ra.Parameters["SaldoFinalCartaoVoucher"].Value = lo.Sum(i => i.CartaoVoucher);
            ra.Parameters["SaldoFinal_Parcelado"].Value = lo.Sum(i => i.Parcelado_Total);
            ra.Parameters["SaldoFinal_Outros"].Value = lo.Sum(i => i.Outros);
            ra.Parameters["SaldoFinalContaBancaria"].Value = lo.Sum(i => i.ContaBancaria);
            ra.Parameters["SaldoFinalPix"].Value = lo.Sum(i => i.Pix);

            ra.DataSource = lo;

            // The final-date label and value are shown only when the closing date passes
            // isNotDefaultDate.
            ra.lblDataFinalLabel.Visible = cx_Mov.Fechamento.isNotDefaultDate();
            ra.lblDataFinalValue.Visible = cx_Mov.Fechamento.isNotDefaultDate();

            ra.CreateDocument();

            this.DocumentPreview.DocumentSource = ra;
        }
    }
}
