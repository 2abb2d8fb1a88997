/*
 * Edits and saves the stock-count screen's default settings. The constructor checks the user's
 * access permission, logs the access, loads the stored count configuration and then fills the form
 * from it. The form shows the enum-based default options, two flags and a price table picker.
 * Saving copies every control back into the same config object, persists it and closes the window;
 * a failure leaves the window open with the error in the status bar.
 */
using BLL;
using BLL.Configs;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System; 
using System.Linq;
using System.Windows;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque.Contagem_EstoqueUIs
{
    /// <summary>
    /// Interaction logic for ContagemEstoqueUIConfig.xaml
    /// </summary> 
    public partial class ContagemEstoqueUIConfig
    {
        /// <summary>
        /// Loaded once in the constructor; fillForm reads it and saveForm changes and saves this
        /// same instance.
        /// </summary>
        private Contagem_Config configTela;
        /// <summary>
        /// Kept so fillForm can pass its MostrarTabelaCusto flag when listing price tables.
        /// </summary>
        private Saida_Config saidaConfig;

        public ContagemEstoqueUIConfig(Saida_Config saidaConfig)
        {  
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.AcessarTelaDeContagemConfig, TipoPermissionEnumerator.Acessar);
            BLL.LogBLL.save(TipoPermissionEnumerator.Acessar, Entity.Tela.AcessarTelaDeContagemConfig.logAcessou(), Entity.Tela.AcessarTelaDeContagemConfig, false);
            InitializeComponent();
            // Must run after InitializeComponent and before fillForm, which reads it and the
            // controls.
            configTela = Contagem_ConfigBLL.get();
            this.saidaConfig = saidaConfig;
            fillForm();
        }

        private void fillForm()
        { 
            cbeEfetivacaoPadrao.Items.AddRange(EnumExtends<Movimento.TIPO_CONTAGEM>.toList().Select(i => i.getItemFromCharEnum()).ToArray());
            cbeLancamentoPadrao.Items.AddRange(EnumExtends<Movimento.TIPO_ATUALIZACAO_ITEM>.toList().Select(i => i.getItemFromEnum()).ToArray());
            chkBloquearEdicaoLancamentoEfetivacao.IsChecked = configTela.BloquearEdicaoLancamentoEfetivacao;
            chkExibirValorUnitario.IsChecked = configTela.ExibirValorUnitario;

            // Both defaults are applied only as a pair: if LancamentoPadrao is 0 or
            // EfetivacaoPadrao is empty, neither combo gets a selection, even if the other value
            // is set.
            if (configTela.LancamentoPadrao.isGreaterThanZero() && configTela.EfetivacaoPadrao.isNotEmpty())
            {
                cbeLancamentoPadrao.selectIndexFromIntValue(configTela.LancamentoPadrao);
                cbeEfetivacaoPadrao.selectIndexFromStringValue(configTela.EfetivacaoPadrao);
            }
              
            var lista = TabelaPrecoBLL.listAll(saidaConfig.MostrarTabelaCusto, false, true, true);
            // An empty TabelaPreco is placed first so the picker has a blank choice; choosing it
            // saves that empty entry's Ide.
            lista.Insert(0, new TabelaPreco());
            cbeTabelaPrecoPadrao.ItemsSource = lista;
            // If no listed table has the stored Ide, Find returns null and nothing is selected.
            cbeTabelaPrecoPadrao.SelectedItem = lista.Find(i => i.Ide.Equals(configTela.TabelaPrecoPadrao__Ide));
        }

        private void saveForm()
        {
            try
            {
                // IsChecked is a nullable bool; reading Value when it is null throws, and the
                // catch below shows that in the status bar.
                configTela.BloquearEdicaoLancamentoEfetivacao = chkBloquearEdicaoLancamentoEfetivacao.IsChecked.Value;
                configTela.ExibirValorUnitario = chkExibirValorUnitario.IsChecked.Value;
                configTela.EfetivacaoPadrao = cbeEfetivacaoPadrao.getStringValue();
                configTela.LancamentoPadrao = cbeLancamentoPadrao.getIntValue(false);
                configTela.TabelaPrecoPadrao__Ide = cbeTabelaPrecoPadrao.toObj<TabelaPreco>().Ide;
                Contagem_ConfigBLL.save(configTela);
                // The saved values only take effect when the count screen is opened again.
                MessageBox.Show("Para que as configurações sejam aplicadas feche e abra a tela novamente");
                this.Close();

            } catch (Exception e)
            {
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            saveForm();
        } 
         
    }
}
