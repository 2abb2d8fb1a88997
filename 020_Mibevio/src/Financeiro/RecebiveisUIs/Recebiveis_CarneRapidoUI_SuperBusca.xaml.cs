/*
 * Runs a filter dialog for a quick installment-book search, holding sequence, client, employee,
 * branch and due/issue date ranges in public fields that the caller reads after the dialog closes.
 * The constructor blanks the form, loads the client, employee and branch from the ids passed in,
 * copies the date bounds, and then fills the inputs. Client, employee and branch are resolved as
 * soon as the user leaves their field or picks one in a search window. Confirm then copies only
 * the sequence and the dates back from the inputs and closes with DialogResult true.
 */
#pragma warning disable CS8625
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;
using BLL_Enum = Entity.Enumerators;

namespace MibeVio.Financeiro.RecebiveisUIs
{
    /// <summary>
    /// Interaction logic for Recebiveis_CarneRapidoUI_SuperBusca.xaml
    /// </summary>
    public partial class Recebiveis_CarneRapidoUI_SuperBusca : DXRibbonWindow, IDisposable
    {
        /// <summary>
        /// Zero means no sequence filter; fillForm leaves the sequence box empty in that case and
        /// Confirm stores zero again when the box is blank.
        /// </summary>
        public int selSequencia = 0;
        public Funcionario selFuncionario = new Funcionario();
        public Cli_For selCliente = new Cli_For();
        /// <summary>
        /// The default date from Util.Tool marks an unset bound; fillForm shows a bound only when
        /// it differs from that default.
        /// </summary>
        public DateTime dtmVencIN = Util.Tool.getDefaultDateTime();
        public DateTime dtmVencFN = Util.Tool.getDefaultDateTime();
        public DateTime dtmEmiIN = Util.Tool.getDefaultDateTime();
        public DateTime dtmEmiFN = Util.Tool.getDefaultDateTime();
        public Filial selFilial = new Filial();

        public void Dispose()
        {
        }

        #region construtores
        public Recebiveis_CarneRapidoUI_SuperBusca(Guid ideCliente, DateTime vencin, DateTime vencfn, DateTime emiin, DateTime emifn, Guid ideFuncionario, int codSequencia, int codFilial)
        {
            // The theme is applied before InitializeComponent so the controls are built with the
            // user's theme.
            ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());

            InitializeComponent();
            // Clearing first resets every input and lookup object, so fillForm below shows only
            // the values passed to this constructor.
            clearForm();
            selSequencia = codSequencia;
            selFuncionario = BLL.FuncionarioBLL.get(ideFuncionario);
            selCliente = BLL.Cli_ForBLL.get(ideCliente);

            #region Configs
            selFilial = BLL.FilialBLL.get(codFilial);
            // The branch box can be edited only when the permission check returns true; otherwise
            // it just shows the branch loaded from codFilial.
            txtFilial.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoBool(Tela.PermiteAlterarFilialSuperBuscaCarneRapido, BLL_Enum.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            #endregion

            dtmVencIN = vencin;
            dtmVencFN = vencfn;
            dtmEmiIN = emiin;
            dtmEmiFN = emifn;
            fillForm();

            // RegisterClassHandler adds the handler for every TextEdit in the application, not
            // only this window. The static flag keeps later instances from adding it again, which
            // would run SelectAll once per registration.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), FrameworkElement.GotFocusEvent, new RoutedEventHandler((s, e) =>
                {
                    TextEdit c = s as TextEdit;
                    if (c == null)
                        return;
                    // SelectAll is queued on the dispatcher so it runs after the current focus
                    // event finishes rather than inside it.
                    c.Dispatcher.BeginInvoke(new SimpleDelegate(c.SelectAll));
                }));
            }
        }
        private delegate void SimpleDelegate();
        private static bool selectAllRegistrado;
        #endregion

        /// <summary>
        /// The new empty objects have Codigo 0, so each fill method below blanks its code box and
        /// shows an empty name.
        /// </summary>
        private void clearForm() 
        {
            selFuncionario = new Funcionario();
            fillFuncionario();
            selCliente = new Cli_For();
            fillCliente();
            selFilial = new Filial();
            fillFilial();

            txtSequencia.EditValue = null;
            txtSearch_VencimentoIN.EditValue = null;
            txtSearch_VencimentoFN.EditValue = null;
            txtSearch_EmissaoIN.EditValue = null;
            txtSearch_EmissaoFN.EditValue = null;
        }
        /// <summary>
        /// The lookup fields are filled from the current selected objects. Sequence and dates are
        /// written only when they hold a real value, so unset filters stay empty.
        /// </summary>
        private void fillForm() 
        {
            fillFuncionario();
            fillCliente();
            fillFilial();

            if (!selSequencia.Equals(0))
                txtSequencia.EditValue = selSequencia;

            if (dtmVencIN.isNotDefaultDate()) txtSearch_VencimentoIN.EditValue = dtmVencIN;
            if (dtmVencFN.isNotDefaultDate()) txtSearch_VencimentoFN.EditValue = dtmVencFN;
            if (dtmEmiIN.isNotDefaultDate()) txtSearch_EmissaoIN.EditValue = dtmEmiIN;
            if (dtmEmiFN.isNotDefaultDate()) txtSearch_EmissaoFN.EditValue = dtmEmiFN;
        }

        #region btns
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            // Client, employee and branch are not read here because the lookup handlers already
            // updated selCliente, selFuncionario and selFilial while the user edited them.
            selSequencia = txtSequencia.getIntValue();
            dtmVencIN = txtSearch_VencimentoIN.getDateTimeValue();
            dtmVencFN = txtSearch_VencimentoFN.getDateTimeValue();
            dtmEmiIN = txtSearch_EmissaoIN.getDateTimeValue();
            dtmEmiFN = txtSearch_EmissaoFN.getDateTimeValue();
            this.DialogResult = true;
            this.Close();
        }
        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            // Clearing resets the public lookup fields as well as the inputs, so a later Confirm
            // returns empty client, employee and branch filters.
            clearForm();
        }
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        #endregion

        /// <summary>
        /// Cliente
        /// </summary>
        private void fillCliente()
        {
            // The code is written first and then blanked when it is zero, so an empty client shows
            // an empty box instead of "0".
            txtCliente.Text = selCliente.Codigo.ToString();
            lblCliente__Nome.Label = selCliente.Nome;
            if (selCliente.Codigo == 0)
                txtCliente.Text = string.Empty;
        }
        private void callSearchCliente(string start_filtro)
        {
            // After the search window closes, its selectedObject replaces selCliente whatever the
            // user did in that window.
            using (CRM.Cliente_SearchUI c = new CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
            {
                c.ShowDialog();
                selCliente = c.selectedObject;
                fillCliente();
            }
        }
        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Down opens the client search, using the typed text as its starting filter.
            if (e.Key == Key.Down)
            {
                callSearchCliente(txtCliente.Text);
            }
        }
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // Blank or non-numeric text resets the client to an empty one. For example, "abc"
            // fails TryParse and clears the name label, while "42" loads client 42.
            if (string.IsNullOrEmpty(txtCliente.Text))
                selCliente = new Cli_For();
            else
            {
                long outValue;
                if (long.TryParse(txtCliente.Text, out outValue))
                    selCliente = BLL.Cli_ForBLL.get(txtCliente.getLongValue());
                else selCliente = new Cli_For();
            }
            fillCliente();
        }
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The client form is opened with true, and whatever it returns as selectedObject
                // becomes the selected client. Errors of type ExceptionFP go to the status bar;
                // any other error is shown in a message box.
                using (CRM.ClienteUI c = new CRM.ClienteUI(true))
                {
                    c.ShowDialog();
                    selCliente = c.selectedObject;
                    fillCliente();
                }
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content =  ex.getExceptionMessage();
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

        /// <summary>
        /// Funcionario
        /// </summary>
        private void verificaFuncionario()
        {
            try
            {
                if (!string.IsNullOrEmpty(txtFuncionario.Text))
                {
                    int outValue;
                    // Only text that parses as an int triggers a lookup. For example, "15" loads
                    // employee 15, while "x1" or an empty box leaves an empty employee.
                    if (int.TryParse(txtFuncionario.Text, out outValue))
                    {
                        selFuncionario = BLL.FuncionarioBLL.get(outValue);
                        fillFuncionario();
                    }
                    else
                        selFuncionario = new Funcionario();
                }
                else
                    selFuncionario = new Funcionario();

                // This runs on every path, so the code box and name label always match
                // selFuncionario, including after a reset.
                fillFuncionario();

            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content =  ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void fillFuncionario()
        {
            txtFuncionario.Text = selFuncionario.Codigo.ToString();
            lblFuncionario__Nome.Label = selFuncionario.Nome;
            // A zero code blanks the box, matching how fillCliente shows an empty client.
            if (selFuncionario.Codigo.Equals(0))
                txtFuncionario.Text = string.Empty;
        }
        private void callSearchFuncionario(string start_filtro)
        {
            // The employee search starts from the typed text, and its selectedObject replaces
            // selFuncionario once the window closes.
            using (Configuracoes.FuncionarioUIs.FuncionarioUI_Search c = new Configuracoes.FuncionarioUIs.FuncionarioUI_Search(start_filtro, true, Configuracoes.FuncionarioUIs.FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO, false, false, false, false, false))
            {
                c.ShowDialog();
                selFuncionario = c.selectedObject;
                fillFuncionario();
            }
        }
        private void txtFuncionario_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down)
                    callSearchFuncionario(txtFuncionario.Text);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content =  ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void txtFuncionario_LostFocus(object sender, RoutedEventArgs e)
        {
            verificaFuncionario();
        }
        private void searchFuncionario_Click(object sender, RoutedEventArgs e)
        {
            callSearchFuncionario(txtFuncionario.Text);
        }
        /// <summary>
        /// The button and the Down key both open the branch search, using the current box text as
        /// the criterion.
        /// </summary>
        private void searchFilial_Click(object sender, RoutedEventArgs e) => callSearchFilial(txtFilial.getStringValue());
        private void carregarFilial()
        {
            // The status bar is cleared before the lookup, so a message left by an earlier failure
            // does not stay next to a newly loaded branch.
            bStatus.Content = "";
            // The branch is reloaded from the numeric value of the box each time it loses focus,
            // so whatever the lookup returns replaces selFilial.
            selFilial = BLL.FilialBLL.get(txtFilial.getIntValue());
            fillFilial();
        }
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e) => carregarFilial();
        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only exceptions raised while the search window is open are caught here, and they
                // go to the status bar rather than a message box.
                if (e.Key.Equals(Key.Down))
                    callSearchFilial(txtFilial.getStringValue());
            }
            catch (Exception a_e)
            {
                bStatus.Content = a_e.getExceptionMessage();
            }
        }
        private void callSearchFilial(string searchCriterio)
        {
            using (Configuracoes.FilialUI_Search c = new Configuracoes.FilialUI_Search(searchCriterio))
            {
                c.ShowDialog();
                // filialSelected from the search window becomes the current branch, and fillFilial
                // refreshes the code and name shown.
                selFilial = c.filialSelected;
                fillFilial();
            }
        }
        private void fillFilial()
        {
            // emptyIfZero leaves the box empty for the blank branch that clearForm creates,
            // instead of showing zero.
            txtFilial.EditValue = selFilial.Codigo.emptyIfZero();
            lblFilial__Nome.Label = selFilial.Nome;
        }
    }
}
