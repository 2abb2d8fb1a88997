/*
 * Imports units of measure from the lines UnidadeMedidaBLL.GetCSV returns. Each line goes to
 * importUnidade together with the fractional-quantity check box.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using Entity;

namespace MibeVio.Estoque.UnidadesUI
{
    /// <summary>
    /// Imports the published list of units (UnidadeMedidaBLL.GetCSV), one unit a line, through
    /// UnidadeMedidaBLL.importUnidade.
    /// </summary>
    public partial class UnidadeUI_Import : ThemedWindow
    {
        public UnidadeUI_Import()
        {
            InitializeComponent();
        }

        private void biImportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                string[] linhas = UnidadeMedidaBLL.GetCSV();
                foreach (string linha in linhas)
                    UnidadeMedidaBLL.importUnidade(linha, chkFracionados.IsChecked == true);
                // The count is the number of lines returned, not a number reported by
                // importUnidade. An exception on any line stops the loop and skips this message.
                bStatus.Content = linhas.Length + " unidades importadas.";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}
