/*
 * A settings window for stock entries, backed by one stored Entrada_Config record. The constructor
 * checks access permission, logs the access, loads price tables and an enum combo, and then
 * fillForm copies each stored setting into its control. Four lookup fields follow one pattern: the
 * entry expense account, the freight account, the cost center and the operation. Each has a
 * selected-entity field and a fill method that shows its code and name. Each also has a search
 * dialog, opened by a button or the Down key, and a LostFocus handler that reloads the entity by
 * typed code. Confirm builds a fresh config from the controls, saves it and closes the window, or
 * shows the error in the status bar.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using BLL;
using Util;
using Util.Extensions;
using Util.Exceptions;

namespace MibeVio.Estoque.EntradaUIs
{
    public partial class EntradaUI_Config : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Loaded once in the constructor. It is both the combo's item source and the list fillForm
        /// searches by Ide to preselect the stored default cost table.
        /// </summary>
        private List<TabelaPreco> selTabelaPreco = new List<TabelaPreco>();

        /// <summary>
        /// Each of these four fields holds the entity whose code and name the matching fill method
        /// displays. fillForm, the search dialogs and the LostFocus handlers replace them.
        /// </summary>
        Entity.PlanoConta1 planoContaFreteSelecionado = new Entity.PlanoConta1();
        Entity.PlanoConta1 planoContaEntradaSelecionado = new Entity.PlanoConta1();
        Entity.CentroCusto centroCustoSelecionado = new Entity.CentroCusto();
        Entity.Operacao selOperacao = new Entity.Operacao();

        public EntradaUI_Config()
        {
            InitializeComponent();

            // The access permission is checked before any data is loaded or shown.
            PermissionValidatorBLL.valPermissao(Tela.EntradaConfig, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, "Acessou a tela de configuração de tela de Entradas", Tela.Entrada);

            // This must run before fillForm, because fillForm looks up the stored default table in
            // this list.
            selTabelaPreco = TabelaPrecoBLL.listAll(true, false, true, true);
            cbxTabela.ItemsSource = selTabelaPreco;
            cbxTabela.RefreshData();

            // The combo is filled from the enum first, so that fillForm can then select the stored
            // value by its integer.
            Extensions.fillByEnum<Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators.ComportamentoSaveDadoUltimaCompraEnumerator>(cmbComportamentoDadosUltimaCompra, false, true);

            fillForm();
        }

        /// <summary>
        /// Reads the stored config and writes each value into its control. The lookup settings hold
        /// only codes, so each entity is fetched by code and shown through its fill method.
        /// </summary>
        private void fillForm()
        {
            Entity.Configs.Entrada_Config config = BLL.Configs.Entrada_ConfigBLL.get();
            cbxCodigo.selectIndexFromStringValue(config.Codigo_Padrao);
            // If no loaded table has the stored Ide, Find returns null and nothing is selected.
            // validForm then blocks saving until the user picks a table.
            cbxTabela.SelectedItem = selTabelaPreco.Find(x => x.Ide.Equals(config.Tabela_Padrao_Custo));
            cbTipoNovoItem.selectIndexFromStringValue(config.ComportNovoItem);
            chkDescontoCusto.IsChecked = config.IgnorarDescontoCusto;
            chkDifalAntecipacaoIcmsCusto.IsChecked = config.AdicionarDifalAntecipacaoIcmsCusto;
            chkAtualizarComposicaoCusto.IsChecked = config.AtualizarComposicaoCusto;
            chkQtdeManual.IsChecked = config.QtdeManual;
            chkUpdateNcm.IsChecked = config.AtualizarNcm;
            chkHabilitarClienteComissionado1.IsChecked = config.HabilitarClienteComissionado1;
            chkHabilitarClienteComissionado2.IsChecked = config.HabilitarClienteComissionado2;
            chkDesabilitarGeracaoEtiquetaRelacionado.IsChecked = config.DesabilitarGeracaoEtiquetaRelacionado;
            chkModoMaximizado.IsChecked = config.AbrirMaximizado;
            chkVerificarProdutosEncomendados.IsChecked = config.VerificarProdutosEncomendados;
            chkBloquearEfetivacaoSemDataRecebimento.IsChecked = config.BloquearEfetivacaoSemDataRecebimento;
            cmbComportamentoDadosUltimaCompra.selectIndexFromIntValue(config.ImplementaImpostoRetidoProduto);
            chkHabilitarVendedor2.IsChecked = config.HabilitarVendedor2;
            chkVerificarProdutosPendentesEntrega.IsChecked = config.VerificarProdutosPendentesEntrega;
            // The IPI option only matters when DIFAL is added to cost. It is enabled only then and
            // shown unchecked otherwise, the same rule the DIFAL change handler keeps.
            chkIpiNaoIntegraBcDifal.IsEnabled = config.AdicionarDifalAntecipacaoIcmsCusto;
            chkIpiNaoIntegraBcDifal.IsChecked = (config.AdicionarDifalAntecipacaoIcmsCusto ? config.NaoIntegraIpiBcDifal : false);
            chkHigienizacaoFiscal.IsChecked = config.HigienizadorFiscalAtivo;
            chkBloqueaImportacaoCfopMovInvalido.IsChecked = config.BloquearImportacaoCfopMovInvalido;
            planoContaFreteSelecionado = BLL.PlanoConta1BLL.get(config.PlanoContaFrete__Codigo);
            fillPlanoFrete();

            planoContaEntradaSelecionado = BLL.PlanoConta1BLL.get(config.PlanoConta1__Codigo);
            fillPlanoPadrao();

            centroCustoSelecionado = BLL.CentroCustoBLL.get(config.CentroCusto__Codigo);
            fillCentroCusto();

            selOperacao = BLL.OperacaoBLL.get(config.OperacaoPadrao);
            fillOperacao();

            // An empty stored id gives a blank object instead of a lookup. The components then
            // always hold an object whose Ide btnConfirmar_Click can read.
            FornecedorComponent.Pessoa = config.FornecedorPadrao.isNotEmpty() ? BLL.Cli_ForBLL.getLight(config.FornecedorPadrao) : new Cli_For();
            FuncionarioComponent.Funcionario = config.FuncionarioPadrao.isNotEmpty() ? BLL.FuncionarioBLL.getLight(config.FuncionarioPadrao) : new Funcionario();

        }

        /// <summary>
        /// The only rule checked here is that a price table is selected. The ExceptionFP it throws
        /// is caught by btnConfirmar_Click and shown in the status bar.
        /// </summary>
        private void validForm()
        {
            if ((TabelaPreco)cbxTabela.SelectedItem == null)
                throw new ExceptionFP("Selecione uma tabela padrão para gravar os custos");
        }

        /// <summary>
        /// The steps run in order: form validation, write permission, building, save, log, message
        /// and close. Any exception stops the sequence, leaves the window open and puts its message
        /// in bStatus.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validForm();
                PermissionValidatorBLL.valPermissao(Tela.EntradaConfig, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                // A new config is built from the controls rather than the loaded one, so any
                // setting not mapped here is saved with its default. The entry account code is
                // clamped at zero: a typed -3 is stored as 0, while a typed 15 stays 15.
                Entity.Configs.Entrada_Config config = new Entity.Configs.Entrada_Config()
                {
                    Codigo_Padrao = Extensions.getStringValue(cbxCodigo),
                    Tabela_Padrao_Custo = ((TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco()).Ide,
                    ComportNovoItem = Extensions.getStringValue(cbTipoNovoItem),
                    IgnorarDescontoCusto = chkDescontoCusto.IsChecked.Value,
                    AdicionarDifalAntecipacaoIcmsCusto = chkDifalAntecipacaoIcmsCusto.IsChecked.Value,
                    AtualizarComposicaoCusto = chkAtualizarComposicaoCusto.IsChecked.Value,
                    QtdeManual = chkQtdeManual.IsChecked.Value,
                    AtualizarNcm = chkUpdateNcm.IsChecked.Value,
                    HabilitarClienteComissionado1 = chkHabilitarClienteComissionado1.IsChecked.Value,
                    HabilitarClienteComissionado2 = chkHabilitarClienteComissionado2.IsChecked.Value,
                    DesabilitarGeracaoEtiquetaRelacionado = chkDesabilitarGeracaoEtiquetaRelacionado.IsChecked.Value,
                    PlanoConta1__Codigo = (Extensions.getIntValue(txtPlanoEntrada).isLessThanEqualToZero() ? 0 : Extensions.getIntValue(txtPlanoEntrada)),
                    PlanoContaFrete__Codigo = Extensions.getIntValue(txtPlanoFrete),
                    CentroCusto__Codigo = Extensions.getIntValue(txtCentroCusto),
                    OperacaoPadrao = Extensions.getIntValue(txtOperacao),
                    AbrirMaximizado = chkModoMaximizado.IsChecked.Value,
                    VerificarProdutosEncomendados = chkVerificarProdutosEncomendados.IsChecked.toBool(),
                    BloquearEfetivacaoSemDataRecebimento = chkBloquearEfetivacaoSemDataRecebimento.IsChecked.Value,
                    ImplementaImpostoRetidoProduto = Extensions.getIntValue(cmbComportamentoDadosUltimaCompra),
                    HabilitarVendedor2 = chkHabilitarVendedor2.IsChecked.Value,
                    FornecedorPadrao = FornecedorComponent.Pessoa.Ide,
                    FuncionarioPadrao = FuncionarioComponent.Funcionario.Ide,
                    VerificarProdutosPendentesEntrega = chkVerificarProdutosPendentesEntrega.IsChecked.Value,
                    NaoIntegraIpiBcDifal = chkIpiNaoIntegraBcDifal.IsChecked.Value,
                    HigienizadorFiscalAtivo = chkHigienizacaoFiscal.IsChecked.Value,
                    BloquearImportacaoCfopMovInvalido = chkBloqueaImportacaoCfopMovInvalido.IsChecked.Value

                };

                // This overrides the value set in the initializer. With DIFAL off,
                // NaoIntegraIpiBcDifal is forced to false even if its checkbox is somehow checked.
                if (config.AdicionarDifalAntecipacaoIcmsCusto)
                    config.NaoIntegraIpiBcDifal = chkIpiNaoIntegraBcDifal.IsChecked.toBool();
                else
                    config.NaoIntegraIpiBcDifal = false;

                BLL.Configs.Entrada_ConfigBLL.save(config);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, "Gravou configurações da tela de Entrada", Tela.EntradaConfig);
                // Saved settings are not applied to an open entry screen; they take effect when it
                // is reopened.
                System.Windows.MessageBox.Show("Para que as configurações sejam aplicadas fecha e abra a tela novamente");
                Close();
            }
            catch (Exception ex)
            {
                // Validation, permission, save and log failures all end here.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// emptyIfZero makes code 0 show as an empty box instead of "0". The label shows the
        /// account name.
        /// </summary>
        private void fillPlanoPadrao()
        {
            txtPlanoEntrada.EditValue = planoContaEntradaSelecionado.Codigo.emptyIfZero();
            lblPlanoEntrada__Nome.Label = planoContaEntradaSelecionado.Nome;
        }

        /// <summary>
        /// Opens the account search, restricted to Despesa accounts, with the typed text as the
        /// starting filter. Whatever selObject holds after the dialog closes becomes the selection
        /// and is redisplayed.
        /// </summary>
        private void callSearchPlanoEntrada(string startFiltro)
        {
            using (MibeVio.Financeiro.PlanoConta1UISearch uiSearch = new Financeiro.PlanoConta1UISearch(startFiltro, Entity.PlanoConta3.TIPO.Despesa, Entity.Keys.TIPO.Inicio))
            {
                uiSearch.ShowDialog();
                planoContaEntradaSelecionado = uiSearch.selObject;
                fillPlanoPadrao();
            }
        }

        /// <summary>
        /// The Down arrow opens the search, the same as the search button.
        /// </summary>
        private void txtPlanoEntrada_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchPlanoEntrada(txtPlanoEntrada.getStringValue());
        }

        /// <summary>
        /// Looks up the typed code only among Despesa accounts. The lookup result replaces the
        /// selection, and the box and label are refreshed to match it.
        /// </summary>
        private void txtPlanoEntrada_LostFocus(object sender, RoutedEventArgs e)
        {
            planoContaEntradaSelecionado = BLL.PlanoConta1BLL.getTipo(txtPlanoEntrada.getIntValue(), Entity.PlanoConta3.TIPO.Despesa);
            fillPlanoPadrao();
        }

        private void searchPlanoEntrada_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlanoEntrada(txtPlanoEntrada.getStringValue());
        }

        /// <summary>
        /// Same display rule as fillPlanoPadrao, applied to the freight account.
        /// </summary>
        private void fillPlanoFrete()
        {
            txtPlanoFrete.EditValue = planoContaFreteSelecionado.Codigo.emptyIfZero();
            lblPlanoFrete__Nome.Label = planoContaFreteSelecionado.Nome;
        }

        /// <summary>
        /// Uses the same Despesa-filtered search as the entry account, but the result goes to the
        /// freight selection.
        /// </summary>
        private void callSearchPlanoFrete(string startFiltro)
        {
            using (MibeVio.Financeiro.PlanoConta1UISearch uiSearch = new Financeiro.PlanoConta1UISearch(startFiltro, Entity.PlanoConta3.TIPO.Despesa, Entity.Keys.TIPO.Inicio))
            {
                uiSearch.ShowDialog();
                planoContaFreteSelecionado = uiSearch.selObject;
                fillPlanoFrete();
            }
        }

        /// <summary>
        /// The Down arrow opens the freight account search.
        /// </summary>
        private void txtPlanoFrete_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchPlanoFrete(txtPlanoFrete.getStringValue());
        }

        /// <summary>
        /// Reloads the freight account by typed code, restricted to Despesa, and redisplays it.
        /// </summary>
        private void txtPlanoFrete_LostFocus(object sender, RoutedEventArgs e)
        {
            planoContaFreteSelecionado = BLL.PlanoConta1BLL.getTipo(txtPlanoFrete.getIntValue(), Entity.PlanoConta3.TIPO.Despesa);
            fillPlanoFrete();
        }

        private void searchPlanoFrete_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlanoFrete(txtPlanoFrete.getStringValue());
        }

        /// <summary>
        /// Shows the cost center code, blank for zero, and its name.
        /// </summary>
        private void fillCentroCusto()
        {
            txtCentroCusto.EditValue = centroCustoSelecionado.Codigo.emptyIfZero();
            lblCentroCusto__Nome.Label = centroCustoSelecionado.Nome;
        }

        private void callSearchCentroCusto(string startFiltro)
        {
            // The cost center search receives the typed text as its filter along with a false
            // flag. Its selectedObject replaces the current selection.
            using (MibeVio.Financeiro.CentroCustoUIs.CentroCustoUISearch uiSearch = new Financeiro.CentroCustoUIs.CentroCustoUISearch(startFiltro, false))
            {
                uiSearch.ShowDialog();
                centroCustoSelecionado = uiSearch.selectedObject;
                fillCentroCusto();
            }
        }

        /// <summary>
        /// The Down arrow opens the cost center search.
        /// </summary>
        private void txtCentroCusto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCentroCusto(txtCentroCusto.getStringValue());
        }

        /// <summary>
        /// Unlike the account fields, the cost center is looked up by code alone, with no type
        /// filter.
        /// </summary>
        private void txtCentroCusto_LostFocus(object sender, RoutedEventArgs e)
        {
            centroCustoSelecionado = BLL.CentroCustoBLL.get(txtCentroCusto.getIntValue());
            fillCentroCusto();
        }

        private void searchCentroCusto_Click(object sender, RoutedEventArgs e)
        {
            callSearchCentroCusto(txtCentroCusto.getStringValue());
        }
        /// <summary>
        /// Shows the operation code, blank for zero, and its name.
        /// </summary>
        private void fillOperacao()
        {
            txtOperacao.EditValue = selOperacao.Codigo.emptyIfZero();
            lblOperacao__Nome.Label = selOperacao.Nome;
        }
        private void callSearchOperacao(string startFiltro)
        {
            // The operation search is limited to operations whose description matches the Entrada
            // enum value.
            using (MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI uiSearch = new Configuracoes.OperacaoUIs.OperacaoSearchUI(startFiltro, Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Entrada.toStringDescription()))
            {
                uiSearch.ShowDialog();
                selOperacao = uiSearch.selectedObject;
                fillOperacao();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacao(txtOperacao.getStringValue());
        }

        /// <summary>
        /// The Down arrow opens the operation search.
        /// </summary>
        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchOperacao(txtOperacao.getStringValue());
        }

        /// <summary>
        /// Looks up the typed code only among Entrada operations and redisplays the result.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            selOperacao = BLL.OperacaoBLL.get(txtOperacao.getIntValue(), Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Entrada);
            fillOperacao();
        }

        /// <summary>
        /// Keeps the IPI-in-DIFAL-base option usable only while DIFAL is added to cost. Unchecking
        /// DIFAL also clears it, so a hidden true value is never kept.
        /// </summary>
        private void chkDifalAntecipacaoIcmsCusto_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            chkIpiNaoIntegraBcDifal.IsEnabled = chkDifalAntecipacaoIcmsCusto.IsChecked.Value;

            if (!chkDifalAntecipacaoIcmsCusto.IsChecked.Value)
                chkIpiNaoIntegraBcDifal.IsChecked = false;

        }

        /// <summary>
        /// Called with no argument, this clears the status bar.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
