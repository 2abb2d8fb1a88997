/*
 * Shows boleto HTML in a browser control and lets the user print it or open the e-mail window.
 * Each constructor stores the HTML, and it is rendered only when the window loads. Which
 * constructor was used decides what the e-mail button sends: a Movimento, a Financeiro_Conta, or
 * nothing, since the HTML-only constructor hides that button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Entity;
using DevExpress.Xpf.Ribbon;
using Util.Extensions;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Interaction logic for SaidaUI_Boletos.xaml
    /// </summary>
    public partial class SaidaUI_Boletos : DXRibbonWindow
    {
        /// <summary>
        /// Stays empty unless a constructor fills this or fin; btnEnviarEmail_Click tests their Ide
        /// to tell which one it was.
        /// </summary>
        private Movimento mov = new Movimento();
        private Financeiro_Conta fin = new Financeiro_Conta();
        /// <summary>
        /// Raw HTML, rendered by Window_Loaded.
        /// </summary>
        private string boletos;

        public SaidaUI_Boletos(Movimento o, string htmlBoletos)
        {
            this.InitializeComponent();
            // Swaps the window's resources for the dictionary stored under subWindowResources,
            // looked up in the resources InitializeComponent has just loaded.
            this.Resources = (ResourceDictionary)this.Resources["subWindowResources"];

            mov = o;
            boletos = htmlBoletos;
        }

        public SaidaUI_Boletos(Financeiro_Conta obj, string htmlBoletos)
        {
            this.InitializeComponent();
            this.Resources = (ResourceDictionary)this.Resources["subWindowResources"];

            fin = obj;
            boletos = htmlBoletos;
        }

        public SaidaUI_Boletos(string htmlBoletos)
        {
            this.InitializeComponent();
            this.Resources = (ResourceDictionary)this.Resources["subWindowResources"];

            btnEnviarEmail.Visibility = Visibility.Collapsed;

            boletos = htmlBoletos;
        }

        public void setTitle(string title)
        {
            this.Title = title;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Browser.NavigateToString(boletos);
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            // Document is null until navigation finishes, so Print does nothing if pressed
            // before the page loads.
            mshtml.IHTMLDocument2 doc = Browser.Document as mshtml.IHTMLDocument2;
            if (doc == null)
                return;
            // Runs the browser's own Print command with its dialog shown.
            doc.execCommand("Print", true, null);
        }

        private void btnEnviarEmail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A movement takes precedence over a financial account. If neither has an Ide, the
                // click does nothing.
                if (mov.Ide.isNotEmpty())
                {
                    SaidaUI_Enviar_EmailBoleto enviarEmail = new SaidaUI_Enviar_EmailBoleto(mov);
                    enviarEmail.ShowDialog();
                }
                else if (fin.Ide.isNotEmpty())
                {
                    SaidaUI_Enviar_EmailBoleto enviarEmail = new SaidaUI_Enviar_EmailBoleto(fin);
                    enviarEmail.ShowDialog();
                }
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                // Business errors go to the status bar; any other exception gets a message box.
                bStatus.Content = ex.Message;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
