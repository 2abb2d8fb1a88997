/*
 * List view of payment methods, shown in the main window's document frame. It fills a grid from
 * FormaPagamentoBLL.listAll using the name text box and an advanced-search parameter object that
 * lives as long as the view. New and edit open FormaPagamentoUI as non-modal windows, and nothing
 * here reloads the grid when they close. Delete asks for confirmation, removes the record, logs it
 * and reloads the grid. Errors are written to the main window's result bar. Two value converters
 * turn a payment type number and a usage flag into display text.
 */
using BLL;
using Entity;
using Entity.Enumerators;
using Entity.Parameter;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Financeiro.RecebiveisUIs.FomaPagamentoUIs
{
    public partial class FormaPagamentoView : UserControl
    {
        /// <summary>
        /// Name filter used by the most recent updateLinq call.
        /// </summary>
        string strFiltro = string.Empty;

        private Principal winPai;
        private SuperBuscaFormaPagamentoParameter superBuscaFormaPagamentoParameter;

        public FormaPagamentoView(Principal winPai)
        {
            App.valCurrentUserActive(Entity.Login.get.TipoSerial);

            this.winPai = winPai;

            // updateLinq reads txtSearch_Nome, so it can only run after InitializeComponent.
            InitializeComponent();

            // Created once and reused, so criteria set in the advanced search stay in effect for
            // every later search from this view.
            superBuscaFormaPagamentoParameter = new SuperBuscaFormaPagamentoParameter(false);
            this.updateLinq();
        }

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {

            // Home replaces this view with Recebiveis_View in the main window's frame.
            this.winPai.documentFrame.Navigate(new Recebiveis_View(this.winPai));

        }

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                FormaPagamentoUI formaPagamentoUI = new FormaPagamentoUI();
                formaPagamentoUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEdit();
        }

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();

                // Delete requires exactly one selected row before the permission check and reads
                // run.
                validSelectedRow();
                PermissionValidatorBLL.valPermissao(Entity.Tela.Forma_Pagamento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                // The id and name come from the display text of columns 0 and 1 of the first
                // selected row, so they depend on column order. Column 0 must show the id in a
                // form new Guid can parse.
                string ide = this.gridControl.GetCellDisplayText(int.Parse(this.tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns[0]).ToString();
                string nome = this.gridControl.GetCellDisplayText(int.Parse(this.tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns[1]).ToString();
                // The confirmation text joins the grid name with the type name of a freshly loaded
                // record.
                MessageBoxResult mr = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), nome + " - " + FormaPagamentoBLL.get(new Guid(ide)).getNomeTipo(), "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);

                if (mr == MessageBoxResult.OK)
                {
                    // The record is removed only on OK; Cancel leaves the grid and the log
                    // unchanged.
                    BLL.FormaPagamentoBLL.delTransaction(new Guid(ide));

                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Entity.Tela.Forma_Pagamento.logApagou(nome), Tela.Forma_Pagamento);

                    this.updateLinq();

                }

            }

            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }

        }

        public void updateLinq()
        {
            try
            {
                // If this check throws, the grid keeps its previous items and the message goes to
                // the result bar.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarFormaPagamento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                this.strFiltro = txtSearch_Nome.Text;
                // The loading panel is switched back on by AsyncOperationStarted while the grid
                // loads in the background.
                this.gridControl.ShowLoadingPanel = false;

                this.gridControl.ItemsSource = FormaPagamentoBLL.listAll(this.strFiltro, superBuscaFormaPagamentoParameter);
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }

        }


        private void validSelectedRow()
        {
            // Both zero selected rows and several selected rows are rejected with the same
            // message.
            if (this.tableView1.Grid.GetSelectedRowHandles().Length != 1)
                throw new System.Exception("Selecione um registro.");
        }

        private void callEdit()
        {
            try
            {
                // Edit loads the full record by the Ide of the selected row, which is validated
                // first, and opens it without waiting for the window to close.
                FormaPagamentoUI formaPagamentoUI = new FormaPagamentoUI(FormaPagamentoBLL.get(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide")));
                formaPagamentoUI.Show();
            }

            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }


        }



        private void gridControl_AsyncOperationCompleted(object sender, System.Windows.RoutedEventArgs e)
        {
            this.gridControl.ShowLoadingPanel = false;

            // An empty result shows "Nenhum registro localizado"; any rows clear the result bar.
            if (this.gridControl.VisibleRowCount == 0)
                this.winPai.setResult("Nenhum registro localizado");
            else
                this.winPai.setResult(string.Empty);
        }

        private void gridControl_AsyncOperationStarted(object sender, System.Windows.RoutedEventArgs e)
        {
            this.gridControl.ShowLoadingPanel = true;
        }

        private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.callEdit();
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return runs the same search as the search button.
            if (e.Key == Key.Return)
                this.updateLinq();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.updateLinq();
        }

        private void btnBuscaAvancada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.winPai.bResult.resetContent();

                FormaPagamentoSearchUISuperBusca superBusca = new FormaPagamentoSearchUISuperBusca(this.superBuscaFormaPagamentoParameter);
                // ShowDialog is modal, so updateLinq runs only after the dialog closes, using
                // whatever it changed in the shared parameter.
                superBusca.ShowDialog();

                this.updateLinq();
            }
            catch (Exception ex)
            {
                this.winPai.bResult.setExceptionMessage(ex);
            }
        }
    }

    /// <summary>
    /// Maps a payment type number to display text; for example, 8 becomes "Pix" and an unlisted int
    /// such as 9 becomes "Sem Tipo". Null is passed through, and a boxed non-int value makes the
    /// int cast throw. ConvertBack returns an empty string, so the binding is one-way.
    /// </summary>
    public class ConverterValor : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {

            if (value == null)
            {

                return value;
            }

            else if ((int)value == 2)
                return "Cartão";
            else if ((int)value == 3)
                return "Cheque";
            else if ((int)value == 5)
                return "Crédito Cliente";
            else if ((int)value == 1)
                return "Dinheiro";
            else if ((int)value == 4)
                return "Parcelado";
            else if ((int)value == 6)
                return "Outros";
            else if ((int)value == 7)
                return "Conta Bancária";
            else if ((int)value == 8)
                return "Pix";
            return "Sem Tipo";
        }



        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {

            return "";

        }

    }

    /// <summary>
    /// Maps a usage flag to display text: "E" gives "Receber", any other non-null value gives
    /// "Pagar" and null is passed through. ConvertBack returns an empty string.
    /// </summary>
    public class ConverterUtilizar : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {

            if (value == null)
            {

                return value;
            }

            else if (value.ToString() == "E")
                return "Receber";


            return "Pagar";
        }



        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {

            return "";

        }

    }

}
