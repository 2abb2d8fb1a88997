/*
 * Collects a register and a period, then opens RelCaixaMovUIResult. The parameterless constructor
 * loads the registers and sets both dates to today. The session constructor runs it first and then
 * presets the fields from the session. On print, a stored session wins over the combo and dates,
 * and any failure is shown in bStatus.
 */
using System;
using System.Linq;
using System.Windows;
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Util.Extensions;

namespace MibeVio.Financeiro.Relatorios.CaixasUIs
{
    /// <summary>
    /// The filter of the cash movement report: a register and a period of the logged branch; when
    /// opened from one session, that session's movements are printed (RelCaixaMovUIResult).
    /// </summary>
    public partial class RelCaixaMovUI : ThemedWindow
    {
        /// <summary>
        /// Set only by the session constructor; when it is not null, printing ignores the fields.
        /// </summary>
        Financeiro_Caixa_Mov caixaMov;

        public RelCaixaMovUI()
        {
            InitializeComponent();
            cbCaixa.ItemsSource = CaixaBLL.listAll();
            txtDataIN.EditValue = DateTime.Today;
            txtDataFN.EditValue = DateTime.Today;
        }

        public RelCaixaMovUI(Financeiro_Caixa_Mov caixaMov) : this()
        {
            this.caixaMov = caixaMov;
            // The cast requires CaixaBLL.listAll to have returned a List<Caixa>. A register code
            // missing from that list leaves nothing selected.
            cbCaixa.SelectedItem = ((System.Collections.Generic.List<Caixa>)cbCaixa.ItemsSource).FirstOrDefault(i => i.Codigo == caixaMov.Caixa);
            txtDataIN.EditValue = caixaMov.Abertura;
            // When Fechamento holds the default date, the end field shows today instead.
            txtDataFN.EditValue = caixaMov.Fechamento.isNotDefaultDate() ? caixaMov.Fechamento : DateTime.Today;
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (caixaMov != null)
                    new RelCaixaMovUIResult(Login.get.Filial, caixaMov).Show();
                else if (cbCaixa.SelectedItem is Caixa caixa)
                    new RelCaixaMovUIResult(Login.get.Filial, caixa, txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()).Show();
                else
                    bStatus.Text = "Selecione o caixa.";
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
