/*
 * Edits, in memory, the list read from the movement: each add or remove changes autorizados and
 * then calls fillList, which writes the whole list back to the movement as one comma-joined string
 * and rebinds the list box, so the movement's field always matches what is shown.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Core;
using Entity;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Keeps the CNPJs/CPFs allowed to download the note's XML (the movement's
    /// AutorizadoDownloadXmlNfe, comma separated). The caller reads selMovimento back and saves it.
    /// </summary>
    public partial class SaidaUIAutorizadosDownloadXml : ThemedWindow
    {
        public Movimento selMovimento;
        private readonly List<string> autorizados;

        public SaidaUIAutorizadosDownloadXml(Movimento movimento)
        {
            InitializeComponent();
            selMovimento = movimento;
            autorizados = selMovimento.getAutorizadoDownloadXml;
            // This first fillList rewrites AutorizadoDownloadXmlNfe from the list at once, before
            // any edit is made.
            fillList();
        }

        private void fillList()
        {
            selMovimento.AutorizadoDownloadXmlNfe = string.Join(",", autorizados);
            // List<T> raises no change notifications, so ItemsSource is cleared first to make the
            // list box read the same instance again.
            lstAutorizados.ItemsSource = null;
            lstAutorizados.ItemsSource = autorizados;
        }

        private void btnAdicionar_Click(object sender, RoutedEventArgs e)
        {
            // The length check applies to the text after removeCaracteresEspeciais; any length
            // other than 11 or 14 only shows the message and keeps the text.
            string documento = txtCnpjCpf.Text.removeCaracteresEspeciais();
            lblStatus.Text = string.Empty;
            if (documento.Length != 11 && documento.Length != 14)
                lblStatus.Text = "Informe um CNPJ ou CPF válido";
            else if (!autorizados.Contains(documento))
            {
                // Reached only for a document not yet listed; a duplicate is silently ignored and
                // stays in the text box.
                autorizados.Add(documento);
                txtCnpjCpf.Text = string.Empty;
                fillList();
            }
        }

        private void btnRemover_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the click does nothing.
            if (lstAutorizados.SelectedItem is string documento)
            {
                autorizados.Remove(documento);
                fillList();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
