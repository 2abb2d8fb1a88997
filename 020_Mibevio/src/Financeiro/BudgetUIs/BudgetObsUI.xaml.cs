/*
 * Edits the note of one budget entry: the constructor shows its plan and month and puts the
 * current note in the text box. Confirm, by button or F2, copies the text into the budget, saves
 * it and closes; a failed save leaves the window open with the full error in the status bar.
 * Escape or Close exits without saving.
 */
#region using

using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators;
using Util.Extensions;
using MibeVio.Financeiro.BudgetUIs;

#endregion

namespace MibeVio.Financeiro.BudgetUIs {
    public partial class BudgetObsUI : ThemedWindow {
        Budget budget = new Budget();

        public BudgetObsUI(Budget budget) {
            InitializeComponent();
            this.budget = budget;
            lblSubTitleObs.Text = "Plano: " + budget.PlanoConta.Nome + " em " + budget.MesBase.ToString("MM/yyyy");
            txtObs.EditValue = budget.Nota;
            txtObs.focusAndSelectAll();
        }

        void confirmForm() {
            try {
                budget.Nota = txtObs.DisplayText.ToString();
                BLL.BudgetBLL.save(budget);
                Close();
            }
            catch(Exception ex) {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        void btnConfirmar_Click(object sender, RoutedEventArgs e) { confirmForm(); }
        void btnFechar_Click(object sender, RoutedEventArgs e) { Close(); }
        void ThemedWindow_KeyUp(object sender, KeyEventArgs e) {
            if(e.Key.Equals(Key.F2)) confirmForm();
            else if(e.Key.Equals(Key.Escape)) Close();
        }
    }
}
