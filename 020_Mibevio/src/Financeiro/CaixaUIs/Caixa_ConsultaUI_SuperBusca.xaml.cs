/*
 * Collects the filters for a cash session search and hands them back through the public
 * properties. A register or employee can be set in three ways: typing a code and leaving the box,
 * pressing Down in the box, or clicking the search button, which opens a lookup window. Each way
 * ends in fillCaixa or fillFuncionario, so the code box and the name label always show the object
 * that is actually selected. The dates are read only when the search runs, from the button or F2.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using MibeVio.Configuracoes.FuncionarioUIs;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Financeiro.CaixaUIs
{
    /// <summary>
    /// Filters of the cash session search: cash register, employee and opening period. The caller
    /// reads them back when the dialog returns true; an empty register or employee means any.
    /// </summary>
    public partial class Caixa_ConsultaUI_SuperBusca : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Starts as an empty Caixa instead of null, so the fill methods and callers can read
        /// Codigo and Nome without null checks; a zero Codigo means any register.
        /// </summary>
        public Caixa selCaixa { get; private set; } = new Caixa();
        public Funcionario selFunc { get; private set; } = new Funcionario();
        /// <summary>
        /// Set only by buscar; until a search succeeds both hold default(DateTime), not the dates
        /// passed in.
        /// </summary>
        public DateTime dtAberturaIN { get; private set; }
        public DateTime dtAberturaFN { get; private set; }

        public Caixa_ConsultaUI_SuperBusca(int caixa, Funcionario funcionario, DateTime dataIN, DateTime dataFN)
        {
            App.valCurrentUserActive();
            InitializeComponent();

            // A zero code skips the lookup and keeps the empty Caixa; a code with no record also
            // falls back to an empty one.
            if (caixa.isNotZero())
                selCaixa = CaixaBLL.get(caixa) ?? new Caixa();
            selFunc = funcionario ?? new Funcionario();
            fillCaixa();
            fillFuncionario();
            txtDataIN.EditValue = dataIN;
            txtDataFN.EditValue = dataFN;
        }

        public void Dispose() { }

        private void fillCaixa()
        {
            txtCaixa.EditValue = selCaixa.Codigo.emptyIfZero();
            lblCaixa__Nome.Label = selCaixa.Nome;
        }

        private void fillFuncionario()
        {
            txtFuncionario.EditValue = selFunc.Codigo.emptyIfZero();
            lblFuncionario__Nome.Label = selFunc.Nome;
        }

        private void callSearchCaixa(string filtro)
        {
            using (CaixaUI_Search ui = new CaixaUI_Search(filtro))
            {
                ui.ShowDialog();
                // The lookup's result replaces the current register even when nothing was chosen;
                // a null result becomes an empty Caixa, which clears the filter.
                selCaixa = ui.selectedObject ?? new Caixa();
                fillCaixa();
            }
        }

        private void callSearchFuncionario(string filtro)
        {
            using (FuncionarioUI_Search ui = new FuncionarioUI_Search(filtro))
            {
                ui.ShowDialog();
                selFunc = ui.selectedObject ?? new Funcionario();
                fillFuncionario();
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCaixa(txtCaixa.DisplayText);
        }

        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            // Empty text clears the filter, and so does a code with no record; fillCaixa then
            // rewrites the box from the resolved object.
            selCaixa = txtCaixa.DisplayText.isEmpty() ? new Caixa() : CaixaBLL.get(txtCaixa.DisplayText.toInt()) ?? new Caixa();
            fillCaixa();
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e) => callSearchCaixa(txtCaixa.DisplayText);

        private void txtFuncionario_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFuncionario(txtFuncionario.DisplayText);
        }

        private void txtFuncionario_LostFocus(object sender, RoutedEventArgs e)
        {
            selFunc = txtFuncionario.DisplayText.isEmpty() ? new Funcionario() : FuncionarioBLL.get(txtFuncionario.DisplayText.toInt()) ?? new Funcionario();
            fillFuncionario();
        }

        private void searchFuncionario_Click(object sender, RoutedEventArgs e) => callSearchFuncionario(txtFuncionario.DisplayText);

        private void buscar()
        {
            try
            {
                // If either date read throws, its message goes to the status bar, DialogResult is
                // never set and the window stays open for correction.
                dtAberturaIN = txtDataIN.getDateTimeValue();
                dtAberturaFN = txtDataFN.getDateTimeValue();
                // Setting DialogResult closes the dialog with true, which tells the caller to read
                // the properties.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => buscar();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();

        /// <summary>
        /// F2 runs the same search as the button; Escape closes without a true result, so the
        /// caller ignores the filters.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                buscar();
            else if (e.Key.Equals(Key.Escape))
                Close();
        }
    }
}
