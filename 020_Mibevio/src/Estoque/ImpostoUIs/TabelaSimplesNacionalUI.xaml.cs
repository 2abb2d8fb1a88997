/*
 * Lists the brackets of one Simples Nacional annex in a grid. The annex box starts at 1, and each
 * change of its value reloads the grid through the change handler. A load error is shown in a
 * message box.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using System;
using System.Windows;

namespace MibeVio.Estoque.ImpostoUIs
{
    /// <summary>
    /// Shows the Simples Nacional brackets of the chosen annex (TabelaSimplesNacionalBLL.listByAnexo).
    /// </summary>
    public partial class TabelaSimplesNacionalUI : ThemedWindow
    {
        public TabelaSimplesNacionalUI()
        {
            InitializeComponent();
            txtAnexo.EditValue = 1;
        }

        private void txtAnexo_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // The grid is replaced only when the lookup succeeds, so on an error the previous
                // annex's rows stay shown.
                gridControl.ItemsSource = TabelaSimplesNacionalBLL.listByAnexo(txtAnexo.getIntValue());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}
