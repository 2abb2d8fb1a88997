/*
 * Edits the Monitor Delivery settings. The window loads the stored configuration into its
 * controls, and saving copies the control values back into that same object, stores it and closes
 * with DialogResult set to true. F2 saves, and Escape closes with DialogResult set to false.
 * Changes take effect only after Monitor Delivery restarts, as the message shown after saving
 * tells the user.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity;
using BLL.Configs;

namespace MibeVio.Estoque.TransporteUIs.MonitorDeliveryUIs {
    public partial class MonitorDelivery_ConfigUI : DXWindow, IDisposable {
        public Entity.Configs.MonitorDeliveryConfig config = new Entity.Configs.MonitorDeliveryConfig();

        public void Dispose() { }

        #region INIT
        public MonitorDelivery_ConfigUI() { initializeWindow(); }

        void initializeWindow() {
            InitializeComponent();
            // Uses the theme stored for the logged-in user.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            fillConfigs();
        }

        void fillConfigs() {
            // The loaded object is kept, so callSalvar updates and saves it and any fields this
            // window does not show are carried over.
            config = MonitorDeliveryConfigBLL.get();
            txtIntervaloSegundos.EditValue = config.IntervaloSegundos;
            chkOcultarRecebiveis.IsChecked = config.OcultarRecebiveis;
            chkDesabilitarAvisoSonoro.IsChecked = config.DesabilitarAvisoSonoro;
            chkConfirmarIntegracaoAutomatico.IsChecked = config.ConfirmarIntegracaoAutomatico;
        }
        #endregion

        #region INTERFACE
        private void DXWindow_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key == Key.F2) callSalvar();
            else if (e.Key == Key.Escape) callFechar();
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e) => callSalvar();
        void callSalvar() {
            try {
                config.IntervaloSegundos = txtIntervaloSegundos.getIntValue();
                // IsChecked is a bool?, so the cast throws if a checkbox is in its null
                // indeterminate state; the catch then shows the message and nothing is saved.
                config.OcultarRecebiveis = (bool)chkOcultarRecebiveis.IsChecked;
                config.DesabilitarAvisoSonoro = (bool)chkDesabilitarAvisoSonoro.IsChecked;
                config.ConfirmarIntegracaoAutomatico = (bool)chkConfirmarIntegracaoAutomatico.IsChecked;

                MonitorDeliveryConfigBLL.save(config);
                MessageBox.Show("Reinicie o Monitor Delivery para que as alterações tenham efeito.");
                DialogResult = true;
                Close();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => callFechar();
        void callFechar() {
            DialogResult = false;
            Close();
        }
        #endregion
    }
}
