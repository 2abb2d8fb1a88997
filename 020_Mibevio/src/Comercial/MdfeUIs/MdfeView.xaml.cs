/*
 * Shows MDF-e records in a paged grid, filtered by a date range and a note-number range, and opens
 * editors or moves to related screens from its toolbar. A search copies the filter editors into
 * fields and then builds a new InfiniteSource. The source's FetchRows handler calls the business
 * layer with those fields, so every page loaded later uses the filters captured at the last
 * search. Handlers catch exceptions and show the message in the parent window instead of
 * rethrowing. The origin given to the constructor decides which screen the home button goes back
 * to.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.ComercialEnumerators;
using MibeVio.Comercial.TransporteUIs;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Outros.GourmetUIs.VeiculoUIs;
using System;
using System.Windows.Controls;
using Util.Extensions;
using MdfeEnumerator = Entity.Enumerators.ComercialEnumerators.MdfeEnumerator;
using MibeVio.Comercial.TransporteUIs;

namespace MibeVio.Comercial.MdfeUIs
{
    /// <summary>
    /// Interação lógica para MdfeView.xaml
    /// </summary>
    public partial class MdfeView : UserControl
    {
        /// <summary>
        /// Host window: its documentFrame is used for navigation and its bResult for messages.
        /// </summary>
        private Principal winPai;

        /// <summary>
        /// The filter fields are read by FetchRows on every page load and change only in
        /// callBuscar, so editing the search boxes without searching does not affect the pages
        /// fetched.
        /// </summary>
        private DateTime dtmDataIN;
        private DateTime dtmDataFN;
        private int intNotaInicial;
        private int intNotaFinal;
        private MdfeEnumerator.MdfeTelaOrigem telaOrigem;

        public MdfeView(Principal p, MdfeEnumerator.MdfeTelaOrigem origem)
        {
            App.valCurrentUserActive();

            this.InitializeComponent();
            this.winPai = p;

            // The date editors and their mirror fields both start at today's date.
            this.txtSearch_DataIN.EditValue = DateTime.Now.Date;
            this.txtSearch_DataFN.EditValue = DateTime.Now.Date;

            dtmDataIN = DateTime.Now.Date;
            dtmDataFN = DateTime.Now.Date;

            this.intNotaInicial = 0;
            this.intNotaFinal = 0;

            this.telaOrigem = origem;
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Only four origins are handled; any other origin value leaves the frame on this
                // view.
                if (this.telaOrigem.Equals(MdfeEnumerator.MdfeTelaOrigem.Saida))
                    this.winPai.documentFrame.Navigate(new Saidas_View(this.winPai, Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO.MOVIMENTO));
                else if (this.telaOrigem.Equals(MdfeEnumerator.MdfeTelaOrigem.Transporte))
                    this.winPai.documentFrame.Navigate(new TransporteView(this.winPai));
                else if (this.telaOrigem.Equals(MdfeEnumerator.MdfeTelaOrigem.Veiculo))
                    this.winPai.documentFrame.Navigate(new Veiculo_View(this.winPai, ViewTipo.Outro));
                else if (this.telaOrigem.Equals(MdfeEnumerator.MdfeTelaOrigem.Funcionario))
                    this.winPai.documentFrame.Navigate(new Funcionario_View(this.winPai, ViewTipo.Outro, false, false));
            }
            catch (Exception ex)
            {
                // The error message goes to the status area, so a failed navigation leaves the
                // current view in place.
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The parameterless constructor is shown non-modally, so this list stays usable
                // while the form is open.
                MdfeUI mdf = new MdfeUI();
                mdf.Show();
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.callEdit();
        }

        private void btnBuscar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.callBuscar();
        }

        private void callBuscar(bool isSuperBusca = false)
        {
            try
            {
                // The permission check runs before any filter is copied, so a denial leaves the
                // fields and the grid as they were.
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Busca_MDFe);

                this.dtmDataIN = this.txtSearch_DataIN.getDateTimeValue();
                this.dtmDataFN = this.txtSearch_DataFN.getDateTimeValue();
                this.intNotaInicial = this.txtSearch_NotaInicial.getIntValue();
                this.intNotaFinal = this.txtSearch_NotaFinal.getIntValue();

                // The grid is rebuilt only after all four filters are stored, because the new
                // source reads them when it fetches.
                this.updateGridMDFe();
            }
            catch (Exception ex)
            {
                this.winPai.setResult(ex.getExceptionMessage());
            }
        }

        private void gridControl_MDFe_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // A note number of zero is shown as blank instead of "0" in either note column.
            if (e.Column.FieldName.Equals("NFe__Numero_Nota") && e.Value.toInt().isZero())
                e.DisplayText = string.Empty;
            else if (e.Column.FieldName.Equals("NFCe__Numero_Nota") && e.Value.toInt().isZero())
                e.DisplayText = string.Empty;
        }

        private void tableView_MDFe_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            this.callEdit();
        }

        private void callEdit()
        {
            // The previous message is cleared first, so any text shown afterwards comes from this
            // attempt.
            this.winPai.bResult.Content = string.Empty;

            try
            {
                validSelectedRow();

                // The "Ide" Guid of the selected row is used to load the full MDF-e through the
                // business layer before the editor opens.
                System.Guid iden = this.gridControl_MDFe.getValueFromRow<System.Guid>(this.tableView_MDFe, "Ide");
                MdfeUI uImdfe = new MdfeUI(BLL.MovimentoBLL.getMDFe(iden));
                uImdfe.Show();
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void validSelectedRow()
        {
            // Both no selection and multiple selections are rejected with the same message.
            if (this.gridControl_MDFe.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        private void biVeiculo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.winPai.documentFrame.Navigate(new Veiculo_View(this.winPai, ViewTipo.Outro));
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biMotorista_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Passes true as the third constructor argument, unlike the home button, which
                // passes false.
                this.winPai.documentFrame.Navigate(new Funcionario_View(this.winPai, ViewTipo.Outro, true, false));
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEncerrarMDFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.callEncerrarMDFe();
        }

        private void callEncerrarMDFe()
        {
            try
            {
                // Opening the close-MDF-e dialog needs the Gravar permission on EncerrarMDFe, and
                // the dialog is modal.
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.EncerrarMDFe, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                SaidaUI_EncerrarMDFe enc = new SaidaUI_EncerrarMDFe();
                enc.ShowDialog();
            }
            catch (Exception ex)
            {
                this.winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void updateGridMDFe()
        {
            // The old source is captured before it is replaced, so it can be disposed once the
            // grid no longer uses it.
            var oldSource = this.gridControl_MDFe.ItemsSource as DevExpress.Xpf.Data.InfiniteSource;
            var source = new DevExpress.Xpf.Data.InfiniteSource { ElementType = typeof(Entity.Movimento) };
            // Each search builds a new InfiniteSource and disposes the previous one; a single
            // Unloaded handler disposes the current source when the view unloads.
            this.Unloaded -= this.disposeGridSource;
            // Removing the handler before adding it keeps exactly one Unloaded handler, however
            // many searches are run.
            this.Unloaded += this.disposeGridSource;

            source.FetchRows += (o, e) =>
            {
                // Each request for a page is answered synchronously from FetchRows, passing on its
                // rows and its more-rows flag.
                var result1 = FetchRows(e);
                e.Result = result1.Rows; e.HasMoreRows = result1.HasMoreRows;
            };

            this.gridControl_MDFe.ItemsSource = source;
            // The old source is disposed only after the grid points at the new one, so the grid
            // never holds a disposed source.
            oldSource?.Dispose();
        }

        private void disposeGridSource(object sender, System.Windows.RoutedEventArgs e)
        {
            (this.gridControl_MDFe.ItemsSource as DevExpress.Xpf.Data.InfiniteSource)?.Dispose();
        }

        private DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            // The page size is the user's Linhas setting, and e.Skip is the offset of rows the
            // grid has already loaded.
            var listNotas = BLL.MovimentoBLL.listMDFe(e.Skip, Entity.Login.get.User.Linhas, this.dtmDataIN, this.dtmDataFN, this.intNotaInicial, this.intNotaFinal, customOrderBy(e));

            object[] list = listNotas.ToArray();
            // More rows are reported only when a page comes back full. For example, with Linhas
            // 50, a page of 50 asks for another page and a page of 37 stops. If the last page has
            // exactly 50 rows, one more fetch returns zero rows.
            return new DevExpress.Xpf.Data.FetchRowsResult(list, listNotas.Count == Entity.Login.get.User.Linhas, null);
        }

        private static string customOrderBy(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            // With no sort columns, an empty string is passed as the ordering.
            if (e.SortOrder.Length > 0)
            {
                string str = string.Empty;
                foreach (var element in e.SortOrder)
                {
                    var str2 = BLL.MovimentoBLL.getCustomOrderByMDFe(element.PropertyName);
                    // A comma goes only before the second and later terms. For example, sorting A
                    // ascending and then B descending gives "A' ASC, B' DESC", where A' and B' are
                    // the names returned by getCustomOrderByMDFe.
                    var virgula = string.IsNullOrEmpty(str) ? string.Empty : ", ";
                    str += element.Direction == System.ComponentModel.ListSortDirection.Ascending ? $"{virgula}{str2} ASC" : $"{virgula}{str2} DESC";
                }

                return str;
            }
            else
                return string.Empty;
        }
    }
}
