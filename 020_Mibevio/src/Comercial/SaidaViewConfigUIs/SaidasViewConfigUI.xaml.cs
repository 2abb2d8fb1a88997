/*
 * Loads the saved options into the form when the window opens and, on save, writes the check box
 * into that same loaded object before saving it, so fields the form does not show keep their
 * loaded values.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;

namespace MibeVio.Comercial.SaidaViewConfigUIs
{
    /// <summary>
    /// Display options of the sales view (Saidas_View), read and saved through
    /// SaidasViewConfigBLL; they apply when the view is opened again.
    /// </summary>
    public partial class SaidasViewConfigUI : ThemedWindow
    {
        /// <summary>
        /// If SaidasViewConfigBLL.get throws, config stays this default instance, and a later save
        /// writes it with only the check box value set.
        /// </summary>
        SaidasViewConfig config = new SaidasViewConfig();

        public SaidasViewConfigUI()
        {
            InitializeComponent();
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            fillForm();
        }

        void fillForm()
        {
            try
            {
                config = SaidasViewConfigBLL.get();
                chkExibirSituacaoENumeroOS.IsChecked = config.ExibirSituacaoENumeroOS;
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        void saveForm()
        {
            try
            {
                // IsChecked is a nullable bool; comparing with true turns an unset state into
                // false.
                config.ExibirSituacaoENumeroOS = chkExibirSituacaoENumeroOS.IsChecked == true;
                SaidasViewConfigBLL.saveTransaction(config);
                // The window closes only after a successful save; on an exception it stays open
                // with the message in bStatus.
                MessageBox.Show("Para que as configurações sejam aplicadas feche e abra a tela novamente");
                Close();
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e) => saveForm();

        /// <summary>
        /// F2 saves like the button; Escape closes without saving.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                saveForm();
            else if (e.Key.Equals(Key.Escape))
                this.Close();
        }
    }
}
