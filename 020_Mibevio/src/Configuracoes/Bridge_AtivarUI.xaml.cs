using BLL.Configs;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System;
using System.Windows;

namespace MibeVio.Configuracoes
{
    /// <summary>
    /// Turns the bridge mode on or off (Bridge_ConfigBLL.saveAtivacao) and shows since when; the
    /// settings as they end up are read back from selObject. primeiroLogin is handed on to
    /// saveAtivacao, which then writes no user log entry.
    /// </summary>
    public partial class Bridge_AtivarUI : DXWindow
    {
        public Bridge_Config selObject { get; private set; }
        readonly bool primeiroLogin;

        public Bridge_AtivarUI(bool primeiroLogin)
        {
            InitializeComponent();
            this.primeiroLogin = primeiroLogin;
            fillForm();
        }

        void fillForm()
        {
            selObject = Bridge_ConfigBLL.get();
            lblSituacao.Text = selObject.Ativado ? "Bridge ativado desde " + selObject.DataAtivacao.ToString("g") : "Bridge desativado";
            btnAtivar.Content = selObject.Ativado ? "Desativar" : "Ativar";
        }

        private void btnAtivar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Bridge_ConfigBLL.saveAtivacao(selObject.Ativado, primeiroLogin);
                fillForm();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
