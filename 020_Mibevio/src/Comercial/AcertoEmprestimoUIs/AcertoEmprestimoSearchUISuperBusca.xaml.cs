/*
 * Lets the user edit the search filters held in a SuperBuscaAcertoEmprestimoParameter. The
 * constructor copies the parameter's sale and return sequences, situation and client into the
 * controls. The client can then be replaced by typing a code and leaving the field, or by picking
 * one in the Cliente_SearchUI dialog, which opens on the Down key or the search button; each path
 * redraws the client fields. Confirming writes every control back into the parameter field and
 * closes with DialogResult true.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators;
using Entity.Parameter;
using MibeVio.CRM;
using System;
using System.Windows;
using System.Windows.Input;
using static Entity.Configs.Cli_For_Search_Config;
using static Entity.Cli_For;
using static Entity.Extensions;
using Entity.Enumerators.CommonEnumerators;
using Util.Extensions;
using DAL;
using Entity.Configs;

namespace MibeVio.Comercial.AcertoEmprestimoUIs
{
    public partial class AcertoEmprestimoSearchUISuperBusca : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Public so the caller can read the confirmed values after the dialog closes; clearForm
        /// replaces it with a new instance, so after a clear the caller's original object no longer
        /// receives them.
        /// </summary>
        public SuperBuscaAcertoEmprestimoParameter superBuscaAcertoEmprestimoParameter;
        #region Dispose
        public void Dispose()
        {

        }
        #endregion Dispose

        /// <summary>
        /// Client currently shown; it stays separate from the parameter until confirmarBusca copies
        /// it in.
        /// </summary>
        Cli_For cliente = new Cli_For();

        public AcertoEmprestimoSearchUISuperBusca(SuperBuscaAcertoEmprestimoParameter superBuscaAcertoEmprestimoParameter)
        {
            InitializeComponent();
            App.valCurrentUserActive();
            this.superBuscaAcertoEmprestimoParameter = superBuscaAcertoEmprestimoParameter;
            cliente = superBuscaAcertoEmprestimoParameter.Cliente;
            // The situation combo is filled before fillForm so that selectIndexFromIntValue has
            // items to pick from.
            cbSituacaoEmprestimo.fillByEnum<Entity.Enumerators.EmprestimoEnumerators.SituacaoEmprestimoEnumerator>();
            fillForm();
        }

        #region Metodos

        private void fillForm()
        {
            fillCliente();
            txtSequenciaVenda.Text = superBuscaAcertoEmprestimoParameter.SequenciaVenda.emptyIfZero();
            txtSequenciaDevolucao.Text = superBuscaAcertoEmprestimoParameter.SequenciaDevolucao.emptyIfZero();
            cbSituacaoEmprestimo.selectIndexFromIntValue(superBuscaAcertoEmprestimoParameter.Situacao);         
        }

        void fillCliente()
        {
            // Reads Codigo and Nome directly, so cliente must not be null here; clearForm supplies
            // a new Cli_For rather than null.
            txtCliente.EditValue = cliente.Codigo.emptyIfZero();
            lblCliente__Nome.Label = cliente.Nome;
        }

        void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // Reloads the client by the code typed in the field each time focus leaves it, then
            // redraws code and name.
            cliente = Cli_ForBLL.getLight(txtCliente.getLongValue());
            fillCliente();
        }

        void txtCliente_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCliente(txtCliente.getStringValue());
        }

        void callSearchCliente(String startFiltro)
        {
            using (Cliente_SearchUI cliente_SearchUI = new Cliente_SearchUI(startFiltro, TIPO.Cliente, WINDOWS_CLI_FOR_SEARCH.OUTROS))
            {

                cliente_SearchUI.ShowDialog();
                // cliente takes whatever selectedObject holds once the modal dialog returns.
                cliente = cliente_SearchUI.selectedObject;
                fillCliente();
            }
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
            => confirmarBusca();

        public void confirmarBusca()
        {
            superBuscaAcertoEmprestimoParameter.SequenciaDevolucao = txtSequenciaDevolucao.getIntValue();
            superBuscaAcertoEmprestimoParameter.SequenciaVenda = txtSequenciaVenda.getIntValue();
            superBuscaAcertoEmprestimoParameter.Situacao = cbSituacaoEmprestimo.getIntValue(false);
            superBuscaAcertoEmprestimoParameter.Cliente = cliente;
            this.DialogResult = true;
            this.Close();
        }

        public void clearForm()
        {
            superBuscaAcertoEmprestimoParameter = new SuperBuscaAcertoEmprestimoParameter();
            cliente = new Cli_For();
            fillForm();
        }

        private void btnLimpar_Click(object sender, RoutedEventArgs e)
            => clearForm();

        private void searchCliente_Click(object sender, RoutedEventArgs e)
            => callSearchCliente(txtCliente.getStringValue());
        #endregion Metodos
    }
}
