using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.CRM.CidadesUIs
{
    /// <summary>
    /// Picks one city: the list starts filtered by the text passed in, and the chosen one
    /// is read back from selObj (empty when the window closes without a choice).
    /// </summary>
    public partial class CidadesSearch : DXWindow, IDisposable
    {
        public Cidades selObj { get; private set; } = new Cidades();
        string searchCriteria = string.Empty;

        public CidadesSearch(string filtro)
        {
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            txtBuscar.Text = filtro;
            txtBuscar.Focus();
            callBuscar();
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        public void Dispose()
        {
        }

        private void callBuscar()
        {
            searchCriteria = txtBuscar.Text ?? string.Empty;
            gridControl.ItemsSource = BLL.CidadesBLL.list(searchCriteria, "", 0, Login.get.User.Linhas);
        }

        private void selectedRowDataGrid()
        {
            try
            {
                if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro");
                selObj = gridControl.getSelectedItem<Cidades>();
                DialogResult = true;
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) callBuscar();
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) selectedRowDataGrid();
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => selectedRowDataGrid();

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => selectedRowDataGrid();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
