/*
 * Edits the stored settings for readjusting prices on stock entry: which price tables are shown,
 * the rounding type and rounding value, and whether to skip the readjustment when the markup is
 * zero. The constructor checks access permission, logs the access, fills both rounding combos and
 * then loads the saved settings into the controls. Confirming copies the controls back into the
 * reajustePrecoEntradaConfig field, validates it, saves it, logs the write and closes. Changing
 * the rounding type re-runs resetArredondamentoProperties, which decides whether a rounding value
 * can be picked.
 */
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Configs;
using System;
using System.Windows;
using Util.Extensions;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Lógica interna para EntradaUI_ReajustarPrecosConfig.xaml
    /// </summary>
    public partial class EntradaUI_ReajustarPrecosConfig
    {
        /// <summary>
        /// Only saveForm writes this. fillForm reads a fresh config from
        /// ReajustePrecoEntradaConfigBLL.get into a local, so this instance keeps its defaults
        /// until the controls are copied into it.
        /// </summary>
        private ReajustePrecoEntradaConfig reajustePrecoEntradaConfig = new ReajustePrecoEntradaConfig();

        public EntradaUI_ReajustarPrecosConfig()
        {
            InitializeComponent();
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.ReajustePrecoEntradaConfig, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Entity.Tela.ReajustePrecoEntradaConfig.logAcessou(), Entity.Tela.ReajustePrecoEntradaConfig);
            BLL.ProdutoPrecoBLL.fillComboBoxFormaArredondamento(cbxTipoArredondamento);
            this.resetArredondamentoProperties();
            Entity.Extensions.fillByEnum<Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator>(this.cbxValorArredondamento);
            this.fillForm();
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
            => this.saveForm();

        private void saveForm()
        {
            try
            {
                // The field is filled before isValid runs, so a rejected save leaves it holding
                // the rejected values. Any exception, including the validation one, is shown in
                // bStatus and the window stays open.
                this.reajustePrecoEntradaConfig.TabelaPrecoExibicao = this.cbTabelaPreco.getGuidValues();
                this.reajustePrecoEntradaConfig.TipoArredondamento = this.cbxTipoArredondamento.getIntValue();
                this.reajustePrecoEntradaConfig.ValorArredondamento = this.cbxValorArredondamento.getIntValue();
                this.reajustePrecoEntradaConfig.NaoReajustarPrecoCasoMarkupZerado = this.chkNaoReajustarQuandoMarkupZerado.IsChecked.Value;
                this.isValid();
                BLL.Configs.ReajustePrecoEntradaConfigBLL.save(this.reajustePrecoEntradaConfig);
                BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.ReajustePrecoEntradaConfig.logGravou("Gravou as configurações do reajuste de preço de entrada"), Entity.Tela.ReajustePrecoEntradaConfig);
                MessageBox.Show("Para que as configurações sejam aplicadas feche e abra a tela novamente");
                this.Close();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillForm()
        {
            var config = BLL.Configs.ReajustePrecoEntradaConfigBLL.get();
            this.cbTabelaPreco.ItemsSource = BLL.TabelaPrecoBLL.listTabelasComboBox();
            // With no saved tables, or when the list holds exactly one table, every table is
            // selected. For example, a single available table is selected even if the saved Guid
            // list names none.
            if (config.TabelaPrecoExibicao.isEmpty() || ((System.Collections.ICollection)this.cbTabelaPreco.ItemsSource).Count.Equals(1))
                this.cbTabelaPreco.SelectAllItems();
            else this.cbTabelaPreco.selectIndexFromGuidValues(config.TabelaPrecoExibicao);
            this.cbxTipoArredondamento.selectIndexFromIntValue(config.TipoArredondamento);
            // This is set after the type because a type change goes through
            // resetArredondamentoProperties, which puts the value back to Centena.
            this.cbxValorArredondamento.selectIndexFromIntValue(config.ValorArredondamento);
            this.chkNaoReajustarQuandoMarkupZerado.IsChecked = config.NaoReajustarPrecoCasoMarkupZerado;
        }

        private void isValid()
        {
            if (this.reajustePrecoEntradaConfig.TabelaPrecoExibicao.isEmpty())
                throw new Util.Exceptions.ExceptionFP("É necessário selecionar ao menos uma tabela de preço.");
        }

        private void cbxTipoArredondamento_EditValueChanged(object sender, EditValueChangedEventArgs e)
            => this.resetArredondamentoProperties();

        private void resetArredondamentoProperties()
        {
            // The value combo is editable only when the rounding type differs from Off. In either
            // case the value is reset to Centena, so switching the type discards an earlier
            // choice.
            this.cbxValorArredondamento.IsEnabled = this.cbxTipoArredondamento.getIntValue().isNotEquals(Util.Enumerators.TipoArredondamento.Off.toInt());
            this.cbxValorArredondamento.selectIndexFromIntValue((int)Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator.Centena);
        }
    }
}
