/*
 * Lets a user view and edit the settings held in one CliForConfig object. The constructor applies
 * the user's theme, builds the controls, checks access permission and logs the access. fillForm
 * then copies the stored config into the check boxes, text fields and combo. saveForm writes the
 * controls back onto that same loaded object, passes it to the BLL to persist and then closes. The
 * confirm button and F2 save, while cancel and Escape close without saving, and changes take
 * effect only when the screen is reopened.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace MibeVio.CRM
{
    /// <summary>
    /// Interaction logic for ClienteUI_Config.xaml
    /// </summary>
    public partial class ClienteUI_Config : DXWindow
    {
        /// <summary>
        /// Holds the loaded config between fillForm and saveForm; saving updates this instance
        /// rather than a new one, so any property without a control here keeps the value that was
        /// read.
        /// </summary>
        private CliForConfig configTela = new CliForConfig();

        public ClienteUI_Config()
        {
            //Aplica o tema da propriedade de cor
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();

            // Runs after InitializeComponent but before any data is loaded; if the validation
            // throws, construction stops and neither the log entry nor fillForm runs.
            BLL.PermissionValidatorBLL.valPermissao(Tela.CliForConfig, TipoPermissionEnumerator.Acessar);
            BLL.LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.CliForConfig.logAcessou(), Tela.CliForConfig);

            fillForm();
        }

        private void fillForm()
        {
            // The fetched object replaces the default instance created with the field, and
            // saveForm later mutates this same reference.
            configTela = BLL.Configs.CliForConfigBLL.get();
            chkObrigatorioFantasia.IsChecked = configTela.ObrigatorioFantasia;
            chkObrigatorioEnderecoAndNumero.IsChecked = configTela.ObrigatorioEnderecoAndNumero;
            chkObrigatorioComplemento.IsChecked = configTela.ObrigatorioComplemento;
            chkObrigatorioBairro.IsChecked = configTela.ObrigatorioBairro;
            chkObrigatorioReferencia.IsChecked = configTela.ObrigatorioReferencia;
            chkObrigatorioCidade.IsChecked = configTela.ObrigatorioCidade;
            chkObrigatorioUf.IsChecked = configTela.ObrigatorioUf;
            chkObrigatorioCep.IsChecked = configTela.ObrigatorioCep;
            chkObrigatorioCpfOrCnpj.IsChecked = configTela.ObrigatorioCpfOrCnpj;
            // The Rg check box is tied to ObrigatorioInscricao rather than a property of its own,
            // and saveForm maps it back the same way.
            chkObrigatorioRg.IsChecked = configTela.ObrigatorioInscricao;
            chkObrigatorioSexo.IsChecked = configTela.ObrigatorioSexo;
            chkObrigatorioTelefone.IsChecked = configTela.ObrigatorioTelefone;
            chkObrigatorioEmail.IsChecked = configTela.ObrigatorioEmail;
            chkObrigatorioContato.IsChecked = configTela.ObrigatorioContato;
            chkObrigatorioNascimento.IsChecked = configTela.ObrigatorioNascimento;
            chkObrigatorioCelular.IsChecked = configTela.ObrigatorioCelular;
            chkObrigatorioDiaBase.IsChecked = configTela.ObrigatorioDiaBase;
            chkObrigatorioLimiteCredito.IsChecked = configTela.ObrigatorioLimiteCredito;
            txtValidadeConsultaSpc.EditValue = configTela.ValidadeConsultaSpc;
            txtPercentualSalario.EditValue = configTela.PercentualSalario;
            chkObrigatorioInformacoesSpc.IsChecked = configTela.ObrigatorioInformacoesSpc;
            chkReceituario.IsChecked = configTela.HabilitarReceituario;
            // The combo is positioned from the stored string, and saveForm reads it back with
            // getStringValue.
            cbeFisicaJuridica.selectIndexFromStringValue(configTela.PadraoFisicaJuridica);
            chkPermiteCnpjRepetido.IsChecked = configTela.PermiteCnpjRepetido;
            chkReceituarioHabilitarPreenchimentoAutomatico.IsChecked = configTela.ReceituarioHabilitarPreenchimentoAutomatico;
            chkBloquearGeradorCodigo.IsChecked = configTela.BloquearGeradorCodigo;
            chkSempreSolicitaContato.IsChecked = configTela.SolicitaContatoSaida;
            chkObrigatorioComissao.IsChecked = configTela.ObrigatorioPreenchimentoComissao;
            chkUtilizaMascaraDddParaFone1.IsChecked = configTela.UtilizaMascaraDddParaFone1;
            txtLimiteCreditoPadrao.EditValue = configTela.LimiteCreditoPadrao;
            // The default credit limit is editable only when the negative permission check returns
            // true; when the field is disabled, its loaded value is still written back on save.
            txtLimiteCreditoPadrao.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPodeAlterarLimite);
        }

        private void saveForm()
        {
            try
            {
                // IsChecked is a nullable bool, so .Value throws if a box is left indeterminate;
                // the catch then shows the message, and the save call is never reached.
                configTela.ObrigatorioFantasia = chkObrigatorioFantasia.IsChecked.Value;
                configTela.ObrigatorioEnderecoAndNumero = chkObrigatorioEnderecoAndNumero.IsChecked.Value;
                configTela.ObrigatorioComplemento = chkObrigatorioComplemento.IsChecked.Value;
                configTela.ObrigatorioBairro = chkObrigatorioBairro.IsChecked.Value;
                configTela.ObrigatorioReferencia = chkObrigatorioReferencia.IsChecked.Value;
                configTela.ObrigatorioCidade = chkObrigatorioCidade.IsChecked.Value;
                configTela.ObrigatorioUf = chkObrigatorioUf.IsChecked.Value;
                configTela.ObrigatorioCep = chkObrigatorioCep.IsChecked.Value;
                configTela.ObrigatorioCpfOrCnpj = chkObrigatorioCpfOrCnpj.IsChecked.Value;
                configTela.ObrigatorioInscricao = chkObrigatorioRg.IsChecked.Value;
                configTela.ObrigatorioSexo = chkObrigatorioSexo.IsChecked.Value;
                configTela.ObrigatorioTelefone = chkObrigatorioTelefone.IsChecked.Value;
                configTela.ObrigatorioEmail = chkObrigatorioEmail.IsChecked.Value;
                configTela.ObrigatorioContato = chkObrigatorioContato.IsChecked.Value;
                configTela.ObrigatorioNascimento = chkObrigatorioNascimento.IsChecked.Value;
                configTela.ObrigatorioCelular = chkObrigatorioCelular.IsChecked.Value;
                configTela.ObrigatorioDiaBase = chkObrigatorioDiaBase.IsChecked.Value;
                configTela.ObrigatorioLimiteCredito = chkObrigatorioLimiteCredito.IsChecked.Value;
                // Numeric fields are read back from their Text, while fillForm set them through
                // EditValue.
                configTela.ValidadeConsultaSpc = txtValidadeConsultaSpc.Text.toInt();
                configTela.ObrigatorioInformacoesSpc = chkObrigatorioInformacoesSpc.IsChecked.Value;
                configTela.PercentualSalario = txtPercentualSalario.Text.toInt();
                configTela.ObrigatorioInformacoesSpc = chkObrigatorioInformacoesSpc.IsChecked.Value;
                configTela.HabilitarReceituario = chkReceituario.IsChecked.Value;
                configTela.PadraoFisicaJuridica = cbeFisicaJuridica.getStringValue();
                configTela.PermiteCnpjRepetido = chkPermiteCnpjRepetido.IsChecked.Value;
                configTela.ReceituarioHabilitarPreenchimentoAutomatico = chkReceituarioHabilitarPreenchimentoAutomatico.IsChecked.Value;
                configTela.BloquearGeradorCodigo = chkBloquearGeradorCodigo.IsChecked.Value;
                configTela.SolicitaContatoSaida = chkSempreSolicitaContato.IsChecked.Value;
                configTela.ObrigatorioPreenchimentoComissao = chkObrigatorioComissao.IsChecked.Value;
                configTela.UtilizaMascaraDddParaFone1 = chkUtilizaMascaraDddParaFone1.IsChecked.Value;
                configTela.LimiteCreditoPadrao = txtLimiteCreditoPadrao.getDecimalValue();

                // Persistence happens only after every control has been read; an exception from
                // save also lands in the status label and keeps the window open.
                BLL.Configs.CliForConfigBLL.save(configTela);

                // The window closes only after a successful save, and the message tells the user
                // to reopen the screen for the settings to apply.
                MessageBox.Show("Para que as configurações sejam aplicadas feche e abra a tela novamente");
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => saveForm();

        private void btnCancelar_Click(object sender, RoutedEventArgs e) => Close();

        /// <summary>
        /// Handled on KeyUp for the whole window: F2 acts as Confirmar, and Escape acts as Cancelar
        /// and discards unsaved edits.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                saveForm();
            else if (e.Key.Equals(Key.Escape))
                Close();
        }
    }
}
