using BLL.Configs;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System.Windows;
using Util.Exceptions;

namespace SPED
{
    /// <summary>
    /// The SPED settings kept in SPED_Config besides the path, the date filters and the CFOP/CST
    /// mapping (which have their own screens). DialogResult is true once they are saved.
    /// </summary>
    public partial class SPED_ConfigUI : ThemedWindow
    {
        private SPED_Config config = SPED_ConfigBLL.get();

        public SPED_ConfigUI()
        {
            InitializeComponent();

            this.txtOperacaoPadrao.EditValue = config.OperacaoPadrao;
            this.txtClassificacaoContribuinteIpi.EditValue = config.ClassificacaoContribuinteIpi;
            this.chkApropriarCreditoIcmsSt.IsChecked = config.ApropriarCreditoIcmsSt;
            this.chkApropriarCreditoIpi.IsChecked = config.ApropriarCreditoIpi;
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                config.OperacaoPadrao = this.txtOperacaoPadrao.getIntValue();
                config.ClassificacaoContribuinteIpi = this.txtClassificacaoContribuinteIpi.getIntValue();
                config.ApropriarCreditoIcmsSt = this.chkApropriarCreditoIcmsSt.IsChecked.GetValueOrDefault();
                config.ApropriarCreditoIpi = this.chkApropriarCreditoIpi.IsChecked.GetValueOrDefault();

                SPED_ConfigBLL.save(config);

                this.DialogResult = true;
            }
            catch (ExceptionFP ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
