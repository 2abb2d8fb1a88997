/*
 * Reads the country lines from PaisBLL.GetCSV and hands each line, in order, to
 * PaisBLL.importPais. The window then reports how many lines were read.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using Util.Extensions;

namespace MibeVio.CRM.PaisesUIs
{
    /// <summary>
    /// Imports the country table: each line of the published file goes through PaisBLL.importPais.
    /// </summary>
    public partial class PaisUI_Import : ThemedWindow
    {
        public PaisUI_Import()
        {
            App.valCurrentUserActive();
            InitializeComponent();
            // Throws from the constructor, so a user without write permission on Pais never gets
            // the window.
            PermissionValidatorBLL.valPermissao(Tela.Pais, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
        }

        private void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button is disabled to block a second import while this one runs.
                btnImportar.IsEnabled = false;
                string[] linhas = PaisBLL.GetCSV();
                foreach (string linha in linhas)
                    PaisBLL.importPais(linha);
                // The count is the number of lines read. An exception on any line stops the loop,
                // and the message is shown instead of the count.
                lblStatus.Text = "Importação concluída: " + linhas.Length + " linhas lidas.";
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.getExceptionMessage();
            }
            finally
            {
                // Runs on success and on failure, so the button is always re-enabled.
                btnImportar.IsEnabled = true;
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
