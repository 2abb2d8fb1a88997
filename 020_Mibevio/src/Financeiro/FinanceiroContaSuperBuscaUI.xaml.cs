/*
 * Edits three filter values for a caller's account search and hands them back through its
 * properties. The constructor resolves the incoming client Guid, branch code and plan code to
 * entities, and each falls back to an empty entity when its id is empty or zero or nothing is
 * found. Client and plan can be picked in search dialogs, and branch and plan can also be typed as
 * codes resolved when their boxes lose focus. Buscar, F2 and Escape all just close the window.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Financeiro
{
    /// <summary>
    /// Advanced filters of the account search: client, branch and chart of accounts. The caller
    /// reads selCliente, selFilial and selPlano_Conta once the dialog closes.
    /// </summary>
    public partial class FinanceiroContaSuperBuscaUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Initialized to empty entities so the fill calls in the constructor have objects to read
        /// when no id is passed.
        /// </summary>
        public Cli_For selCliente { get; private set; } = new Cli_For();
        public Filial selFilial { get; private set; } = new Filial();
        public PlanoConta1 selPlano_Conta { get; private set; } = new PlanoConta1();

        public FinanceiroContaSuperBuscaUI(Guid ideCliente, int filial, int plano)
        {
            App.valCurrentUserActive();
            InitializeComponent();
            if (ideCliente.isNotEmpty())
                selCliente = Cli_ForBLL.get(ideCliente) ?? new Cli_For();
            if (filial.isNotZero())
                selFilial = FilialBLL.get(filial) ?? new Filial();
            if (plano.isNotZero())
                selPlano_Conta = PlanoConta1BLL.get(plano) ?? new PlanoConta1();
            fillCliente();
            fillFilial();
            fillPlano();
        }

        public void Dispose() { }

        private void fillCliente() => txtCliente.EditValue = selCliente.Nome;

        private void fillFilial()
        {
            txtFilial.EditValue = selFilial.Codigo.emptyIfZero();
            lblFilial__Nome.Label = selFilial.Nome;
        }

        private void fillPlano()
        {
            txtPlano.EditValue = selPlano_Conta.Codigo.emptyIfZero();
            lblPlano__Nome.Label = selPlano_Conta.Nome;
        }

        private void callSearchCliente(string filtro)
        {
            // Searches clients of every type with the default search layout; a null result clears
            // the client.
            using (CRM.Cliente_SearchUI ui = new CRM.Cliente_SearchUI(filtro, Cli_For.TIPO.TODOS, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO))
            {
                ui.ShowDialog();
                selCliente = ui.selectedObject ?? new Cli_For();
                fillCliente();
            }
        }

        private void callSearchPlano(string filtro)
        {
            // Lists plans of every type, and the returned selection replaces the current plan.
            using (PlanoConta1UISearch ui = new PlanoConta1UISearch(filtro, PlanoConta3.TIPO.TODOS))
            {
                ui.ShowDialog();
                selPlano_Conta = ui.selObject;
                fillPlano();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCliente(txtCliente.DisplayText);
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e) => callSearchCliente(txtCliente.DisplayText);

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clearing the box or typing a code FilialBLL.get doesn't find leaves an empty Filial,
            // which fillFilial shows as an empty code and name.
            selFilial = txtFilial.DisplayText.isEmpty() ? new Filial() : (FilialBLL.get(txtFilial.DisplayText.toInt()) ?? new Filial());
            fillFilial();
        }

        private void txtPlano_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchPlano(txtPlano.DisplayText);
        }

        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same rule as the branch: an empty box or an unknown code gives an empty PlanoConta1.
            selPlano_Conta = txtPlano.DisplayText.isEmpty() ? new PlanoConta1() : (PlanoConta1BLL.get(txtPlano.DisplayText.toInt()) ?? new PlanoConta1());
            fillPlano();
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e) => callSearchPlano(txtPlano.DisplayText);

        /// <summary>
        /// Buscar only closes, because the filters are already held in the properties as they were
        /// chosen.
        /// </summary>
        private void btnBuscar_Click(object sender, RoutedEventArgs e) => Close();

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 and Escape both just close; the caller reads the properties either way.
            if (e.Key.Equals(Key.F2) || e.Key.Equals(Key.Escape))
                Close();
        }
    }
}
