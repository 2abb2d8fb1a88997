/*
 * Edits the budget configuration: which third-level account plan is used for payables, which for
 * receivables, and which branch applies. The constructor checks the active user, the bridge-mode
 * block and the screen permission, and logs the access, all before the stored config is loaded
 * into obj and shown. Each plan can be set by typing a code and leaving the field, by pressing
 * Down, or with the search button; every path writes into obj and then redraws code and name.
 */
#region using

using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System.Windows.Controls;
using Util.Extensions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Financeiro.BudgetUIs;

#endregion

namespace MibeVio.Financeiro.BudgetUIs {
    public partial class BudgetConfigUI : ThemedWindow {
        /// <summary>
        /// Kept for the whole life of the window; the plan handlers change it in place and confirm
        /// saves it, so the form and obj must stay in step.
        /// </summary>
        BudgetConfig obj = new BudgetConfig();

        public BudgetConfigUI() {
            InitializeComponent();
            App.valCurrentUserActive();
            BLL.CommonBLL.verifBlockedByModoBridge();
            BLL.PermissionValidatorBLL.valPermissao(Tela.BudgetConfig, TipoPermissionEnumerator.Permitir);
            BLL.LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.BudgetConfig.logAcessou());
            obj = BLL.Configs.BudgetConfigBLL.get();
            fillForm();
            txtPlanoPagar.focusAndSelectAll();
        }

        void fillForm() {
            fillPlanoPagar();
            fillPlanoRecebiveis();
            txtFilial.Filial = BLL.FilialBLL.getOnlyFilial(obj.Filial__Codigo);
        }

        void btnConfirmar_Click(object sender, RoutedEventArgs e) {
            try {
                // The log entry is written before the save, so it is recorded even when the save
                // throws; the catch shows the full message in the status bar instead of closing.
                BLL.LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.BudgetConfig.logGravou("Configuração tela budget"));
                // The branch is held only by the picker until now and is copied into obj at
                // confirm time.
                obj.Filial__Codigo = txtFilial.Filial.Codigo;
                BLL.Configs.BudgetConfigBLL.save(obj);
                bStatus.Content = "Gravado com sucesso!";
            }
            catch(Exception ex) {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        void btnFechar_Click(object sender, RoutedEventArgs e) { Close(); }

        void fillPlanoPagar() {
            // A zero code leaves the box empty rather than showing 0: code 0 gives empty text,
            // code 12 gives "12".
            txtPlanoPagar.EditValue = obj.PlanoConta3Pagar.Codigo.isNotZero() ? obj.PlanoConta3Pagar.Codigo.ToString() : string.Empty;
            lblPlanoPagar__Nome.Label = obj.PlanoConta3Pagar.Nome;
        }

        void callSearchPlanoPagar(string start_filtro) {
            using (PlanoConta3UISearch win = new PlanoConta3UISearch(start_filtro)) {
                win.ShowDialog();
                // Whatever the dialog holds in selObject replaces the plan, then the form is
                // redrawn from it.
                obj.PlanoConta3Pagar = win.selObject;
                fillPlanoPagar();
            }
        }

        void txtPlanoPagar_PreviewKeyDown(object sender, KeyEventArgs e) {
            if(e.Key.Equals(Key.Down))
                callSearchPlanoPagar(txtPlanoPagar.DisplayText.ToString());
        }

        void txtPlanoPagar_LostFocus(object sender, RoutedEventArgs e) {
            // The typed text is turned into an int and looked up, and the label is refilled from
            // the plan that comes back.
            obj.PlanoConta3Pagar = BLL.PlanoConta3BLL.get(txtPlanoPagar.DisplayText.toInt());
            fillPlanoPagar();
        }

        void searchPlanoPagar_Click(object sender, RoutedEventArgs e) { callSearchPlanoPagar(txtPlanoPagar.Text); }

        void fillPlanoRecebiveis() {
            txtPlanoRecebiveis.EditValue = obj.PlanoConta3Recebiveis.Codigo.isNotZero() ? obj.PlanoConta3Recebiveis.Codigo.ToString() : string.Empty;
            lblPlanoRecebiveis__Nome.Label = obj.PlanoConta3Recebiveis.Nome;
        }

        void callSearchPlanoRecebiveis(string start_filtro) {
            using (PlanoConta3UISearch win = new PlanoConta3UISearch(start_filtro)) {
                win.ShowDialog();
                obj.PlanoConta3Recebiveis = win.selObject;
                fillPlanoRecebiveis();
            }
        }

        void txtPlanoRecebiveis_PreviewKeyDown(object sender, KeyEventArgs e) {
            if(e.Key.Equals(Key.Down))
                callSearchPlanoRecebiveis(txtPlanoRecebiveis.DisplayText.ToString());
        }

        void txtPlanoRecebiveis_LostFocus(object sender, RoutedEventArgs e) {
            obj.PlanoConta3Recebiveis = BLL.PlanoConta3BLL.get(txtPlanoRecebiveis.DisplayText.toInt());
            fillPlanoRecebiveis();
        }

        void searchPlanoRecebiveis_Click(object sender, RoutedEventArgs e) { callSearchPlanoRecebiveis(txtPlanoRecebiveis.Text); }

        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
