using DevExpress.Xpf.Core;
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Configuracoes.ImpressaoUIs
{
    /// <summary>
    /// Picks one of the printers installed on this machine, the machine's default first selected;
    /// the printer's name is read back from selObj and the dialog answers true once one is chosen.
    /// </summary>
    public partial class ImpressoraUI_Search : DXWindow, IDisposable
    {
        public string selObj { get; private set; } = string.Empty;

        public ImpressoraUI_Search()
        {
            InitializeComponent();
            lstImpressoras.ItemsSource = PrinterSettings.InstalledPrinters.Cast<string>().ToList();
            lstImpressoras.SelectedItem = new PrinterSettings().PrinterName;
            lstImpressoras.Focus();
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        public void Dispose()
        {
        }

        void selecionar()
        {
            if (lstImpressoras.SelectedItem == null)
            {
                bStatus.Content = "Selecione uma impressora.";
                return;
            }
            selObj = lstImpressoras.SelectedItem.ToString();
            DialogResult = true;
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => selecionar();

        private void lstImpressoras_MouseDoubleClick(object sender, MouseButtonEventArgs e) => selecionar();

        private void lstImpressoras_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) selecionar();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
