/*
 * Helps the user check an XML document on a public validator page for NF-e or MDF-e, chosen by the
 * constructor flag. On opening, the window copies the XML to the clipboard and loads the page in
 * the embedded browser, where the user pastes it. Toolbar items and the F2, F5 and F6 keys repeat
 * the copy, copy and reload the page, or open the page in an external browser; Escape closes the
 * window. Errors from the clipboard or navigation are shown in the status bar.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Diagnostics;
using DevExpress.Xpf.Core;

using Entity;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interaction logic for SaidaUI_WebValidador.xaml
    /// </summary>
    public partial class SaidaUI_WebValidador
    {

        System.Net.WebClient client = new System.Net.WebClient();
        private Boolean nfeXml = false;
        /// <summary>
        /// Computed on each read from nfeXml: true gives the NF-e validator and false gives the
        /// MDF-e validator.
        /// </summary>
        string URL { get { return (nfeXml ? "https://www.sefaz.rs.gov.br/NFE/NFE-VAL.aspx" : "https://dfe-portal.svrs.rs.gov.br/MDFE/ValidadorXML"); } }

        private string XML = string.Empty;

        public SaidaUI_WebValidador(Boolean xmlNfe, string xml)
        {
            InitializeComponent();


            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());

            // Placeholder text shown until the page requested by abrirSite loads.
            Browser.NavigateToString("Aguarde...");

            XML = xml;

            // Must be set before abrirSite, because URL reads this flag.
            nfeXml = xmlNfe;

            abrirSite();
        }

        public void setTitle(String title)
        {
            this.Title = title;
        }

        private void abrirSite()
        {

            try
            {

                // The copy comes first, so a clipboard failure skips navigation and only the
                // status message appears.
                BLL.CommonBLL.enviarClipboard(XML);

                Browser.Navigate(URL);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biAbrir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            abrirSite();
        }

        private void biCopiaXML_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {

            try
            {
                BLL.CommonBLL.enviarClipboard(XML);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biFechar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            Close();
        }


        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void abrirNavegador()
        {
            // Holding either Shift key forces Internet Explorer; otherwise the URL is handed to
            // Process.Start to open with the system's default handler.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                Process.Start("IEXPLORE.EXE", URL);
            }
            else
            {
                Process.Start(URL);
            }
        }

        private void biAbrirNavegador_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            abrirNavegador();                    
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // F2 only copies the XML again, while F5 copies it and reloads the page;
                // exceptions from any key action, including opening an external browser with F6,
                // land in the status bar.
                if (e.Key.Equals(Key.F2))
                {
                    BLL.CommonBLL.enviarClipboard(XML);
                }
                else if (e.Key.Equals(Key.F5))
                {
                    abrirSite();
                }
                else if (e.Key.Equals(Key.F6))
                {
                    abrirNavegador();
                }
                else if (e.Key.Equals(Key.Escape))
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
