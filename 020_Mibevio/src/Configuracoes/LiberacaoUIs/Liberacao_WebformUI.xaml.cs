/*
 * Shows a page from a URL in an embedded browser, with buttons to print it, send the payment slip
 * by e-mail, or open the URL outside the application. The URL is stored by the constructor and
 * only loaded when the window's Loaded event fires.
 */
using System.Windows;
using DevExpress.Xpf.Ribbon;
using Entity;
using System;
using mshtml;
using System.Diagnostics;
using Util.Exceptions;
using System.Windows.Input;

namespace MibeVio.Configuracoes.LiberacaoUIs
{
    public partial class Liberacao_WebformUI : DXRibbonWindow
    {
        private string strURL;

        public Liberacao_WebformUI(string url)
        {
            InitializeComponent();
            this.Resources = (ResourceDictionary)Resources["subWindowResources"];

            strURL = url;
        }

        public void setTitle(string title)
        {
            this.Title = title;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Browser.Navigate(strURL);
        }

        #region EVENTS

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            IHTMLDocument2 doc = Browser.Document as IHTMLDocument2;
            // Passing true asks MSHTML to show the print dialog rather than printing directly.
            doc.execCommand("Print", true, null);
        }

        private void btnEnviarEmail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Liberacao_EnviaEmailUI frmEnviaEmail = new Liberacao_EnviaEmailUI();
                frmEnviaEmail.Owner = this;
                // Blocks until the e-mail window closes; that window sends the slip through its
                // own call and does not use strURL.
                frmEnviaEmail.ShowDialog();
            }
            catch (ExceptionFP Ex) { bStatus.Content = Ex.getExceptionMessage(); }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.getExceptionMessage());
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnAbrirBrowserDefault_Click(object sender, RoutedEventArgs e)
        {
            // Holding either Shift key forces Internet Explorer; otherwise the shell opens the URL
            // with its default handler.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                Process.Start("IEXPLORE.EXE", strURL);
            else
                Process.Start(strURL);
        }
        #endregion EVENTS
    }
}
