/*
 * Main menu that opens one import window per button. The constructor shows the version in the
 * status bar and loads bridge mode from the configuration into the login state. Each button
 * handler first refuses to go on while bridge mode is active, then opens its window without
 * blocking and writes any exception message to the status bar.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Core;
using Entity;
using System;
using Util;

namespace ImportarArquivoTexto
{
    public partial class PrincipalUI : ThemedWindow
    {
        public PrincipalUI()
        {
            InitializeComponent();
            bStatus.Content = "Versão: " + VersionMibeVio.version();
            // Every button handler reads this flag through validModoBridgeAtivo before opening a
            // window.
            Login.get.ModoBridge = Bridge_ConfigBLL.get(false).Ativado;
        }

        private void validModoBridgeAtivo()
        {
            // The thrown message is caught by the calling handler and shown in the status bar.
            if (Login.get.ModoBridge) throw new Util.Exceptions.ExceptionFP("Operação bloqueada no modo Bridge.");
        }

        private void btnProdutos_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                validModoBridgeAtivo();
                Import_ProdutoUI uI = new Import_ProdutoUI();
                uI.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        private void btnClientes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                validModoBridgeAtivo();
                // Creating the window runs its constructor, which starts a login session; an
                // exception there is caught below and shown in the status bar.
                Import_ClienteUI uI = new Import_ClienteUI();
                uI.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        private void btnRecebiveis_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                validModoBridgeAtivo();
                Import_RecebiveisUI uI = new Import_RecebiveisUI();
                uI.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        private void btnImpostos_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                validModoBridgeAtivo();
                ImportClasseImpostoUI uI = new ImportClasseImpostoUI();
                uI.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }
    }
}
