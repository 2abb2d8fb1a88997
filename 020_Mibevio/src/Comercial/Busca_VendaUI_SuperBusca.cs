/*
 * A modal filter dialog for a sales search. It is seeded from a BuscaVendaParameter with a client,
 * a salesperson, operation codes and a note. The user changes these by typing codes, opening
 * search windows or creating a client. On confirm, the chosen operations and note are written back
 * into the public fields and the window closes with a true result, so callers read selCliente,
 * selVendedor, listOperacaoCodigo and observacao after ShowDialog. F5 or the clear button resets
 * the filters, and Esc closes with a false result.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using MibeVio.Configuracoes.FuncionarioUIs;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;

using Entity.Parameter;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Lógica interna para Busca_VendaUI_SuperBusca.xaml
    /// </summary>
    public partial class Busca_VendaUI_SuperBusca : DXWindow, IDisposable
    {
        #region Atributos       

        /// <summary>
        /// Operation codes used as the filter. An empty list is shown as every operation selected.
        /// On confirm, the list is replaced by the combo's current selection.
        /// </summary>
        public List<Int32> listOperacaoCodigo = new List<Int32>();
        public Funcionario selVendedor = new Funcionario();
        public Cli_For selCliente = new Cli_For();
        public Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH winType = Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO;
        public string observacao = string.Empty;

        #endregion
        #region Construtores

        /// <summary>
        /// The fields must be assigned before initializeComponent runs, because fillForm reads them
        /// to populate the controls.
        /// </summary>
        public Busca_VendaUI_SuperBusca(BuscaVendaParameter parameter, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH winType)
        {
            this.winType = winType;
            this.selCliente = parameter.Cliente;
            this.selVendedor = parameter.Vendedor;
            this.listOperacaoCodigo = parameter.OperacaoCodigo;
            this.observacao = parameter.Observacao;

            initializeComponent();
        }

        #endregion
        #region Inicializacao

        void initializeComponent()
        {
            InitializeComponent();
            // The salesperson box gets focus first. Leaving it fires txtVendedor_LostFocus, which
            // looks up the typed code.
            txtVendedor.Focus();
            // ItemsSource is filled before fillForm so that fillOperacao has items to select.
            cbOperacao.ItemsSource = OperacaoBLL.listAllOperacaoSaidaForComboBoxItem();
            fillForm();
        }

        #endregion
        #region IDisposable

        public void Dispose()
        {

        }

        #endregion

        #region Funcoes de Apoio

        /// <summary>
        /// Redraws every control from the fields. Both the constructor and clearForm depend on it.
        /// </summary>
        void fillForm()
        {
            fillCliente();
            fillOperacao();
            fillFuncionario();
            txtObservacao.EditValue = observacao;
        }

        #endregion

        #region Controle de Cliente

        void fillCliente()
        {
            txtCliente.Text = selCliente.Codigo.ToString();
            lblCliente__Nome.Label = selCliente.Nome;
            // Code 0 means no client is selected. The box is blanked instead of showing "0", while
            // the label still shows selCliente.Nome.
            if (selCliente.Codigo.Equals(0L))
                txtCliente.Text = string.Empty;
        }

        void callSearchCliente(string start_filtro)
        {
            using (CRM.Cliente_SearchUI wd = new CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, winType, null, true))
            {
                wd.ShowDialog();
                // The search window's selectedObject replaces the current client however that
                // window was closed.
                selCliente = wd.selectedObject;
                fillCliente();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCliente(txtCliente.Text);
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // A nonzero code is loaded through Cli_ForBLL.get. A zero code resets to a new
            // Cli_For, so the filter is dropped.
            long codigo = txtCliente.getLongValue();
            if (!codigo.Equals(0L))
                selCliente = Cli_ForBLL.get(codigo);
            else
                selCliente = new Cli_For();
            fillCliente();
        }

        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (CRM.ClienteUI wd = new CRM.ClienteUI(true))
                {
                    wd.ShowDialog();
                    selCliente = wd.selectedObject;
                    fillCliente();
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.Text);
        }

        #endregion
        #region (Controle Operacao)

        void fillOperacao()
        {
            // With no saved codes, all items are selected. Otherwise only the listed codes are
            // marked.
            if (listOperacaoCodigo.isEmpty())
                cbOperacao.SelectAllItems();
            else
                cbOperacao.setSelectedFromListIntForFiltro(listOperacaoCodigo);           
        }

        #endregion
        #region Controle Funcionario

        void verificaFuncionario()
        {
            try
            {                
                // If FuncionarioBLL.get throws ExceptionFP, selVendedor keeps its old value. The
                // catch's fillFuncionario then puts the previous salesperson's code back into the
                // box before the message is shown.
                int codigo = txtVendedor.Text.toInt();
                if (!codigo.Equals(0))
                    selVendedor = FuncionarioBLL.get(codigo);
                else
                    selVendedor = new Funcionario();
                fillFuncionario();
            }
            catch (ExceptionFP ex)
            {
                fillFuncionario();
                bStatus.Content = ex.getExceptionMessage();                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        void fillFuncionario()
        {
            txtVendedor.Text = selVendedor.Codigo.ToString();
            lblVendedor__Nome.Label = selVendedor.Nome;
            // Salesperson code 0 means none is selected, so the box is left empty.
            if (selVendedor.Codigo.Equals(0))
                txtVendedor.Text = string.Empty;
        }

        void callSearchFuncionario(string start_filtro)
        {
            try
            {
                // Opens the salesperson search with its extra options turned off. Whatever it
                // returns becomes selVendedor.
                using (FuncionarioUI_Search wd = new FuncionarioUI_Search(start_filtro, true,
                    FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO,
                    newFilterEnabled: false,
                    printEnabled: false,
                    telefoneEnabled: false))
                {
                    wd.ShowDialog();
                    selVendedor = wd.selectedObject;
                    fillFuncionario();
                }
            }
            catch (Exception)
            {

                // Rethrows with the original stack, so the calling event handlers decide whether
                // the message goes to the status bar or a message box.
                throw;
            }
            
        }

        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
        {
            verificaFuncionario();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchFuncionario(txtVendedor.Text);                
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void txtVendedor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    callSearchFuncionario(txtVendedor.Text);
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        #endregion

        #region Controle de Botoes

        #region Finalizar
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            confirmForm();
        }
        #endregion

        #endregion

        #region Funcoes Auxiliares

        void confirmForm()
        {
            // If getSelectedFromListInt returns null, an empty list is stored instead, so callers
            // never read null from listOperacaoCodigo.
            this.listOperacaoCodigo = cbOperacao.getSelectedFromListInt(false) ?? new List<Int32>();
            // Only the operations and the note are read from the controls here. Client and
            // salesperson were already kept up to date by their own handlers.
            observacao = txtObservacao.getStringValue();
            callClose();
        }

        void callClose()
        {
            // Setting DialogResult before Close makes ShowDialog return true. F3 goes through
            // here. Esc closes with a false result instead.
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Resets the fields and then redraws through fillForm. With the list empty, fillOperacao
        /// selects every operation again, and the client and salesperson boxes come out blank.
        /// </summary>
        private void clearForm()
        {
            selVendedor = new Funcionario();
            selCliente = new Cli_For();
            listOperacaoCodigo = new List<Int32>();
            cbOperacao.SelectAllItems();
            observacao = string.Empty;
            fillForm();
        }

        #endregion

        /// <summary>
        /// Shortcut keys are handled on key-up for the whole window. Setting e.Handled stops the
        /// key from being processed further. In this handler, any exception, of any type, is shown
        /// in the status bar.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.F3))
                {
                    e.Handled = true;
                    confirmForm();
                }
                else if (e.Key.Equals(Key.Escape))
                {
                    e.Handled = true;
                    // A false DialogResult lets the caller tell a cancel from a confirm. The
                    // fields may still hold lookups made before Esc was pressed.
                    DialogResult = false;
                    this.Close();
                }
                else if (e.Key.Equals(Key.F5))
                {
                    e.Handled = true;
                    // F5 resets the form the same way as btnLimpar_Click but keeps the window
                    // open.
                    clearForm();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }
    }
}
