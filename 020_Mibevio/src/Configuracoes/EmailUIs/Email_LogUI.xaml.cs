/*
 * Shows a branch's e-mail log for a date range in a grid and opens the record each e-mail relates
 * to. The constructor defaults the branch to the logged-in user's branch and both dates to today.
 * The branch can be chosen by typing a code and leaving the box, or through a search dialog opened
 * by the Down key or the search button. Every branch change goes through selFilial and then
 * fillFilial, which keeps the text box and name label in sync. A double-click on a row opens a
 * sales movement or client window, depending on the row's related type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Entity;
using BLL;
using Entity.Enumerators;
using Util.Exceptions;
using DevExpress.Xpf.Grid;

namespace MibeVio.Configuracoes.EmailUIs
{
    /// <summary>
    /// Interaction logic for Email_LogUI.xaml
    /// </summary>
    public partial class Email_LogUI : DevExpress.Xpf.Core.ThemedWindow
    {
        #region Variaveis
        /// <summary>
        /// Branch used for the search; a Codigo of 0 means no branch is chosen.
        /// </summary>
        private Filial selFilial;
        #endregion

        #region Construtores
        public Email_LogUI()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.Log_Email, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Log_Email.logAcessou(), Tela.Log_Email, false);
            this.selFilial = Login.get.Filial;
            this.fillFilial();
            // Both dates start equal, so the first search covers today only and passes the date
            // check.
            txtDataIN.EditValue = DateTime.Now.Date;
            txtDataFN.EditValue = DateTime.Now.Date;
            this.txtFilial.Focus();
        }
        #endregion

        #region Métodos
        private void validFormHistorico()
        {
            // Codigo 0 is what an empty or non-numeric branch entry leads to, via
            // txtFilial_LostFocus.
            if (this.selFilial.Codigo == 0)
                throw new ExceptionFP("Informe a filial");
            // Equal dates are accepted; only a start date after the end date is rejected.
            if (txtDataIN.getDateTimeValue() > txtDataFN.getDateTimeValue())
                throw new ExceptionFP("Data final não pode ser menor que a data inicial");
        }
        #endregion

        #region Eventos
        private void btnVisualizar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.validFormHistorico();
                CommonVr.setSplashScreenState("Aguarde capturando informações dos e-mails, dependendo da quantidade pode demorar alguns instantes.");
                grid.ItemsSource = Email_LogBLL.list(selFilial.Codigo, txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());
                grid.RefreshData();
                CommonVr.hideSplashScreen();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                // The splash is hidden in each handler too, so a failed validation or query never
                // leaves it on screen.
                CommonVr.hideSplashScreen();
                // Validation messages from ExceptionFP go to the status bar, while other errors
                // use a message box.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
        }   
        
        #region Filial
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search filialSearch = new FilialUI_Search(start_filtro))
            {
                var retorno = filialSearch.ShowDialog();
                // The branch is taken from the dialog whatever ShowDialog returned.
                selFilial = filialSearch.filialSelected;
                fillFilial();
            }
        }
        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
                this.callFilialSearch(txtFilial.Text);
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Text such as "12" loads branch 12, while "abc" or an empty box gives a blank Filial.
            if (!string.IsNullOrEmpty(txtFilial.Text) && int.TryParse(txtFilial.Text, out int parsedValue))
                selFilial = FilialBLL.get(int.Parse(txtFilial.Text));
            else
                selFilial = new Filial();
            this.fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            this.callFilialSearch(txtFilial.Text);
        }

        private void fillFilial()
        {
            txtFilial.Text = selFilial.Codigo.ToString();
            lblFilial__Nome.Label = selFilial.Nome;
            // A blank text box is shown instead of "0" when no branch is chosen.
            if (selFilial.Codigo == 0)
                txtFilial.Text = string.Empty;
        }
        #endregion
        #endregion

        private void gcMovimento_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {            
            this.callDetailEmail();
        }

        private void callDetailEmail()
        {
            try
            {
                // Exactly one selected row is needed; none or several show "Selecione um
                // registro.".
                if (((TableView)grid.View).Grid.GetSelectedRowHandles().Length != 1)
                    throw new ExceptionFP("Selecione um registro.");

                var emailLog = grid.GetRow(grid.GetSelectedRowHandles()[0]) as Email_Log;

                if (emailLog == null)
                    emailLog = new Email_Log();

                if(!emailLog.Ide.Equals(Guid.Empty))
                {
                    // A movement relation opens SaidaUI with the loaded movement; a client
                    // relation opens ClienteUI; any other type, or an empty related id, reports
                    // that the e-mail has no details.
                    if ((emailLog.Relacionado_Tipo.Equals((int)Email_Log.RELACIONADO_TIPO.MOVIMENTO)) && !emailLog.Relacionado_Ide.Equals(Guid.Empty))
                    {
                        var mov = MovimentoBLL.get(emailLog.Relacionado_Ide, 0);
                        MibeVio.Comercial.SaidaUI entradaDet = new MibeVio.Comercial.SaidaUI(mov, false);
                        entradaDet.ShowDialog();
                    }
                    else if (emailLog.Relacionado_Tipo.Equals((int)Email_Log.RELACIONADO_TIPO.CLIENTE) && !emailLog.Relacionado_Ide.Equals(Guid.Empty))
                    {
                        var cli = Cli_ForBLL.get(emailLog.Relacionado_Ide);
                        MibeVio.CRM.ClienteUI cliDet = new MibeVio.CRM.ClienteUI(cli, false, true, false);
                        cliDet.ShowDialog();
                    }
                    else
                        throw new ExceptionFP("E-mail não possui detalhes");
                }
            }
            catch (Exception e)
            {
                // Every failure here, including the selection check, is shown in the status bar
                // rather than a dialog.
                bStatus.Content = e.getExceptionMessage();
            }
        }
    }
}
