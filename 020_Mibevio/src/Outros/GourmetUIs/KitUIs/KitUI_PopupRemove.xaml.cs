using DevExpress.Xpf.Core;
using Entity;
using System.Windows;

namespace MibeVio.Outros.GourmetUIs.KitUIs
{
    /// <summary>
    /// Asks which line of the kit to remove: the classification's line and the add-on's line
    /// within it, read back once the dialog answers true.
    /// </summary>
    public partial class KitUI_PopupRemove : DXWindow
    {
        public int ClassificacaoLinha { get; private set; }
        public int AdicionalLinha { get; private set; }

        public KitUI_PopupRemove()
        {
            InitializeComponent();
            txtClassificacaoLinha.Focus();
        }

        private void btnRemover_Click(object sender, RoutedEventArgs e)
        {
            ClassificacaoLinha = txtClassificacaoLinha.getIntValue();
            AdicionalLinha = txtAdicionalLinha.getIntValue();
            DialogResult = true;
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => DialogResult = false;
    }
}
