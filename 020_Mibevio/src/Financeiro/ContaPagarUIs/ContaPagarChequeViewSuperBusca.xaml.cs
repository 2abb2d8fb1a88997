/*
 * Edits the client, bank and issue-date filters for the cheque picker in a modal window. The
 * constructor loads the client by Guid and the bank by code, then `fillForm` shows them. The user
 * can change the client or bank by typing a code, which is looked up when the field loses focus,
 * or through a search dialog opened with the Down key or a button. The results live in the public
 * fields `selCliente`, `selEmissao` and `selBanco`, which the caller reads after the window
 * closes. Confirm re-reads both date editors before closing, and clear replaces the fields with
 * new empty objects without closing.
 */
using BLL;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using Entity;
using Entity.Configs;
using MibeVio.CRM;
using MibeVio.Financeiro.RecebiveisUIs.BancoUIs;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Collections;
using Util.Extensions;

namespace MibeVio.Financeiro.ContaPagarUIs
{
    public partial class ContaPagarChequeViewSuperBusca
    {
        /// <summary>
        /// These defaults are replaced in the constructor by the lookups of the passed client and
        /// bank.
        /// </summary>
        public Cli_For selCliente = new Cli_For();
        public DateRangeVr selEmissao = new DateRangeVr();       
        public Banco selBanco = new Banco();
        #region METODOS        
        public ContaPagarChequeViewSuperBusca(Guid ideCliente, DateRangeVr emissao, int codigoBanco)
        {
            InitializeComponent();

            selCliente = Cli_ForBLL.getLight(ideCliente, false);
            selBanco = BancoBLL.get(codigoBanco);
            selEmissao = emissao;

            // Focus goes to the client field first, with its text selected.
            txtCliente.focusAndSelectAll();

            fillForm();
        }
        #endregion

        #region Campos Cliente

        /// <summary>
        /// Abre consulta de cliente conforme texto selecionado
        /// </summary>       
        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            // This uses the editor's display text, while the Down key uses `getStringValue`.
            callClienteSearch(txtCliente.DisplayText);
        }

        private void txtCliente_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callClienteSearch(txtCliente.getStringValue());
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // Looks up by the numeric code typed in the box rather than by Guid, then refreshes
            // the code and name display.
            selCliente = Cli_ForBLL.getLight(txtCliente.getLongValue());
            fillCliente();
        }

        private void callClienteSearch(string startFiltro)
        {
            // The search is limited to `TIPO.CLIENTE` and owned by this window. Whatever
            // `selectedObject` holds after the search closes becomes the client.
            using (var consultaCliente = new Cliente_SearchUI(startFiltro, Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
            {
                consultaCliente.Owner = this;
                consultaCliente.ShowDialog();
                selCliente = consultaCliente.selectedObject;
                fillCliente();
            }
        }

        private void fillCliente()
        {
            // `emptyIfZero` leaves the box blank for an unset client whose code is 0.
            txtCliente.EditValue = selCliente.Codigo.emptyIfZero();
            lblClienteNome.Label = selCliente.Nome;
        }
        #endregion

        #region Campos Banco

        private void callSearchBanco(string startFiltro)
        {
            // Follows the same pattern as the client search: it opens owned and modal, and its
            // selection replaces `selBanco` once it closes.
            using (var consulta = new BancoUISearch(startFiltro))
            {
                consulta.Owner = this;
                consulta.ShowDialog();
                selBanco = consulta.bancoSelecionado;
                fillBanco();
            }
        }

        private void fillBanco()
        {
            txtBanco.EditValue = selBanco.Codigo.emptyIfZero();
            lblBancoNome.Label = selBanco.Nome;
        }

        private void txtBanco_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchBanco(txtBanco.getStringValue());
        }

        private void txtBanco_LostFocus(object sender, RoutedEventArgs e)
        {
            // Looks up the bank by the integer code typed, then redisplays the code and name.
            selBanco = BancoBLL.get(txtBanco.getIntValue());
            fillBanco();
        }

        private void searchBanco_Click(object sender, RoutedEventArgs e)
        {
            callSearchBanco(txtBanco.getStringValue());
        }
        #endregion

        /// <summary>
        /// The issue dates are captured on focus loss and again in `confirmarForm`.
        /// </summary>
        private void txtEmissaoIN_LostFocus(object sender, RoutedEventArgs e) => selEmissao.StartDate = txtEmissaoIN.getDateTimeValue();

        private void txtEmissaoFN_LostFocus(object sender, RoutedEventArgs e) => selEmissao.EndDate = txtEmissaoFN.getDateTimeValue();

        private void ThemedWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // F2 confirms, F5 clears and Escape closes. Closing with Escape skips the date
            // re-read, but the caller still copies the fields.
            if (e.Key.Equals(Key.F2))
                confirmarForm();
            else if (e.Key.Equals(Key.F5))
                clearForm();
            else if (e.Key.Equals(Key.Escape))
                Close();
        }

        /// <summary>
        /// The window stays open after clearing; `fillForm` blanks the editors from the empty
        /// objects.
        /// </summary>
        private void clearForm()
        {
            selCliente = new Cli_For();
            selBanco = new Banco();
            selEmissao = new DateRangeVr();

             fillForm();
        }

        private void fillForm()
        {
            fillCliente();
            fillBanco();
            // The dates go through `toDateTimeOrNull` before being set as the editor values.
            txtEmissaoIN.EditValue = selEmissao.StartDate.toDateTimeOrNull();
            txtEmissaoFN.EditValue = selEmissao.EndDate.toDateTimeOrNull();
        }

        private void biLimparFiltro_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();

        private void biConfirmar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => confirmarForm();

        /// <summary>
        /// Re-reads both date editors so a date typed without leaving the field still counts.
        /// Closing then returns control to the caller, which reads the fields.
        /// </summary>
        private void confirmarForm()
        {
            selEmissao.StartDate = txtEmissaoIN.getDateTimeValue();
            selEmissao.EndDate = txtEmissaoFN.getDateTimeValue();
            Close();
        }
    }
}
