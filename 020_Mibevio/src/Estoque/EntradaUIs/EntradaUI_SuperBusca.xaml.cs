/*
 * Collects the criteria for a search of stock entry movements (customer, employee, operation, Ide,
 * note and supplier note number ranges, date range, complement, order, situation and efetivação)
 * in a modal DevExpress window and, on confirm, writes them into a SuperBuscaEntradaViewParameter.
 * Both constructors build the controls, reset everything through clearForm, load the given
 * entities into the sel* fields, put the plain values into the editors and then call fillForm to
 * show the entities. Each of the three lookups (customer, operation, employee) follows one
 * pattern: a sel* field holds the current entity, a fill* method mirrors it into a code box and a
 * name label, LostFocus resolves a typed code, and the Down key or a search button opens a search
 * dialog. Confirm runs saveForm and closes with DialogResult true; cancel closes with false and
 * writes nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using DAL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.CRM;
using Entity;
using static Entity.Keys;
using Util.Extensions;
using static Entity.Movimento;
using Util.Collections;
using Entity.Parameter;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Interaction logic for EntradaUI_SuperBusca.xaml
    /// </summary>
    public partial class EntradaUI_SuperBusca : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {

        #region [ OLD CONSTRUCTOR ]

        /// <summary>
        /// Wraps TextEdit.SelectAll so it can be queued through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void SimpleDelegate();

        /// <summary>
        /// Set once the class-wide SelectAll focus handler has been registered.
        /// </summary>
        private static bool selectAllHandlerRegistered;

        /// <summary>
        /// Empty body: disposing releases nothing here, but implementing IDisposable lets the
        /// window sit in a using block.
        /// </summary>
        public void Dispose()
        {
        }

        //TIPO_SERIAL.EntradaUI_SuperBusca
        public EntradaUI_SuperBusca(Guid ideCliente, Guid ideFuncionario, Guid ide, int operacaoCodigo, int notaInicial, int notaFinal, int notaFornecedorIni, int notaFornecedorFin, SITUACAO_MOVIMENTO situacao, DateRangeVr dateRangeMovimento, TIPO_BUSCA_MOVIMENTO tipoBuscaMovimento)
        {
            // Runs before InitializeComponent, so it happens before any control of the window
            // exists.
            App.valCurrentUserActive(TIPO_SERIAL.EntradaUI_SuperBusca);
            InitializeComponent();
            // The combos must be filled before clearForm sets SelectedIndex to 0 and before the
            // values are selected further down.
            cbEfetivacao.fillFrom_TIPO_BUSCA_MOVIMENTO(false, false, true);
            cbSituacao.fillByEnum<SITUACAO_MOVIMENTO>();

            // Resets the sel* fields and every editor, so anything the arguments do not set keeps
            // its cleared value.
            clearForm();

            // Cliente
            selCliente = BLL.Cli_ForBLL.@get(ideCliente, false);

            // Funcionario
            selFuncionario = BLL.FuncionarioBLL.@get(ideFuncionario);

            // Operacao
            selOperacao = BLL.OperacaoBLL.@get(operacaoCodigo);

            // Ide
            txtIde.EditValue = ide.Equals(Guid.Empty) ? String.Empty : ide.ToString();

            // RangeNota
            txtNotaInicial.EditValue = notaInicial;
            txtNotaFinal.EditValue = notaFinal;

            // RangeNotaFornecedor
            txtNotaFornecedorInicial.EditValue = notaFornecedorIni;
            txtNotaFornecedorFinal.EditValue = notaFornecedorFin;

            // Movimento Range
            txtSearch_DataIN.EditValue = dateRangeMovimento.StartDate;
            txtSearch_DataFN.EditValue = dateRangeMovimento.EndDate;

            // Situacao
            cbSituacao.selectIndexFromIntValue(situacao.toInt());
            // Selects the item whose integer value matches the enum value, not the item at that
            // position.
            cbEfetivacao.selectIndexFromIntValue(tipoBuscaMovimento.toInt());

            // The sel* fields above were set directly, so their code boxes and name labels only
            // show the loaded entities after this call.
            fillForm();

            // RegisterClassHandler applies to every TextEdit in the application, not only this
            // window, so it is registered only once. BeginInvoke defers SelectAll
            // until focus handling has finished, so a mouse click that placed the caret cannot
            // undo the selection.
            if (!selectAllHandlerRegistered)
            {
                selectAllHandlerRegistered = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), TextEdit.GotFocusEvent, new RoutedEventHandler((s, e) => { TextEdit txt = s as TextEdit; txt.Dispatcher.BeginInvoke(new SimpleDelegate(txt.SelectAll)); }));
            }
        }

        #endregion

        // Variaveis da Procedure
        public Cli_For selCliente = new Cli_For();
        /// <summary>
        /// Each sel* field holds the entity currently chosen for its lookup; the fill* methods
        /// display it and saveForm reads its Ide.
        /// </summary>
        public Operacao selOperacao = new Operacao();
        public Funcionario selFuncionario = new Funcionario();

        // Atributos Utilizados como parametro da consulta
        public SuperBuscaEntradaViewParameter entradaParameter;

        #region [ NEW CONSTRUCTOR ]

        //TIPO_SERIAL.EntradaUI_SuperBusca
        public EntradaUI_SuperBusca(SuperBuscaEntradaViewParameter parameter)
        {
            App.valCurrentUserActive(TIPO_SERIAL.EntradaUI_SuperBusca);
            InitializeComponent();
            cbEfetivacao.fillFrom_TIPO_BUSCA_MOVIMENTO(false, false, true);
            cbSituacao.fillByEnum<SITUACAO_MOVIMENTO>();

            clearForm();

            // saveForm writes the confirmed criteria into the object held in this field.
            this.entradaParameter = parameter;

            // Cliente
            selCliente = BLL.Cli_ForBLL.@get(parameter.ClienteIde, false);

            // Funcionario
            selFuncionario = BLL.FuncionarioBLL.@get(parameter.FuncionarioIde);

            // Operacao
            selOperacao = BLL.OperacaoBLL.@get(parameter.OperacaoCodigo);

            // Ide
            txtIde.EditValue = parameter.Ide.Equals(Guid.Empty) ? string.Empty : parameter.Ide.ToString();

            // RangeNota
            txtNotaInicial.EditValue = parameter.RangeNumeroNota.StartInt;
            txtNotaFinal.EditValue = parameter.RangeNumeroNota.EndInt;

            // RangeNotaFornecedor
            txtNotaFornecedorInicial.EditValue = parameter.RangeNumeroNotaFornecedor.StartInt;
            txtNotaFornecedorFinal.EditValue = parameter.RangeNumeroNotaFornecedor.EndInt;

            // Movimento Range
            txtSearch_DataIN.EditValue = parameter.DateRange.StartDate;
            txtSearch_DataFN.EditValue = parameter.DateRange.EndDate;

            // Complemento
            txtComplemento.EditValue = parameter.Complemento;

            // Pedido
            txtPedido.EditValue = parameter.Pedido;

            // Situacao
            cbSituacao.selectIndexFromIntValue(parameter.Situacao.toInt());
            // As in the other constructor, the combos are matched by the enum's integer value.
            cbEfetivacao.selectIndexFromIntValue(parameter.Efetivacao.toInt());

            // Shows the entities loaded above, because assigning the sel* fields does not update
            // the editors.
            fillForm();

            // Same class-wide handler as the other constructor; it is registered only once no
            // matter how many times the dialog is opened.
            if (!selectAllHandlerRegistered)
            {
                selectAllHandlerRegistered = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), TextEdit.GotFocusEvent, new RoutedEventHandler((s, e) => { TextEdit txt = s as TextEdit; txt.Dispatcher.BeginInvoke(new SimpleDelegate(txt.SelectAll)); }));
            }
        }

        #endregion

        //New
        private void clearForm()
        {
            // Cliente
            selCliente = new Cli_For();
            // An empty Cli_For has Codigo 0, so fillCliente leaves the code box blank.
            fillCliente();

            // Operacao
            selOperacao = new Operacao();
            fillOperacao();

            // Funcionario
            selFuncionario = new Funcionario();
            // fillFuncionario blanks the box the same way, because the new Funcionario's Codigo is
            // zero.
            fillFuncionario();
            
            // Ide
            txtIde.EditValue = txtNotaInicial.EditValue = txtNotaFinal.EditValue = txtNotaFornecedorInicial.EditValue =
					txtNotaFornecedorFinal.EditValue = txtComplemento.EditValue = txtPedido.EditValue = string.Empty;

            // Movimento Range
            txtSearch_DataIN.EditValue = txtSearch_DataFN.EditValue = DateTime.Now;
           
            // Situacao
            cbEfetivacao.SelectedIndex = cbSituacao.SelectedIndex = 0;
        }

        //New
        private void fillForm()
        {
            // Only the three lookups are refreshed; the plain editors already hold their values.
            fillCliente();
            fillOperacao();
            fillFuncionario();
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            // The criteria are written before DialogResult is set, so a true result always comes
            // with an updated parameter.
            saveForm();
            this.DialogResult = true;
            this.Close();
        }

        //New
        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            this.clearForm();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Cancel leaves entradaParameter exactly as it was passed in.
            this.DialogResult = false;
            this.Close();
        }

        //New
        private void saveForm()
        {
            // Customer and employee are saved by the Ide of the selected entity, not by the code
            // typed in the box.
            entradaParameter.ClienteIde = this.selCliente.Ide;
            entradaParameter.Ide = txtIde.getGuidValue();
            entradaParameter.FuncionarioIde = this.selFuncionario.Ide;
            // Each range is rebuilt from its two boxes; the boxes are not checked against each
            // other, so a start above the end is stored as typed.
            entradaParameter.RangeNumeroNota = new IntRangeVr(txtNotaInicial.getIntValue(), txtNotaFinal.getIntValue());
            // The combo's integer value is cast back to the enum, while Situacao below is stored
            // as the plain integer.
            entradaParameter.Efetivacao = (TIPO_BUSCA_MOVIMENTO)cbEfetivacao.getIntValue(false);
            entradaParameter.RangeNumeroNotaFornecedor = new IntRangeVr(txtNotaFornecedorInicial.getIntValue(), txtNotaFornecedorFinal.getIntValue());
            entradaParameter.DateRange = new DateRangeVr(txtSearch_DataIN.getDateTimeValue(), txtSearch_DataFN.getDateTimeValue());
            // The operation is saved by the code in its text box rather than from selOperacao;
            // after LostFocus and fillOperacao the two hold the same code.
            entradaParameter.OperacaoCodigo = txtOperacao.getIntValue();
            entradaParameter.Situacao = cbSituacao.getIntValue(false);
            entradaParameter.Complemento = txtComplemento.getStringValue();
            entradaParameter.Pedido = txtPedido.getStringValue();
        }

        #region [ CLIENTE ]

        //New
        private void fillCliente()
        {
            // The code is written first and blanked afterwards when it is 0, so an empty entity
            // shows an empty box but still sets the label to its Nome.
            txtCliente.Text = selCliente.Codigo.ToString();
            lblCliente__Nome.Label = selCliente.Nome;
            if (selCliente.Codigo == 0) txtCliente.Text = string.Empty;
        }

        //New
        private void callSearchCliente(string start_filtro)
        {
            // Opens the customer search pre-filtered with the typed text; whatever the dialog
            // returns in selectedObject becomes the selection.
            using (Cliente_SearchUI libipesa = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, (Entity.Configs.Saida_Config)null, true))
            {
                libipesa.ShowDialog();
                selCliente = libipesa.selectedObject;
                fillCliente();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the search with the current text as the starting filter.
            if (e.Key == Key.Down)
            {
                callSearchCliente(txtCliente.Text);
            }
        }

        //New
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only text that parses as a long triggers a lookup by code; for example "123" loads
            // customer 123, while "abc" or an empty box resets to an empty Cli_For, which
            // fillCliente then shows as a blank box.
            if (!string.IsNullOrEmpty(txtCliente.Text))
            {
                long auxNum;
                if (long.TryParse(txtCliente.Text, out auxNum)) selCliente = BLL.Cli_ForBLL.@get(txtCliente.getLongValue());
                else selCliente = new Cli_For();
            }
            else selCliente = new Cli_For();
            fillCliente();
        }

        //New
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Creates a new customer in ClienteUI and takes the one it returns as the
                // selection; any error goes to the status bar instead of propagating.
                using (ClienteUI cliUI = new ClienteUI(true))
                {
                    cliUI.ShowDialog();
                    selCliente = cliUI.selectedObject;
                    fillCliente();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.Text);
        }

        #endregion

        #region [ OPERACAO ]

        //New
        private void fillOperacao()
        {
            // Same display rule as for the customer: a Codigo of 0 ends with an empty code box.
            txtOperacao.Text = this.selOperacao.Codigo.ToString();
            lblOperacao__Nome.Label = this.selOperacao.Nome;
            if (this.selOperacao.Codigo == 0) txtOperacao.Text = string.Empty;
        }

        //New
        private void callSearchOperacao(string start_filtro)
        {
            try
            {
                // The search is started with the typed text and the string "E"; the returned
                // selectedObject replaces selOperacao.
                using (OperacaoSearchUI operSearch = new OperacaoSearchUI(start_filtro, 'E'.ToString(), string.Empty, false, null, false))
                {
                    operSearch.ShowDialog();
                    selOperacao = operSearch.selectedObject;
                    fillOperacao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacao(txtOperacao.Text);
        }

        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchOperacao(txtOperacao.Text);
            }
        }

        //New
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                int auxNum;
                // TryParse guards the int.Parse below, so only a numeric code is looked up;
                // anything else clears the operation.
                if (!string.IsNullOrEmpty(txtOperacao.Text) && int.TryParse(txtOperacao.Text, out auxNum))
                {
                    selOperacao = BLL.OperacaoBLL.@get(int.Parse(txtOperacao.Text));
                }
                else
                {
                    selOperacao = new Operacao();
                }
                fillOperacao();
            }
            catch (Exception ex)
            {
                // A failed lookup keeps the previous selOperacao and only reports the message in
                // the status bar.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region [ FUNCIONARIO ]

        //New
        private void verificaFuncionario()
        {
            try
            {
                // A blank or zero code clears the employee; any other value is looked up by code.
                if (txtFuncionario.getIntValue().isNotZero())
                {
                    selFuncionario = BLL.FuncionarioBLL.get(txtFuncionario.getIntValue());
                }
                else
                {
                    selFuncionario = new Funcionario();
                }
                fillFuncionario();
            }
            catch (Exception ex)
            {
                // On failure the previous selection is redisplayed, so the box and label go back
                // to the entity still held in selFuncionario.
                fillFuncionario();
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        //New
        private void fillFuncionario()
        {
            // The box receives the numeric code itself, and the code is replaced by an empty
            // string when it is zero.
            txtFuncionario.EditValue = this.selFuncionario.Codigo;
            lblFuncionario__Nome.Label = this.selFuncionario.Nome;
            if (this.selFuncionario.Codigo.isZero()) txtFuncionario.EditValue = string.Empty;
        }

        //New
        private void callSearchFuncionario(string start_filtro)
        {
            // The search starts from the given text; the returned selectedObject becomes
            // selFuncionario and is shown at once.
            using (FuncionarioUI_Search libipesa = new FuncionarioUI_Search(start_filtro, true, FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO))
            {
                libipesa.ShowDialog();
                selFuncionario = libipesa.selectedObject;
                fillFuncionario();
            }
        }

        private void txtFuncionario_LostFocus(object sender, RoutedEventArgs e)
        {
            this.verificaFuncionario();
        }

        private void searchFuncionario_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The displayed text of the box is passed as the starting filter.
                callSearchFuncionario(txtFuncionario.DisplayText);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtFuncionario_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The Down arrow opens the same search as the button, and errors are reported in
                // the status bar.
                if (e.Key.Equals(Key.Down)) callSearchFuncionario(txtFuncionario.DisplayText);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion
    }
}
