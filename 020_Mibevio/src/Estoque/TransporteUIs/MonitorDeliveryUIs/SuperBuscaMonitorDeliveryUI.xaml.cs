/*
 * Edits the delivery monitor's search criteria: an operation, a salesperson and a sequence number,
 * starting from the values passed in. The salesperson can be typed by code and looked up when the
 * field loses focus, or picked in a FuncionarioUI_Search dialog opened by a button or the Down
 * arrow. Searching with F3 or the Buscar item copies the form into the public fields selOperacao,
 * selVendedor and codigoSequencia and then closes the window, and the caller reads those fields
 * afterwards. F5 or Limpar resets the form. Errors go to the status bar.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Models;
using Entity.Models.View;
using MibeVio.Configuracoes.FuncionarioUIs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Extensions;

namespace MibeVio.Estoque.TransporteUIs.MonitorDeliveryUIs
{
    /// <summary>
    /// Lógica interna para SuperBuscaMonitorDeliveryUI.xaml
    /// </summary>
    public partial class SuperBuscaMonitorDeliveryUI : ThemedWindow, IDisposable
    {
        public void Dispose() { }

        //Objetos
        private Saida_Config saidaConfig = new Saida_Config();
        public Entity.Operacao selOperacao = new Operacao();
        public Entity.Funcionario selVendedor = new Funcionario();
        public int codigoSequencia = 0;

        public SuperBuscaMonitorDeliveryUI(Operacao operacao, Funcionario funcionario, int sequencia)
        {
            ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());            
            InitializeComponent();
            selOperacao = operacao;
            selVendedor = funcionario;
            codigoSequencia = sequencia;
            fillForm();

            // Focus is queued at Loaded priority so it runs after the window's controls have
            // loaded, not while the constructor is still running.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                this.ocOperacao.txtOperacao.focusAndSelectAll();
            }));
        }

        private void fillForm()
        {
            // The salesperson controls are filled from selVendedor, so that field must be set
            // before fillForm runs.
            fillFuncionario();
            this.ocOperacao.Operacao = selOperacao;            
            this.txtSequencia.EditValue = codigoSequencia.emptyIfZero();            
        }

        private void biBuscar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm();

        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e) => verificaFuncionario();

        private void verificaFuncionario()
        {
            try
            {
                // The typed code is looked up each time the field loses focus and again in
                // saveForm, so selVendedor follows the text rather than the last dialog choice.
                selVendedor = FuncionarioBLL.get(this.txtVendedor.getIntValue());
                fillFuncionario();
            }
            catch (Exception ex)
            {
                // Failures are shown here and not rethrown, so saveForm still closes the window
                // when this lookup fails.
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillFuncionario()
        {
            this.txtVendedor.EditValue = selVendedor.Codigo.emptyIfZero();
            this.lblVendedor__Nome.Label = selVendedor.Nome;
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.callSearchFuncionario(this.txtVendedor.getStringValue());
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callSearchFuncionario(string start_filtro)
        {
            // The typed text becomes the dialog's starting filter, and the dialog is disposed when
            // the block ends.
            using (FuncionarioUI_Search fu = new FuncionarioUI_Search(
                    start_filtro
                    , true
                    , FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO
                    , false
                ))
            {
                fu.ShowDialog();
                // selVendedor takes whatever selectedObject holds when the dialog closes.
                selVendedor = fu.selectedObject;
                fillFuncionario();
            }
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F3)) saveForm();
            else if (e.Key.Equals(Key.F5)) clearForm();
        }

        private void clearForm()
        {
            selVendedor = new Funcionario();
            fillFuncionario();
            // The sequence field is emptied as text rather than set to 0.
            this.txtSequencia.EditValue = string.Empty;
            this.ocOperacao.Operacao = new Operacao();
            this.ocOperacao.txtOperacao.focusAndSelectAll();
        }

        private void biLimpar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();

        /// <summary>
        /// The caller reads selOperacao, selVendedor and codigoSequencia afterwards; the
        /// salesperson is looked up again from the typed code. Closing without searching keeps the
        /// constructor's values.
        /// </summary>
        private void saveForm()
        {
            try
            {
                verificaFuncionario();
                // The operation is read from the control as it stands now, including any change
                // made after clearForm.
                this.selOperacao = this.ocOperacao.Operacao;
                this.codigoSequencia = this.txtSequencia.getIntValue();
                Close();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtVendedor_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchFuncionario(this.txtVendedor.getStringValue());
        }

        /// <summary>
        /// Called with no argument, it clears the status bar.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
