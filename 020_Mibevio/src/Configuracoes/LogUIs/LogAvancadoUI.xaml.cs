/*
 * Shows log entries for the item whose Guid and name are passed in, in a paged grid filtered by
 * branch, employee, description and date range. updateGrid copies the filter controls into static
 * fields and binds a new InfiniteSource whose static FetchRows reads them for each page from
 * LogBLL.listLogAvancado. Because those fields are static, every open instance shares them, so a
 * search or new window changes what another instance's later page fetches return. Branch and
 * employee come from a typed code resolved on lost focus, or from a modal search opened by Down or
 * a button.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Util.Collections;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.Configuracoes.LogUIs
{
    /// <summary>
    /// Interação lógica para LogAvancadoUI.xaml
    /// </summary>
    public partial class LogAvancadoUI : ThemedWindow
    {
        /// <summary>
        /// Current branch filter; a new Filial stands for no selection, shown as an empty box while
        /// its Codigo is zero.
        /// </summary>
        private Filial selFilial = new Filial();
        private Funcionario selFuncionario = new Funcionario();

        /// <summary>
        /// Static so the static FetchRows can read them; only updateGrid writes them, plus the
        /// constructor for Identificador.
        /// </summary>
        private static DateRangeVr DateRange = new DateRangeVr();
        private static int Filial = 0;
        private static Guid Identificador = Guid.Empty;
        private static Guid FuncionarioIde = Guid.Empty;
        private static string Descricao = string.Empty;


        public LogAvancadoUI(Guid identificador, string nomeItem)
        {
            InitializeComponent();
            App.valCurrentUserActive(Login.@get.TipoSerial);
            // User and permission checks run after InitializeComponent but before any data is
            // loaded.
            PermissionValidatorBLL.valPermissao(Tela.LogAvancado, TipoPermissionEnumerator.Permitir);

            Identificador = identificador;

            // The grid loads at once only for a non-empty Guid; otherwise it waits for the view
            // button.
            if (Identificador.isNotEmpty())
                this.updateGrid();

            this.lblTitulo.Content = nomeItem;
        }

        private void updateGrid()
        {
            this.bStatus.Content = string.Empty;
            Filial = selFilial.Codigo;
            FuncionarioIde = selFuncionario.Ide;
            Descricao = txtDescricao.getStringValue();
            DateRange = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());

            var oldSource = this.gridControl.ItemsSource as DevExpress.Xpf.Data.InfiniteSource;
            var source = new DevExpress.Xpf.Data.InfiniteSource { ElementType = typeof(Log) };
            // The previous source is disposed on each search, and the current one is disposed
            // when the window unloads.
            this.Unloaded -= disposeSource;
            // Removing first stops repeated searches from stacking Unloaded subscriptions; the one
            // handler disposes whichever source is bound at unload.
            this.Unloaded += disposeSource;
            // Each synchronous fetch copies the rows and has-more flag from FetchRows into the
            // event args.
            source.FetchRows += (o, e) => { var r = FetchRows(e); e.Result = r.Rows; e.HasMoreRows = r.HasMoreRows; };
            this.gridControl.ItemsSource = source;
            oldSource?.Dispose();
        }

        private void disposeSource(object sender, RoutedEventArgs e) => (this.gridControl.ItemsSource as DevExpress.Xpf.Data.InfiniteSource)?.Dispose();

        private void btnVisualizar_Click(object sender, RoutedEventArgs e) => updateGrid();

        private static DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            List<Log> issues = LogBLL.listLogAvancado(DateRange, Filial, FuncionarioIde, Descricao, Identificador, e.Skip, Login.@get.User.Linhas, null);
            object[] r = issues.ToArray();
            // A page whose count equals the user's Linhas signals more rows; a shorter page ends
            // paging.
            return new DevExpress.Xpf.Data.FetchRowsResult(r, issues.Count.Equals(Login.@get.User.Linhas));
        }

        #region Filial
        private void callFilialSearch(string start_filtro)
        {
            // The modal search starts from the typed text; its selection then replaces selFilial,
            // and the using block disposes the window.
            using (FilialUI_Search win = new FilialUI_Search(start_filtro))
            {
                win.ShowDialog();
                this.selFilial = win.filialSelected;
                this.fillFilial();
            }
        }

        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                this.callFilialSearch(this.txtFilial.DisplayText);
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;

            // A typed code is looked up by number; an empty box resets to a new Filial.
            if (this.txtFilial.DisplayText.isNotEmpty())
                this.selFilial = FilialBLL.get(this.txtFilial.getIntValue(), false);
            else
                this.selFilial = new Filial();

            this.fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e) => this.callFilialSearch(this.txtFilial.DisplayText);

        private void fillFilial()
        {
            this.txtFilial.EditValue = this.selFilial.Codigo.ToString();
            this.lblFilial__Nome.Label = this.selFilial.Nome;

            // Codigo zero means nothing is selected, so the box is cleared instead of showing 0.
            if (this.selFilial.Codigo.isZero())
                this.txtFilial.EditValue = string.Empty;
        }
        #endregion

        #region Vendedor
        private void fillVendedor()
        {
            this.txtVendedor.EditValue = this.selFuncionario.Codigo.ToString();
            this.lblVendedor__Nome.Label = this.selFuncionario.Nome;

            if (this.selFuncionario.Codigo.isZero())
                this.txtVendedor.EditValue = string.Empty;
        }

        private void callSearchVendedor(string start_filtro)
        {
            using (FuncionarioUIs.FuncionarioUI_Search win = new FuncionarioUIs.FuncionarioUI_Search(start_filtro))
            {
                win.ShowDialog();
                // The search window's selectedObject replaces the employee, then the code box and
                // name label are refreshed.
                this.selFuncionario = win.selectedObject;
                this.fillVendedor();
            }
        }

        private void txtVendedor_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                this.callSearchVendedor(this.txtVendedor.DisplayText);
        }

        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same pattern as the branch box, using FuncionarioBLL.get with the typed code; unlike
            // the branch box, bStatus is not cleared here.
            if (this.txtVendedor.DisplayText.isNotEmpty())
                this.selFuncionario = FuncionarioBLL.get(this.txtVendedor.getIntValue());
            else
                this.selFuncionario = new Funcionario();

            this.fillVendedor();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e) => this.callSearchVendedor(this.txtVendedor.DisplayText);
        #endregion
    }
}
