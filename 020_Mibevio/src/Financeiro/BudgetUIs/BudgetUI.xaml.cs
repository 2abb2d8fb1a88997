/*
 * Shows the month's budget for each active account plan and saves the amounts entered. fillGrid
 * builds the budgets list with one entry per plan: the stored budget of the month and branch, or a
 * new one when none exists. The grid edits those same objects, and btnSalvar writes them back.
 * mesBase is read from the date box each time it is used. The detail, note and settings windows
 * open from buttons, the first two for the selected row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Util.Extensions;

namespace MibeVio.Financeiro.BudgetUIs
{
    /// <summary>
    /// The budget of the month: one line per active account plan of the logged branch with the
    /// amount budgeted (BudgetBLL.getByPlanoAndMes; saved with BudgetBLL.save), the plan's
    /// accounts of the month (BudgetDetalhePlanoContaUI), its note (BudgetObsUI) and the budget
    /// settings (BudgetConfigUI).
    /// </summary>
    public partial class BudgetUI : ThemedWindow
    {
        List<Budget> budgets = new List<Budget>();

        public BudgetUI()
        {
            InitializeComponent();
            // Starts on the first day of the current month, so a date on day 17 becomes day 1 of
            // that month.
            txtMesBase.EditValue = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            fillGrid();
        }

        DateTime mesBase => txtMesBase.getDateTimeValue();

        void fillGrid()
        {
            try
            {
                var planos = PlanoConta1BLL.listOnlyAtivo(PlanoConta3.TIPO.Todos, string.Empty, string.Empty, 0, 0).Result;
                budgets = planos.Select(plano =>
                {
                    var budget = BudgetBLL.getByPlanoAndMes(plano.Codigo, mesBase, Login.get.Filial.Codigo);
                    // A plan with no stored budget for the month gets a new unsaved Budget,
                    // recognized later by its empty Ide.
                    if (budget.Ide.isEmpty()) budget = new Budget(plano, mesBase, Login.get.Filial.Codigo);
                    // Set on stored and new budgets alike, so every row carries its plan for
                    // display and for the save filter.
                    budget.PlanoConta = plano;
                    return budget;
                }).ToList();
                gridControl.ItemsSource = budgets;
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Throws ExceptionFP when no row is selected; each button's catch shows that message in
        /// the status bar.
        /// </summary>
        Budget selBudget => gridControl.SelectedItem as Budget ?? throw new Util.Exceptions.ExceptionFP("Selecione um plano de contas.");

        private void btnAtualizar_Click(object sender, RoutedEventArgs e) => fillGrid();

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Saves a budget with a nonzero amount or one already stored, so a stored amount
                // cleared to zero is written as zero while untouched new plans stay unsaved. The
                // stored check queries only for zero-amount rows, because the OR stops at a
                // nonzero ValorBase.
                foreach (var budget in budgets.Where(i => i.ValorBase != 0 || BudgetBLL.getByPlanoAndMes(i.PlanoConta.Codigo, mesBase, Login.get.Filial.Codigo).Ide.isNotEmpty()))
                    BudgetBLL.save(budget);
                bStatus.Text = "Orçamento salvo.";
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }

        private void btnDetalhe_Click(object sender, RoutedEventArgs e)
        {
            try { new BudgetDetalhePlanoContaUI(selBudget.PlanoConta, mesBase, Login.get.Filial.Codigo).Show(); }
            catch (Exception ex) { bStatus.Text = ex.getExceptionMessage(); }
        }

        private void btnObs_Click(object sender, RoutedEventArgs e)
        {
            // The grid is refreshed after the note dialog closes, so any change it made to the
            // selected budget shows.
            try { new BudgetObsUI(selBudget).ShowDialog(); gridControl.RefreshData(); }
            catch (Exception ex) { bStatus.Text = ex.getExceptionMessage(); }
        }

        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            try { new BudgetConfigUI().ShowDialog(); }
            catch (Exception ex) { bStatus.Text = ex.getExceptionMessage(); }
        }
    }
}
