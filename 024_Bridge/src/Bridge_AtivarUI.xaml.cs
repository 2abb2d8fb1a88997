/*
 * Shows whether the stored Bridge configuration is activated, and lets the user switch it through
 * saveAtivacao. The caller in Bridge_ConfigUI reads selObject.Ativado once ShowDialog returns.
 */
using BLL.Configs;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using Util.Extensions;

namespace Bridge
{
    /// <summary>
    /// Switches this station's database into Bridge mode or out of it (Bridge_ConfigBLL.saveAtivacao);
    /// selObject holds the settings as they stand when the window closes.
    /// </summary>
    public partial class Bridge_AtivarUI : ThemedWindow
    {
        public Entity.Configs.Bridge_Config selObject;
        private readonly bool primeiroLogin;

        public Bridge_AtivarUI(bool primeiroLogin)
        {
            InitializeComponent();
            this.primeiroLogin = primeiroLogin;
            fillSituacao();
        }

        private void fillSituacao()
        {
            selObject = Bridge_ConfigBLL.get();
            // DataAtivacao is shown only when Ativado is true.
            lblSituacao.Text = selObject.Ativado ? "Modo bridge ativado em " + selObject.DataAtivacao.toStringDataHora() + "." : "Modo bridge desativado.";
            btnAtivar.Content = selObject.Ativado ? "Desativar" : "Ativar";
        }

        private void btnAtivar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passes the state loaded by the last fillSituacao, which is the state before this
                // click.
                Bridge_ConfigBLL.saveAtivacao(selObject.Ativado, primeiroLogin);
                // Reloads after saving so that selObject holds the saved state before the window
                // closes.
                fillSituacao();
                // Setting DialogResult closes a window opened with ShowDialog, so the reload has
                // to come first.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // On failure, DialogResult stays unset, the window stays open, and selObject keeps
                // the earlier state.
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}
