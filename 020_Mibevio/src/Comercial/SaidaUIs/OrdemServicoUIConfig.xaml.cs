/*
 * Edits and saves the service order configuration through a themed window. The constructor checks
 * access permission, logs the access, loads the stored config into ordemServicoConfig and fills
 * the enum and layout combos, then fillForm copies every setting onto the controls. While the
 * window is open, change handlers enable, disable or clear dependent controls, and the cashier and
 * seller fields resolve typed codes or search dialogs into selCaixa and selVendedor. Confirming
 * runs saveForm, which reads all controls into a new config, saves it and closes the window.
 * Cancelling closes the window without saving.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.SaidaEnumerators;
using Entity.Enumerators.FinanceiroContaEnumerators;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Financeiro.CaixaUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interação lógica para OrdemServicoUIConfig.xaml
    /// </summary>
    public partial class OrdemServicoUIConfig : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Stays null until fillCbSitPadraoFechOS runs, so fillForm must load the situation list
        /// before its Find calls on this list.
        /// </summary>
        private List<OS_Situacao> selOS_Situacao;
        /// <summary>
        /// Starts as a blank object so that fillCaixa and saveForm can read Codigo, Nome and Ide
        /// before any cashier is chosen.
        /// </summary>
        private Caixa selCaixa = new Caixa();
        /// <summary>
        /// Starts blank for the same reason; saveForm stores its Ide as the default seller, so
        /// clearing the field saves the blank object's Ide.
        /// </summary>
        private Funcionario selVendedor = new Funcionario();
        private List<TabelaPreco> selTabelaPreco = new List<TabelaPreco>();
        private OrdemServicoConfig ordemServicoConfig = new OrdemServicoConfig();
        private List<OS_Tipo> selTipoOrdemServico = new List<OS_Tipo>();
        /// <summary>
        /// Filled in the constructor with an extra blank entry at the front; fillForm and saveForm
        /// match the saved ticket layout against this list.
        /// </summary>
        private List<LayoutImpressao> layoutsSorteio = new List<LayoutImpressao>();

        public OrdemServicoUIConfig()
        {
            InitializeComponent();

            //Verificação de permissão.
            PermissionValidatorBLL.valPermissao(Tela.OrdemServicoConfig);

            // Records the access after the permission check has passed.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.OrdemServicoConfig.logAcessou(), Tela.OrdemServicoConfig);

            // Must be loaded before fillForm, which reads every field of this object.
            ordemServicoConfig = OrdemServicoConfigBLL.get();

            // The enum-backed combos are filled before fillForm, because its selectIndexFrom calls
            // need the items to already exist.
            cbTipoTelaRecebimento.fillByEnum<TipoTelaRecebimentoEnumerator>();

            cbTipoParcelamentoPadrao.fillByCharEnum<TipoContaEnumerator>();

            cbTipoEtiqueta.fillByEnum<Saida_Config.ETIQUETA_RETORNO>();

            layoutsSorteio = LayoutImpressaoBLL.listTicket(LayoutImpressao.TIPO_IMPRESSAO_TICKET.SORTEIO);
            // The blank layout at index 0 gives the combo an empty choice meaning no raffle ticket
            // layout.
            layoutsSorteio.Insert(0, new LayoutImpressao());
            cbTicketSorteio.ItemsSource = layoutsSorteio;

            fillForm();
        }

        private void saveForm()
        {
            try
            {
                // Runs inside the try, so an exception from the write-permission check or from the
                // save below is shown in bStatus and the window stays open.
                PermissionValidatorBLL.valPermissao(Tela.OrdemServicoConfig,  PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                // A fresh object is filled rather than editing ordemServicoConfig, so any property
                // not assigned below keeps the new object's default instead of the loaded value.
                OrdemServicoConfig saidaConfig = new OrdemServicoConfig();

                //Configs Venda.
                saidaConfig.FuncionarioPadrao = selVendedor.Ide;
                // With no client picked, Guid.Empty is stored as the default client; fillForm
                // skips the client lookup for an empty id.
                saidaConfig.ClientePadrao = pessoaCliente.Pessoa?.Ide ?? Guid.Empty;
                saidaConfig.TabelaPadrao = cbTabela.toObj<TabelaPreco>().Ide;
                saidaConfig.SituacaoPadrao_Abertura_OS = cbSituacaoPadraoAberturaOS.toObj<OS_Situacao>().Ide;
                saidaConfig.SituacaoPadrao_Reabertura_OS = cbSituacaoPadraoReaberturaOS.toObj<OS_Situacao>().Ide;
                saidaConfig.SituacaoPadrao_Fechamento_OS = cbSituacaoPadraoFechamentoOS.toObj<OS_Situacao>().Ide;
                saidaConfig.AbrirMaximizado = chkModoMaximizado.IsChecked.Value;
                saidaConfig.ExibirObsCliente = chkShowObsCliente.IsChecked.Value;
                saidaConfig.OperacaoPadrao = ocOperacao.Operacao;
                saidaConfig.OperacaoPadraoNF = ocOperacaoNF.Operacao;
                saidaConfig.FocoPadrao = cbFocoPadrao.getIntValue(false);
                saidaConfig.ComportNovoItem = cbTipoNovoItem.getStringValue();
                saidaConfig.ProdSemEstoque = chkProdSemEstoque.IsChecked.Value;
                saidaConfig.VerificarEstoque = chkVerificarEstoque.IsChecked.Value;
                saidaConfig.ProdAlteraPreco = chkProdAlteraPreco.IsChecked.Value;
                saidaConfig.AlteraTabelaRecalcula = chkAlterarTabelaRecalcula.IsChecked.Value;
                saidaConfig.MostrarTabelaCusto = chkMostrarCusto.IsChecked.Value;
                saidaConfig.QtdeManual = chkQtdeManual.IsChecked.Value;
                saidaConfig.RecalcularProdutosMovimento = chkRecalcularPrecosMovimento.IsChecked.Value;
                // Stores 0 when the price recalculation box is off, because its handler resets
                // this field to 0.
                saidaConfig.ValidadeVenda = txtValidadeOrcamento.getIntValue();

                //Configs Caixa.
                saidaConfig.CaixaPadrao = txtCaixa.Text.toInt();

                //Configs Controle
                saidaConfig.ClienteAtraso = chkClienteAtraso.IsChecked.Value;
                saidaConfig.ExibirAlertaSpc = chkExibirAlertasSpc.IsChecked.Value;
                saidaConfig.VerificarContasVencidas = chkVerificarContasVencidas.IsChecked.Value;
                saidaConfig.VerificarLimiteCredito = chkVerificarLimiteCredito.IsChecked.Value;
                saidaConfig.NaoVenderSemLimite = chkNaoVenderSemLimite.IsChecked.Value;
                saidaConfig.PermiteCredito = chkPermiteCredito.IsChecked.Value;
                saidaConfig.TrocoEmCredito = chkTrocoEmCredito.IsChecked.Value;
                // Replaces the value set from chkPermiteCredito with the enabled state of
                // chkTrocoEmCredito, which fillForm and chkPermiteCredito_EditValueChanged set
                // from the credit permission.
                saidaConfig.PermiteCredito = chkTrocoEmCredito.IsEnabled;
                saidaConfig.BalancaUtiliza = chkBalancaUtiliza.IsChecked.Value;
                saidaConfig.BalancaDigitos = txtBalancaDigitos.getIntValue();
                // Stored as an int, and fillForm selects it again by the string form of that int.
                saidaConfig.BalancaEtiquetaTipoRetorno = cbTipoEtiqueta.getIntValue(false);
                saidaConfig.PrintChaveAcesso = chkPrintChaveAcesso.IsChecked.Value;
                saidaConfig.EnvioEmailAutomaticamenteNFe = chkEnvioEmailAutomaticoNFe.IsChecked.Value;
                saidaConfig.TrocarVendedorAlteraMovProd = chkTrocarVendedorAlteraMovProd.IsChecked.Value;
                saidaConfig.HabilitarClienteComissionado1 = chkHabilitarClienteComissionado1.IsChecked.Value;
                saidaConfig.HabilitarClienteComissionado2 = chkHabilitarClienteComissionado2.IsChecked.Value;
                saidaConfig.UtilizarTef = chkUtilizaTef.IsChecked.Value;
                saidaConfig.NaoExibirLimiteCredito = chkNaoExibirLimiteCredito.IsChecked.Value;
                saidaConfig.HabilitarVendedor2 = chkHabilitarVendedor2.IsChecked.Value;
                saidaConfig.TipoTelaRecebimento = cbTipoTelaRecebimento.getIntValue(false);
                saidaConfig.TipoOrdemServicoPadrao__Ide = cbTipo.toObj<OS_Tipo>().Ide;
                saidaConfig.ClienteBloqueado = chkClienteBloqueado.IsChecked.Value;
                saidaConfig.TicketSorteio__Ide = cbTicketSorteio.toObj<LayoutImpressao>().Ide;
                saidaConfig.TipoParcelamentoPadrao = cbTipoParcelamentoPadrao.getStringValue();
                saidaConfig.ImprimirBoletoComNfe = chkImprimirBoletoComNfe.IsChecked.Value;
                saidaConfig.AlterarNfceParaNfeCasoCnpj = chkAlterarNfceParaNfeCasoCnpj.IsChecked.Value;
                

                OrdemServicoConfigBLL.save(saidaConfig);

                // The running service order screens keep their old settings until reopened, so the
                // user is told to close and reopen them.
                MessageBox.Show("Para que as configurações sejam aplicadas feche e abra a tela novamente");

                Close();
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        private void fillForm()
        {
            // The three list loaders run first, because the SelectedItem assignments below search
            // the lists they fill.
            fillCbTabelaPreco();
            fillCbSitPadraoFechOS();
            fillCbTipo();

            //Padrão de aba venda.
            ocOperacao.Operacao = ordemServicoConfig.OperacaoPadrao;
            ocOperacaoNF.Operacao = ordemServicoConfig.OperacaoPadraoNF;
            chkModoMaximizado.IsChecked = ordemServicoConfig.AbrirMaximizado;
            chkShowObsCliente.IsChecked = ordemServicoConfig.ExibirObsCliente;
            // Falls back to a blank TabelaPreco when the saved price table is not in the list.
            cbTabela.SelectedItem = selTabelaPreco.FirstOrDefault(i => i.Ide.Equals(ordemServicoConfig.TabelaPadrao)) ?? new TabelaPreco();
            cbSituacaoPadraoFechamentoOS.SelectedItem = selOS_Situacao.Find(i => i.Ide.Equals(ordemServicoConfig.SituacaoPadrao_Fechamento_OS));
            cbSituacaoPadraoReaberturaOS.SelectedItem = selOS_Situacao.Find(i => i.Ide.Equals(ordemServicoConfig.SituacaoPadrao_Reabertura_OS));
            // Fetches the client only for a non-empty id, so an unset default leaves the picker
            // empty.
            if (ordemServicoConfig.ClientePadrao.isNotEmpty())
                pessoaCliente.Pessoa = Cli_ForBLL.get(ordemServicoConfig.ClientePadrao, true);

            if (ordemServicoConfig.FuncionarioPadrao.isNotEmpty())
            {
                selVendedor = FuncionarioBLL.get(ordemServicoConfig.FuncionarioPadrao);
                fillVendedor();
            }

            cbSituacaoPadraoAberturaOS.SelectedItem = selOS_Situacao.Find(i => i.Ide.Equals((ordemServicoConfig.SituacaoPadrao_Abertura_OS)));
            cbFocoPadrao.selectIndexFromIntValue(ordemServicoConfig.FocoPadrao);
            cbTipoNovoItem.selectIndexFromStringValue(ordemServicoConfig.ComportNovoItem);
            chkProdSemEstoque.IsChecked = ordemServicoConfig.ProdSemEstoque;
            // Applies the rule between the two stock checkboxes at load time as well as when the
            // user clicks.
            fillProdSemEstoque(ordemServicoConfig.ProdSemEstoque);
            chkVerificarEstoque.IsChecked = ordemServicoConfig.VerificarEstoque;
            chkProdAlteraPreco.IsChecked = ordemServicoConfig.ProdAlteraPreco;
            chkAlterarTabelaRecalcula.IsChecked = ordemServicoConfig.AlteraTabelaRecalcula;
            chkMostrarCusto.IsChecked = ordemServicoConfig.MostrarTabelaCusto;
            chkQtdeManual.IsChecked = ordemServicoConfig.QtdeManual;
            chkRecalcularPrecosMovimento.IsChecked = ordemServicoConfig.RecalcularProdutosMovimento;
            txtValidadeOrcamento.EditValue = ordemServicoConfig.ValidadeVenda;

            // The cashier is looked up only for a code above zero; otherwise selCaixa stays blank
            // and the field stays empty.
            if (ordemServicoConfig.CaixaPadrao.isGreaterThanZero())
            {
                selCaixa = CaixaBLL.get(ordemServicoConfig.CaixaPadrao);
                fillCaixa();
            }

            //Configs Controle.
            chkClienteAtraso.IsChecked = ordemServicoConfig.ClienteAtraso;
            chkExibirAlertasSpc.IsChecked = ordemServicoConfig.ExibirAlertaSpc;
            chkVerificarContasVencidas.IsChecked = ordemServicoConfig.VerificarContasVencidas;
            chkVerificarLimiteCredito.IsChecked = ordemServicoConfig.VerificarLimiteCredito;
            chkNaoVenderSemLimite.IsChecked = ordemServicoConfig.NaoVenderSemLimite;
            chkPermiteCredito.IsChecked = ordemServicoConfig.PermiteCredito;
            chkTrocoEmCredito.IsChecked = ordemServicoConfig.TrocoEmCredito;
            // Credit change can be edited only when credit is allowed, which matches what
            // chkPermiteCredito_EditValueChanged does later.
            chkTrocoEmCredito.IsEnabled = ordemServicoConfig.PermiteCredito;
            chkBalancaUtiliza.IsChecked = ordemServicoConfig.BalancaUtiliza;
            txtBalancaDigitos.EditValue = ordemServicoConfig.BalancaDigitos;
            cbTipoEtiqueta.selectIndexFromStringValue(ordemServicoConfig.BalancaEtiquetaTipoRetorno.ToString());
            chkPrintChaveAcesso.IsChecked = ordemServicoConfig.PrintChaveAcesso;
            chkEnvioEmailAutomaticoNFe.IsChecked = ordemServicoConfig.EnvioEmailAutomaticamenteNFe;
            chkTrocarVendedorAlteraMovProd.IsChecked = ordemServicoConfig.TrocarVendedorAlteraMovProd;
            chkHabilitarClienteComissionado1.IsChecked = ordemServicoConfig.HabilitarClienteComissionado1;
            chkHabilitarClienteComissionado2.IsChecked = ordemServicoConfig.HabilitarClienteComissionado2;
            chkUtilizaTef.IsChecked = ordemServicoConfig.UtilizarTef;
            chkNaoExibirLimiteCredito.IsChecked = ordemServicoConfig.NaoExibirLimiteCredito;
            chkHabilitarVendedor2.IsChecked = ordemServicoConfig.HabilitarVendedor2;
            cbTipoTelaRecebimento.selectIndexFromIntValue(ordemServicoConfig.TipoTelaRecebimento);
            // Falls back to a blank OS_Tipo when the saved type id is not in the list.
            cbTipo.SelectedItem = selTipoOrdemServico.Find(i => i.Ide.Equals(ordemServicoConfig.TipoOrdemServicoPadrao__Ide)) ?? new OS_Tipo();
            chkClienteBloqueado.IsChecked = ordemServicoConfig.ClienteBloqueado;
            cbTicketSorteio.SelectedItem = layoutsSorteio.FirstOrDefault(i => i.Ide.Equals(ordemServicoConfig.TicketSorteio__Ide)) ?? new LayoutImpressao();
            cbTipoParcelamentoPadrao.selectIndexFromStringValue(ordemServicoConfig.TipoParcelamentoPadrao);
            chkImprimirBoletoComNfe.IsChecked = ordemServicoConfig.ImprimirBoletoComNfe;
            chkAlterarNfceParaNfeCasoCnpj.IsChecked = ordemServicoConfig.AlterarNfceParaNfeCasoCnpj;
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => saveForm();

        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clears any earlier error before the new code is resolved.
            bStatus.resetContent();

            // A non-zero code loads that cashier and rewrites the field with its stored code. An
            // empty or zero code clears the selection, the name label and the text.
            if (txtCaixa.getIntValue().isNotZero())
            {
                selCaixa = CaixaBLL.get(txtCaixa.getIntValue());
                lblCaixa__Nome.Label = selCaixa.Nome;
                txtCaixa.Text = selCaixa.Codigo.toString();
            }
            else
            {
                selCaixa = new Caixa();
                lblCaixa__Nome.Label = string.Empty;
                txtCaixa.Text = string.Empty;
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the cashier search dialog, seeded with the current text.
            if (e.Key.Equals(Key.Down))
                callSearchCaixa();
        }

        private void callSearchCaixa()
        {
            using (CaixaUI_Search csc = new CaixaUI_Search(txtCaixa.Text))
            {
                csc.ShowDialog();

                // Takes whatever object the dialog holds when it closes, without checking the
                // dialog result, and shows it through fillCaixa.
                selCaixa = csc.selectedObject;

                fillCaixa();
            }
        }

        private void fillCaixa()
        {
            // emptyIfZero leaves the box empty for a blank cashier instead of showing 0.
            txtCaixa.Text = selCaixa.Codigo.emptyIfZero();
            lblCaixa__Nome.Label = selCaixa.Nome;
        }

        private void ChkClienteVerificaLimite_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Both dependent credit limit options are enabled only while credit limit checking is
            // on.
            chkNaoVenderSemLimite.IsEnabled = chkNaoExibirLimiteCredito.IsEnabled = chkVerificarLimiteCredito.IsChecked.Value;

            // Turning limit checking off also unchecks both dependents, so saveForm cannot store
            // them as true.
            if (!chkVerificarLimiteCredito.IsChecked.Value)
                chkNaoExibirLimiteCredito.IsChecked = chkNaoVenderSemLimite.IsChecked = false;
        }

        private void chkPermiteCredito_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            var _chk = new DevExpress.Xpf.Editors.CheckEdit();
            _chk = (DevExpress.Xpf.Editors.CheckEdit)sender;

            // Allowing credit enables credit change. Disallowing it unchecks and disables that
            // option, so its stored value becomes false.
            if (_chk.IsChecked.Value == true)
                chkTrocoEmCredito.IsEnabled = true;

            else
            {
                chkTrocoEmCredito.IsChecked = false;
                chkTrocoEmCredito.IsEnabled = false;
            }
        }

        private void chkBalancaUtiliza_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            var _chk = new DevExpress.Xpf.Editors.CheckEdit();
            _chk = (DevExpress.Xpf.Editors.CheckEdit)sender;

            // The scale digit count and label return type can be edited only while the scale is in
            // use. Their values are kept when they are disabled.
            if (_chk.IsChecked.Value == true)
            {
                txtBalancaDigitos.IsEnabled = true;
                cbTipoEtiqueta.IsEnabled = true;
            }
            else
            {
                txtBalancaDigitos.IsEnabled = false;
                cbTipoEtiqueta.IsEnabled = false;
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e) => Close();

        private void fillCbTabelaPreco()
        {
            // Inactive price tables are included, so a default that has since gone inactive is
            // still found and shown.
            selTabelaPreco = TabelaPrecoBLL.listAll(listarInativos: true);
            cbTabela.ItemsSource = selTabelaPreco;
            cbTabela.RefreshData();
        }

        private void fillCbSitPadraoFechOS()
        {
            selOS_Situacao = OS_SituacaoBLL.listOnlyAtivos();
            // A single list of active situations feeds all three situation combos; a saved
            // situation that is now inactive is not found, and its combo loads with no selection.
            cbSituacaoPadraoAberturaOS.ItemsSource = cbSituacaoPadraoFechamentoOS.ItemsSource = cbSituacaoPadraoReaberturaOS.ItemsSource = selOS_Situacao;
        }

        private void fillCbTipo()
        {
            // The blank OS_Tipo first gives the combo an empty choice ahead of the types returned
            // by the BLL.
            selTipoOrdemServico = new List<OS_Tipo>() { new OS_Tipo() };
            selTipoOrdemServico.AddRange(OS_TipoBLL.list(""));
            cbTipo.ItemsSource = selTipoOrdemServico;
        }

        private void verificaVendedor()
        {
            try
            {
                // A non-zero code loads that employee. An empty or zero code resets to a blank
                // seller.
                if (txtVendedor.Text.toInt().isNotZero())
                {
                    selVendedor = FuncionarioBLL.get(txtVendedor.Text.toInt());

                    // An inactive employee is rejected: the selection is reset and the message is
                    // thrown to the catch below, which shows it in bStatus.
                    if (selVendedor.Inativo)
                    {
                        selVendedor = new Funcionario();
                        throw new ExceptionFP("Vendedor informado está inativo");
                    }
                }
                else
                    selVendedor = new Funcionario();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Always refreshes the field. For example, an inactive code such as 15 is replaced
                // by an empty box, because a blank Funcionario's code shows as empty.
                fillVendedor();
            }
        }

        private void fillVendedor()
        {
            txtVendedor.Text = selVendedor.Codigo.emptyIfZero();
            lblVendedor__Nome.Label = selVendedor.Nome;
        }

        private void callSearchFuncionario()
        {
            using (FuncionarioUI_Search fcs = new FuncionarioUI_Search(txtVendedor.getStringValue(), true))
            {
                // The selection is applied only when the dialog returns true; cancelling keeps the
                // current seller.
                if ((bool)fcs.ShowDialog())
                {
                    selVendedor = fcs.selectedObject;
                    fillVendedor();
                }
            }
        }

        private void txtVendedor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The Down arrow opens the employee search. An ExceptionFP raised there is shown
                // in bStatus instead of escaping the key handler.
                if (e.Key.Equals(Key.Down))
                    callSearchFuncionario();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e) => verificaVendedor();

        private void searchVendedor_Click(object sender, RoutedEventArgs e) => callSearchFuncionario();

        private void fillProdSemEstoque(bool value)
        {
            // Allowing products without stock disables and unchecks the stock check. Otherwise the
            // box is re-enabled and keeps its current value.
            if (value)
            {
                chkVerificarEstoque.IsEnabled = false;
                chkVerificarEstoque.IsChecked = false;
            }
            else
                chkVerificarEstoque.IsEnabled = true;
        }

        private void chkRecalcularPrecosMovimento_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The validity field is usable only while price recalculation is on. Enabling it
            // selects its contents for typing, and disabling it resets the value to 0.
            if (chkRecalcularPrecosMovimento.IsChecked.Value)
            {
                txtValidadeOrcamento.IsEnabled = true;
                txtValidadeOrcamento.focusAndSelectAll();
            }
            else
            {
                txtValidadeOrcamento.IsEnabled = false;
                txtValidadeOrcamento.EditValue = 0;
            }
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e) => callSearchCaixa();

        private void chkProdSemEstoque_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            fillProdSemEstoque(((DevExpress.Xpf.Editors.CheckEdit)sender).IsChecked.Value);
        }

        /// <summary>
        /// Lets callers write into the status bar; with no argument it clears it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
