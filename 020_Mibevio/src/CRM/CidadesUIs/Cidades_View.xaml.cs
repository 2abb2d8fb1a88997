using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.CRM.CidadesUIs
{
    /// <summary>
    /// The list of cities (the IBGE table the registers pick from): search by text and delete.
    /// </summary>
    public partial class Cidades_View : UserControl
    {
        Principal winPai;
        string searchCriteria = string.Empty;

        public Cidades_View(Principal p)
        {
            InitializeComponent();
            winPai = p;
            updateGrid();
            txtBuscar.Focus();
        }

        public void updateGrid()
        {
            gridControl.ItemsSource = BLL.CidadesBLL.list(searchCriteria, "", 0, Login.get.User.Linhas);
        }

        Cidades selectedObject()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
            return gridControl.getSelectedItem<Cidades>();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Cliente_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }



        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Cidades obj = selectedObject();
                BLL.PermissionValidatorBLL.valPermissao(Tela.Cidades, TipoPermissionEnumerator.Excluir, null);
                if (WinUIMessageBox.Show(Window.GetWindow(this), String.Format("Cidade: {0} - UF: {1}", obj.Cidade, obj.UF), "Tem certeza que deseja remover este registro?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BLL.CidadesBLL.del(obj.Ide);
                    BLL.LogBLL.save(TipoPermissionEnumerator.Excluir, Tela.Cidades.logApagou(String.Format("Cidade: {0} - UF: {1}", obj.Cidade, obj.UF)), Tela.Cidades);
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void callBuscar()
        {
            searchCriteria = txtBuscar.Text ?? string.Empty;
            updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) callBuscar();
        }
    }
}
