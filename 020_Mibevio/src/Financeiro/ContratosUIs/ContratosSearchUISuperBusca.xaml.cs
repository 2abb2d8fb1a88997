/*
 * Lets the user edit the advanced contract-search criteria (a description and a client) in a modal
 * dialog, working on a private copy of the parameters passed in. The form is filled from that
 * copy, and the client can be set by typing a code or by picking one in the client search window;
 * each change refreshes the code and name shown. The caller reads parametrosSuperBuscaContratos
 * after ShowDialog returns true.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Parameter;
using BLL;
using Util.Extensions;
using Util.CustomClasses;

namespace MibeVio.Financeiro.ContratosUIs
{
    /// <summary>
    /// Lógica interna para ContratosSearchUISuperBusca.xaml
    /// </summary>
    public partial class ContratosSearchUISuperBusca : ThemedWindow, IDisposable
    {
        public void Dispose()
        {
        }

        public ContratosSuperBuscaParameter parametrosSuperBuscaContratos = new ContratosSuperBuscaParameter();

        public ContratosSearchUISuperBusca(ContratosSuperBuscaParameter parametrosSuperBuscaContratos)
        {
            InitializeComponent();

            // Deep-cloning means edits made here never touch the caller's object, so cancelling
            // with Voltar leaves the caller's criteria unchanged.
            this.parametrosSuperBuscaContratos = (ContratosSuperBuscaParameter)parametrosSuperBuscaContratos.deepCloneByExpressionTree();

            fillForm();
        }

        private void confirmarBusca()
        {
            this.DialogResult = true;
            parametrosSuperBuscaContratos.DescricaoContrato = txtDescricao.getStringEditValue();
            this.Close();
        }

        private void fillForm()
        {
            txtDescricao.Text = parametrosSuperBuscaContratos.DescricaoContrato.ToString();
            fillCliente();
        }

        private void fillCliente()
        {
            txtCliente.EditValue = parametrosSuperBuscaContratos.SearchCliente.Codigo.emptyIfZero();
            lblCliente__Nome.Label = parametrosSuperBuscaContratos.SearchCliente.Nome;
        }

        private void callSearchCliente(string startFiltro)
        {
            using (MibeVio.CRM.Cliente_SearchUI cliente_SearchUI = new MibeVio.CRM.Cliente_SearchUI(
                startFiltro
                , Cli_For.TIPO.CLIENTE
                , Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS
                , null
                , true))
            {
                cliente_SearchUI.ShowDialog();

                // Whatever the search window holds in selectedObject replaces the current client,
                // even if the user closed it without picking one.
                parametrosSuperBuscaContratos.SearchCliente = cliente_SearchUI.selectedObject;

                fillCliente();
            }
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // The client is looked up again from the typed code each time the field loses focus,
            // so the shown name always matches the code in the box.
            parametrosSuperBuscaContratos.SearchCliente = Cli_ForBLL.getLight(txtCliente.getLongValue());
            fillCliente();
        }

        /// <summary>
        /// The Down arrow opens the client search, using the text already typed as its starting
        /// filter.
        /// </summary>
        private void txtCliente_KeyUp(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Down)) callSearchCliente(txtCliente.getStringValue()); }

        private void searchCliente_Click(object sender, RoutedEventArgs e) => callSearchCliente(txtCliente.DisplayText);

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => confirmarBusca();

        private void btnVoltar_Click(object sender, RoutedEventArgs e) => this.Close();
    }
}
