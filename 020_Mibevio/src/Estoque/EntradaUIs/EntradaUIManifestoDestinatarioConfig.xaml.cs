/*
 * Reads the stored manifest-recipient settings through ManifestoDestinatarioConfigBLL when the
 * window opens and shows GerarEntradaEfetiva in a checkbox. Confirm or F2 writes the checkbox
 * back, saves and closes, while Escape closes without saving.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity.Configs;
using BLL.Configs;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Lógica interna para EntradaUIManifestoDestinatarioConfig.xaml
    /// </summary>
    public partial class EntradaUIManifestoDestinatarioConfig : ThemedWindow
    {
        ManifestoDestinatarioConfig obj;
        public EntradaUIManifestoDestinatarioConfig()
        {
            InitializeComponent();
            obj = ManifestoDestinatarioConfigBLL.get();
            fillForm();

        }
        private void fillForm()
        {
            chkGerarEntradaEfetivada.IsChecked = obj.GerarEntradaEfetiva;

        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            saveForm();
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2)) { saveForm(); }
            else if (e.Key.Equals(Key.Escape)) { Close(); }
        }

        private void saveForm()
        {
            obj.GerarEntradaEfetiva = chkGerarEntradaEfetivada.IsChecked.Value;
            ManifestoDestinatarioConfigBLL.save(obj);
            // Closing comes after the save, so if the save throws, the window stays open with the
            // user's choice intact.
            Close();
        }
    }
}
