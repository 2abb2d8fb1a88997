/*
 * A settings window that loads the stored Saida_Config, shows it in its controls, and saves a new
 * one built from those controls. The constructor checks access permission, logs the access, loads
 * the configuration, fills every combo box, and only then calls fillForm, because fillForm selects
 * items by matching stored values against those lists. btnConfirmar_Click validates with isValid,
 * creates a fresh Saida_Config from the control states, saves it, logs the write and closes the
 * window. The caixa and vendedor text boxes are kept in step with selCaixa and selVendedor through
 * lost-focus lookups and search dialogs. Several checkbox handlers enable, disable or reset the
 * controls that depend on them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Util;
using Util.Extensions;
using Util.Exceptions;
using System.Linq;
using static Entity.Enumerators.DfeEnumerators;

namespace MibeVio.Comercial
{
    public partial class SaidaUI_Config : ThemedWindow
    {
        #region Constants
        public const string SAIDA = "S";
        #endregion

        #region Atributos
        /// <summary>
        /// The caixa currently shown in txtCaixa and lblCaixa__Nome. It is replaced by a lookup, by
        /// the search dialog, or by an empty Caixa, and Codigo 0 means no caixa.
        /// </summary>
        private Caixa selCaixa = new Caixa();
        /// <summary>
        /// The vendedor that btnConfirmar_Click saves as FuncionarioPadrao. Typed text only takes
        /// effect once verificaVendedor or the search dialog has updated this field.
        /// </summary>
        private Funcionario selVendedor = new Funcionario();
        /// <summary>
        /// Kept so fillForm can find the stored TabelaPadrao Ide among the items bound to cbTabela.
        /// </summary>
        private List<TabelaPreco> selTabelaPreco = new List<TabelaPreco>();
        /// <summary>
        /// Read only by fillForm. btnConfirmar_Click declares a local of the same name that shadows
        /// this field, so saved values come only from the controls.
        /// </summary>
        private Saida_Config saidaConfig = new Saida_Config();
        /// <summary>
        /// One list instance is bound to both OS situation combos and is searched by fillForm for
        /// both stored Ides.
        /// </summary>
        private List<OS_Situacao> selOS_Situacao = new List<OS_Situacao>();
        /// <summary>
        /// Ticket layouts for cbTicketSorteio, with a blank LayoutImpressao at index 0 so the combo
        /// can show no layout.
        /// </summary>
        private List<LayoutImpressao> layoutsSorteio = new List<LayoutImpressao>();

        #endregion

        #region Construtores
        public SaidaUI_Config()
        {
            InitializeComponent();
            // The access permission is checked and the access logged before any configuration is
            // read or shown.
            PermissionValidatorBLL.valPermissao(Tela.Saida_Config, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Saida_Config.logAcessou(), Tela.Saida_Config);
            // Loaded before the combos are filled, but only applied to controls by fillForm at the
            // end of the constructor.
            saidaConfig = BLL.Configs.Saida_ConfigBLL.get();
            cbTipoTelaRecebimento.fillByEnum<Enumerators.ConfiguracaoEnumerators.SaidaEnumerators.TipoTelaRecebimentoEnumerator>(true);
            fillCbSitPadraoFechOS();
            fillCbTabelaPreco();
            fillCbGuia();
            cbIndConsumidorFinal.fillByEnum<IndicadorConsumidorFinalEnumerator>();
            cbImpressaoComprovanteTef.fillByEnum<Enumerators.TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator>(true);
            cbTipoParcelamentoPadrao.fillByCharEnum<Enumerators.FinanceiroContaEnumerators.TipoContaEnumerator>();
            cbTipoEtiqueta.fillByEnum<Saida_Config.ETIQUETA_RETORNO>();
            layoutsSorteio = BLL.LayoutImpressaoBLL.listTicket(LayoutImpressao.TIPO_IMPRESSAO_TICKET.COMPLETO);
            // The blank entry is inserted after loading, so it sits ahead of every real layout in
            // the list.
            layoutsSorteio.Insert(0, new LayoutImpressao());
            cbTicketSorteio.ItemsSource = layoutsSorteio;
            // Must run last: it selects items in the lists and enum combos filled above, and a
            // combo filled later would lose its selection.
            fillForm();
        }
        #endregion
        #region Custom Methods  

        /// <summary>
        /// Called with no argument to clear the status area.
        /// </summary>
        public void setStatus(string status = "")
        {
            bStatus.Content = status;
        }
        
        private void fillCbSitPadraoFechOS()
        {
            // Only active situations are listed. A stored situation that is not active is not
            // found by fillForm, and that combo stays unselected.
            selOS_Situacao = BLL.OS_SituacaoBLL.listOnlyAtivos();
            cbSituacaoPadraoFechamentoOS.ItemsSource = selOS_Situacao;
            cbSituacaoPadraoReaberturaOS.ItemsSource = selOS_Situacao;
        }
        private void fillCbTabelaPreco()
        {
            selTabelaPreco = TabelaPrecoBLL.listAll();
            cbTabela.ItemsSource = selTabelaPreco;
            cbTabela.RefreshData();
        }
        private void fillCbGuia()
        {
            // Items come from the AbasSaida enum. fillForm sets the value as a string and
            // btnConfirmar_Click reads it back with getIntValue(false).
            cbGuia.ItemsSource = Util.Enum<Enumerators.ComercialEnumerators.SaidaEnumerators.AbasSaida>.toItemCombobox;
            cbGuia.RefreshData();
        }
        private void fillForm()
        {
            chkProdSemEstoque.IsChecked = saidaConfig.ProdSemEstoque;
            // When ProdSemEstoque is true, this disables and unchecks chkVerificarEsotque before
            // its stored value is applied on the next line.
            fillProdSemEstoque(saidaConfig.ProdSemEstoque);
            chkVerificarEsotque.IsChecked = saidaConfig.VerificarEstoque;

            chkProdAlteraPreco.IsChecked = saidaConfig.ProdAlteraPreco;
            chkBalancaUtiliza.IsChecked = saidaConfig.BalancaUtiliza;
            txtBalancaDigitos.EditValue = saidaConfig.BalancaDigitos;
            cbTipoEtiqueta.selectIndexFromStringValue(saidaConfig.BalancaEtiquetaTipoRetorno.ToString());

            chkClienteAtraso.IsChecked = saidaConfig.ClienteAtraso;
            chkExibirAlertasSpc.IsChecked = saidaConfig.ExibirAlertaSpc;
            chkVerificarContasVencidas.IsChecked = saidaConfig.VerificarContasVencidas;
            chkVerificarLimiteCredito.IsChecked = saidaConfig.VerificarLimiteCredito;
            chkNaoVenderSemLimite.IsChecked = saidaConfig.NaoVenderSemLimite;

            chkMostrarCusto.IsChecked = saidaConfig.MostrarTabelaCusto;
            chkQtdeManual.IsChecked = saidaConfig.QtdeManual;
            chkRecalcularPrecosMovimento.IsChecked = saidaConfig.Recalcular_Produtos_Movimento;

            chkPermiteCredito.IsChecked = saidaConfig.PermiteCredito;
            chkTrocoEmCredito.IsChecked = saidaConfig.TrocoEmCredito;
            // Troco em crédito is only editable when PermiteCredito is on, matching
            // chkPermiteCredito_EditValueChanged.
            chkTrocoEmCredito.IsEnabled = saidaConfig.PermiteCredito;
            chkPrintChaveAcesso.IsChecked = saidaConfig.PrintChaveAcesso;

            cbTipoNovoItem.selectIndexFromStringValue(saidaConfig.ComportNovoItem);
            chkAlterarTabelaRecalcula.IsChecked = saidaConfig.AlteraTabelaRecalcula;

            chkTrocarVendedorAlteraMovProd.IsChecked = saidaConfig.TrocarVendedorAlteraMovProd;
            chkHabilitarClienteComissionado1.IsChecked = saidaConfig.HabilitarClienteComissionado1;
            chkHabilitarClienteComissionado2.IsChecked = saidaConfig.HabilitarClienteComissionado2;
            chkHabilitarVendedor2.IsChecked = saidaConfig.HabilitarVendedor2;

            chkModoMaximizado.IsChecked = saidaConfig.AbrirMaximizado;
            chkShowObsCliente.IsChecked = saidaConfig.ExibirObsCliente;
            cbFocoPadrao.selectIndexFromStringValue(saidaConfig.FocoPadrao);

            // List.Find returns null when no Ide matches, which leaves the combo empty. On save,
            // an empty selection becomes Guid.Empty.
            cbSituacaoPadraoFechamentoOS.SelectedItem = selOS_Situacao.Find(i => i.Ide.Equals(saidaConfig.SituacaoPadrao_Fechamento_OS));
            cbSituacaoPadraoReaberturaOS.SelectedItem = selOS_Situacao.Find(i => i.Ide.Equals(saidaConfig.SituacaoPadrao_Reabertura_OS));
            // If the stored table is not in the list, nothing is selected, and btnConfirmar_Click
            // then saves the Ide of a new TabelaPreco.
            cbTabela.SelectedItem = selTabelaPreco.Find(x => x.Ide.Equals((saidaConfig.TabelaPadrao)));
            cbGuia.EditValue = saidaConfig.GuiaPadrao.ToString();               
            txtValidadeOrcamento.EditValue = saidaConfig.ValidadeVenda;
            chkEnvioEmailAutomaticoNFe.IsChecked = saidaConfig.EnvioEmailAutomaticamenteNFe;
            chkUtilizaTef.IsChecked = saidaConfig.UtilizarTef;
            chkInformacoesPedido.IsChecked = saidaConfig.InformacoesPedido;
            chkMostrarEntregaProgramada.IsChecked = saidaConfig.MostrarEntregaProgramada;
            chkNaoExibirLimiteCredito.IsChecked = saidaConfig.NaoExibirLimiteCredito;
            txtBuscarOrcamentoAbertoAoTrocarCliente.EditValue = saidaConfig.BuscarOrcamentoAbertoAoTrocarCliente;
            chkCalcularFreteAutomatico.IsChecked = saidaConfig.CalcularFreteAutomatico;

            // The freight combo is filled here rather than in the constructor, and it must be
            // filled before the next line selects a value in it.
            cbTipoFretePadrao.fillTipoFreteForConfig();
            cbTipoFretePadrao.selectIndexFromIntValue(saidaConfig.TipoFretePadrao);
            cbTipoTelaRecebimento.selectIndexFromIntValue(saidaConfig.TipoTelaRecebimento);
            cbIndConsumidorFinal.selectIndexFromIntValue(saidaConfig.IndicadorConsumidorFinal);
            cbImpressaoComprovanteTef.selectIndexFromIntValue(saidaConfig.ImpressaoComprovanteTef);
            chkClienteBloqueado.IsChecked = saidaConfig.ClienteBloqueado;
            chkSomaCreditoClienteDeTodasFiliais.IsChecked = saidaConfig.SomaCreditoClienteDeTodasFiliais;
            chkObrigatorioInformarClienteDevolucao.IsChecked = saidaConfig.ObrigatorioInformarClienteDevolucao;
            cbTipoParcelamentoPadrao.selectIndexFromStringValue(saidaConfig.TipoParcelamentoPadrao);
            chkImprimirBoletoComNfe.IsChecked = saidaConfig.ImprimirBoletoComNfe;

            chkAlterarNfceParaNfeCasoCnpj.IsChecked = saidaConfig.AlterarNfceParaNfeCasoCnpj;

            // Only a positive CaixaPadrao is looked up. Zero leaves txtCaixa and the label as the
            // designer set them.
            int c = saidaConfig.CaixaPadrao;
            if (c.isGreaterThanZero())
            {
                selCaixa = CaixaBLL.get(c);
                txtCaixa.Text = selCaixa.Codigo.ToString();
                lblCaixa__Nome.Label = selCaixa.Nome;
            }
            // Each operation selector is filled only when its stored code is positive.
            // OperacaoPadraoNF is stored as a bare int code, while the others are objects holding
            // Codigo, and btnConfirmar_Click saves them in the same two shapes.
            if (saidaConfig.OperacaoPadrao.Codigo.isGreaterThanZero()) ocOperacao.Operacao = BLL.OperacaoBLL.get(saidaConfig.OperacaoPadrao.Codigo);
            if (saidaConfig.OperacaoPadraoNF.isGreaterThanZero()) ocOperacaoNF.Operacao = BLL.OperacaoBLL.get(saidaConfig.OperacaoPadraoNF);
            if (saidaConfig.OperacaoGerarMovTotal.Codigo.isGreaterThanZero()) ocOperacaoGerarMovTotal.Operacao = BLL.OperacaoBLL.get(saidaConfig.OperacaoGerarMovTotal.Codigo);
            if (saidaConfig.OperacaoGerarMovParcial.Codigo.isGreaterThanZero()) ocOperacaoGerarMovParcial.Operacao = BLL.OperacaoBLL.get(saidaConfig.OperacaoGerarMovParcial.Codigo);
            if (saidaConfig.OperacaoTroca.Codigo.isGreaterThanZero()) ocOperacaoTroca.Operacao = BLL.OperacaoBLL.get(saidaConfig.OperacaoTroca.Codigo);
            if (saidaConfig.OperacaoRetornoReserva.Codigo.isGreaterThanZero()) ocOperacaoRetornoReserva.Operacao = BLL.OperacaoBLL.get(saidaConfig.OperacaoRetornoReserva.Codigo);
            if (saidaConfig.OperacaoBaixaReserva.Codigo.isGreaterThanZero()) ocOperacaoBaixaReserva.Operacao = BLL.OperacaoBLL.get(saidaConfig.OperacaoBaixaReserva.Codigo);
            // ClientePadrao is a Guid, and an empty one means no default client, so no lookup is
            // made.
            if (saidaConfig.ClientePadrao.isNotEmpty()) pessoaCliente.Pessoa = BLL.Cli_ForBLL.get(saidaConfig.ClientePadrao);
            if(saidaConfig.FuncionarioPadrao.isGreaterThanZero())
            {
                // fillVendedor then writes the code and name into txtVendedor and
                // lblVendedor__Nome.
                selVendedor = FuncionarioBLL.get(saidaConfig.FuncionarioPadrao);
                fillVendedor();
            }
            // When no layout matches the stored Ide, a new empty LayoutImpressao is assigned
            // instead of null.
            cbTicketSorteio.SelectedItem = layoutsSorteio.FirstOrDefault(i => i.Ide.Equals(saidaConfig.TicketSorteio__Ide)) ?? new LayoutImpressao();
        }

        #endregion

        /// <summary>
        /// Any exception from validation, parsing or saving is caught below and shown in bStatus,
        /// and the window stays open with nothing saved.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs first, so a permission or freight rule failure stops the save before any
                // object is built.
                isValid();
                // A fresh object, so any Saida_Config member not assigned below keeps its default
                // instead of its previously stored value.
                Saida_Config saidaConfig = new Saida_Config();
                // Nullable.Value throws if a checkbox holds null; that exception lands in the
                // catch and is reported in bStatus.
                saidaConfig.ProdSemEstoque = chkProdSemEstoque.IsChecked.Value;
                saidaConfig.VerificarEstoque = chkVerificarEsotque.IsChecked.Value;
                saidaConfig.ProdAlteraPreco = chkProdAlteraPreco.IsChecked.Value;
                // Read from the displayed text, not from selCaixa. Empty text saves 0, and
                // non-numeric text makes int.Parse throw into the catch.
                saidaConfig.CaixaPadrao = string.IsNullOrEmpty(txtCaixa.DisplayText) ? 0 : int.Parse(txtCaixa.DisplayText);
                saidaConfig.BalancaUtiliza = chkBalancaUtiliza.IsChecked.Value;
                saidaConfig.BalancaDigitos = txtBalancaDigitos.getIntValue();
                saidaConfig.BalancaEtiquetaTipoRetorno = cbTipoEtiqueta.getIntValue(false);
                saidaConfig.ClienteAtraso = chkClienteAtraso.IsChecked.Value;
                saidaConfig.ExibirAlertaSpc = chkExibirAlertasSpc.IsChecked.Value;
                saidaConfig.VerificarContasVencidas = chkVerificarContasVencidas.IsChecked.Value;
                saidaConfig.VerificarLimiteCredito = chkVerificarLimiteCredito.IsChecked.Value;
                saidaConfig.NaoVenderSemLimite = chkNaoVenderSemLimite.IsChecked.Value;
                saidaConfig.MostrarTabelaCusto = chkMostrarCusto.IsChecked.Value;
                saidaConfig.QtdeManual = chkQtdeManual.IsChecked.Value;
                saidaConfig.Recalcular_Produtos_Movimento = chkRecalcularPrecosMovimento.IsChecked.Value;
                saidaConfig.PermiteCredito = chkPermiteCredito.IsChecked.Value;
                saidaConfig.PrintChaveAcesso = chkPrintChaveAcesso.IsChecked.Value;
                saidaConfig.ComportNovoItem = cbTipoNovoItem.getStringValue();
                saidaConfig.AlteraTabelaRecalcula = chkAlterarTabelaRecalcula.IsChecked.Value;
                // Taken from selVendedor, so this is whatever the last lookup or search resolved,
                // not the raw text of txtVendedor.
                saidaConfig.FuncionarioPadrao = selVendedor.Codigo;
                saidaConfig.TrocarVendedorAlteraMovProd = chkTrocarVendedorAlteraMovProd.IsChecked.Value;
                saidaConfig.HabilitarClienteComissionado1 = chkHabilitarClienteComissionado1.IsChecked.Value;
                saidaConfig.HabilitarClienteComissionado2 = chkHabilitarClienteComissionado2.IsChecked.Value;
                saidaConfig.HabilitarVendedor2 = chkHabilitarVendedor2.IsChecked.Value;
                saidaConfig.AbrirMaximizado = chkModoMaximizado.IsChecked.Value;
                saidaConfig.FocoPadrao = cbFocoPadrao.getStringValue();
                // A null selection saves Guid.Empty, the same value fillForm fails to match when
                // it reloads.
                saidaConfig.SituacaoPadrao_Fechamento_OS = (OS_Situacao)cbSituacaoPadraoFechamentoOS.SelectedItem != null ? ((OS_Situacao)cbSituacaoPadraoFechamentoOS.SelectedItem ?? new OS_Situacao()).Ide : Guid.Empty;
                saidaConfig.SituacaoPadrao_Reabertura_OS = (OS_Situacao)cbSituacaoPadraoReaberturaOS.SelectedItem != null ? ((OS_Situacao)cbSituacaoPadraoReaberturaOS.SelectedItem ?? new OS_Situacao()).Ide : Guid.Empty;
                saidaConfig.TabelaPadrao = ((TabelaPreco)cbTabela.SelectedItem ?? new TabelaPreco()).Ide;
                saidaConfig.GuiaPadrao = cbGuia.getIntValue(false);
                // TrocoEmCredito is forced to false whenever PermiteCredito is off, whatever the
                // checkbox shows.
                if (saidaConfig.PermiteCredito) saidaConfig.TrocoEmCredito = chkTrocoEmCredito.IsChecked.Value;
                else saidaConfig.TrocoEmCredito = false;
                saidaConfig.OperacaoPadrao = ocOperacao.Operacao;
                // Only the code is stored for the NF operation. This mirrors fillForm, which looks
                // it up with OperacaoBLL.get(OperacaoPadraoNF).
                saidaConfig.OperacaoPadraoNF = ocOperacaoNF.Operacao.Codigo;
                saidaConfig.OperacaoGerarMovTotal = ocOperacaoGerarMovTotal.Operacao;
                saidaConfig.OperacaoGerarMovParcial = ocOperacaoGerarMovParcial.Operacao;
                saidaConfig.OperacaoTroca = ocOperacaoTroca.Operacao;
                saidaConfig.OperacaoRetornoReserva = ocOperacaoRetornoReserva.Operacao;
                saidaConfig.OperacaoBaixaReserva = ocOperacaoBaixaReserva.Operacao;
                // No client selected saves Guid.Empty, which fillForm treats as "no default
                // client" through isNotEmpty.
                saidaConfig.ClientePadrao = pessoaCliente.Pessoa?.Ide ?? Guid.Empty;
                saidaConfig.ExibirObsCliente = chkShowObsCliente.IsChecked.Value;
                saidaConfig.ValidadeVenda = txtValidadeOrcamento.getIntValue();
                saidaConfig.EnvioEmailAutomaticamenteNFe = chkEnvioEmailAutomaticoNFe.IsChecked.Value;
                saidaConfig.UtilizarTef = chkUtilizaTef.IsChecked.Value;
                saidaConfig.InformacoesPedido = chkInformacoesPedido.IsChecked.Value;
                saidaConfig.MostrarEntregaProgramada = chkMostrarEntregaProgramada.IsChecked.Value;
                saidaConfig.NaoExibirLimiteCredito = chkNaoExibirLimiteCredito.IsChecked.Value;
                saidaConfig.BuscarOrcamentoAbertoAoTrocarCliente = txtBuscarOrcamentoAbertoAoTrocarCliente.getIntValue();
                saidaConfig.CalcularFreteAutomatico = chkCalcularFreteAutomatico.IsChecked.Value;
                saidaConfig.TipoFretePadrao = cbTipoFretePadrao.getIntValue(false);
                saidaConfig.TipoTelaRecebimento = cbTipoTelaRecebimento.getIntValue(false);
                saidaConfig.IndicadorConsumidorFinal = cbIndConsumidorFinal.getIntValue(false);
                saidaConfig.ImpressaoComprovanteTef = cbImpressaoComprovanteTef.getIntValue(false);
                saidaConfig.ClienteBloqueado = chkClienteBloqueado.IsChecked.Value;
                saidaConfig.SomaCreditoClienteDeTodasFiliais = chkSomaCreditoClienteDeTodasFiliais.IsChecked.Value;
                // With the blank index-0 layout selected, the Ide of that blank entry is saved.
                saidaConfig.TicketSorteio__Ide = cbTicketSorteio.toObj<LayoutImpressao>().Ide;
                saidaConfig.ObrigatorioInformarClienteDevolucao = chkObrigatorioInformarClienteDevolucao.IsChecked.Value;
                saidaConfig.TipoParcelamentoPadrao = cbTipoParcelamentoPadrao.getStringValue();
                saidaConfig.ImprimirBoletoComNfe = chkImprimirBoletoComNfe.IsChecked.Value;
                saidaConfig.AlterarNfceParaNfeCasoCnpj = chkAlterarNfceParaNfeCasoCnpj.IsChecked.Value;

                // Saved first; the log, the message and Close only run if save does not throw.
                BLL.Configs.Saida_ConfigBLL.save(saidaConfig);
                BLL.LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, "Gravou configurações da tela de Saídas", Tela.Saida_Config);
                // The values only reach other screens when they are opened again.
                MessageBox.Show("Para que as configurações sejam aplicadas feche e abra a tela novamente");
                this.Close();

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void isValid()
        {

            // Write permission is checked at save time, separately from the access check in the
            // constructor.
            PermissionValidatorBLL.valPermissao(Tela.Saida_Config, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            // Automatic freight calculation needs a real freight type. For example, if the
            // checkbox is checked and the combo is on Sem_Frete, ExceptionFP is thrown, its
            // message appears in bStatus, and nothing is saved.
            if (chkCalcularFreteAutomatico.IsChecked.Value && cbTipoFretePadrao.getIntValue(false).Equals(Enumerators.MovimentoEnumerators.TipoFreteEnumerator.Sem_Frete.toInt()))
                throw new ExceptionFP("Tipo de frete inválido para o calculo automático de frete");
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Closes without saving; the edits in the controls are discarded.
            Close();
        }

        /// <summary>
        /// Dados do caixa
        /// </summary>
        private void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;
            // A Codigo of 0 would otherwise show as "0", so the box is emptied instead.
            if (selCaixa.Codigo == 0) txtCaixa.Text = string.Empty;
        }

        private void callSearchCaixa(string start_filtro)
        {
            // Opens a modal caixa search pre-filtered with the current text. Disposal through
            // using happens after the selection has been read.
            using (Financeiro.CaixaUIs.CaixaUI_Search caixaUI_Search = new Financeiro.CaixaUIs.CaixaUI_Search(start_filtro))
            {
                caixaUI_Search.ShowDialog();
                selCaixa = caixaUI_Search.selectedObject;
                txtCaixa.Text = selCaixa.Codigo.ToString();
                lblCaixa__Nome.Label = selCaixa.Nome;
                // A result with Codigo 0 leaves the box empty rather than showing 0.
                if (caixaUI_Search.selectedObject.Codigo == 0) txtCaixa.Text = string.Empty;
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the caixa search using the typed text as its starting filter.
            if (e.Key == Key.Down)
                callSearchCaixa(txtCaixa.Text);
        }

        /// <summary>
        /// Resolves typed text into selCaixa. For example, "12" is looked up with CaixaBLL.get(12)
        /// and the text is cleared if that returns Codigo 0. "abc" or an empty box resets to an
        /// empty Caixa and clears both the box and the label.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            setStatus("");
            if (!string.IsNullOrEmpty(txtCaixa.Text))
            {
                int output;
                if (int.TryParse(txtCaixa.Text, out output))
                {
                    selCaixa = CaixaBLL.get(int.Parse(txtCaixa.Text));
                    lblCaixa__Nome.Label = selCaixa.Nome;
                    if (selCaixa.Codigo == 0) txtCaixa.Text = string.Empty;
                }
                else
                {
                    selCaixa = new Caixa();
                    lblCaixa__Nome.Label = string.Empty;
                    txtCaixa.Text = string.Empty;
                }
            }
            else
            {
                selCaixa = new Caixa();
                lblCaixa__Nome.Label = string.Empty;
                txtCaixa.Text = string.Empty;
            }
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.Text);
        }

        private void chkBalancaUtiliza_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.CheckEdit chkBalancaUtiliza = new DevExpress.Xpf.Editors.CheckEdit();

            // The sender is the balance checkbox whose checked state drives both balance fields.
            chkBalancaUtiliza = (DevExpress.Xpf.Editors.CheckEdit)sender;
            // Digit count and label return type only matter when a scale is used, so both are
            // editable only while the box is checked.
            if (chkBalancaUtiliza.IsChecked.Value)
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

        private void chkPermiteCredito_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.CheckEdit chkPermiteCredito = new DevExpress.Xpf.Editors.CheckEdit();

            chkPermiteCredito = (DevExpress.Xpf.Editors.CheckEdit)sender;
            // Turning credit off also unchecks TrocoEmCredito, so a disabled box cannot keep a
            // checked value.
            if (chkPermiteCredito.IsChecked.Value)
                chkTrocoEmCredito.IsEnabled = true;
            else
            {
                chkTrocoEmCredito.IsChecked = false;
                chkTrocoEmCredito.IsEnabled = false;
            }
        }

        private void chkVerificarEsotque_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.CheckEdit chkVerificarEsotque = new DevExpress.Xpf.Editors.CheckEdit();

            chkVerificarEsotque = (DevExpress.Xpf.Editors.CheckEdit)sender;
            fillProdSemEstoque(chkVerificarEsotque.IsChecked.Value);
        }
        /// <summary>
        /// True disables and unchecks chkVerificarEsotque. False re-enables it but leaves its
        /// checked state as it was.
        /// </summary>
        private void fillProdSemEstoque(bool value)
        {
            if (value)
            {
                chkVerificarEsotque.IsEnabled = false;
                chkVerificarEsotque.IsChecked = false;
            }
            else
                chkVerificarEsotque.IsEnabled = true;
        }

        /// <summary>
        /// Resolves txtVendedor into selVendedor. A numeric code is looked up. An inactive vendedor
        /// is reset to an empty Funcionario, the boxes are cleared, and an ExceptionFP is thrown
        /// and then caught below to show the message. Non-numeric or empty text gives an empty
        /// Funcionario.
        /// </summary>
        private void verificaVendedor()
        {
            try
            {
                
                if (!string.IsNullOrEmpty(txtVendedor.Text))
                {
                    int output;
                    if (int.TryParse(txtVendedor.Text, out output))
                    {
                        selVendedor = FuncionarioBLL.get(int.Parse(txtVendedor.Text));
                        if (selVendedor.Inativo)
                        {
                            selVendedor = new Funcionario();
                            fillVendedor();
                            // Thrown after fillVendedor, so the cleared fields are already visible
                            // when the message appears in the status area.
                            throw new ExceptionFP("Vendedor informado está inativo");
                        }    
                    }
                    else
                        selVendedor = new Funcionario();
                }
                else
                    selVendedor = new Funcionario();
                // Rewrites the box from selVendedor, so it always shows the resolved code, or
                // nothing for code 0.
                fillVendedor();
            }
            catch (Exception ex)
            {
                setStatus(ex.getExceptionMessage());
            }
        }

        private void fillVendedor()
        {
            txtVendedor.Text = selVendedor.Codigo.ToString();
            lblVendedor__Nome.Label = selVendedor.Nome;
            // Code 0 means no vendedor, so the box is shown empty instead of "0".
            if (selVendedor.Codigo == 0) txtVendedor.Text = string.Empty;

        }

        private void callSearchFuncionario(string start_filtro)
        {
            // The dialog is modal. Its selectedObject replaces selVendedor whatever it holds, and
            // fillVendedor refreshes the display.
            using (Configuracoes.FuncionarioUIs.FuncionarioUI_Search funcionarioUI_Search = new Configuracoes.FuncionarioUIs.FuncionarioUI_Search(start_filtro, true))
            {
                funcionarioUI_Search.ShowDialog();
                selVendedor = funcionarioUI_Search.selectedObject;
                fillVendedor();
            }
        }

        private void txtVendedor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only ExceptionFP is caught here; any other exception from the search dialog
                // propagates out of the handler.
                if (e.Key == Key.Down)
                    callSearchFuncionario(txtVendedor.Text);
            }
            catch (ExceptionFP x)
            {
                setStatus(x.getExceptionMessage());
            }
        }

        /// <summary>
        /// Leaving the box resolves the typed code, so selVendedor matches the text before a save
        /// reads it.
        /// </summary>
        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e) => verificaVendedor();

        private void searchVendedor_Click(object sender, RoutedEventArgs e) => callSearchFuncionario(txtVendedor.Text);
       
        private void ChkClienteVerificaLimite_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e) {
            // Both dependent options are editable only while VerificarLimiteCredito is checked.
            // This reads chkVerificarLimiteCredito directly rather than the sender.
            chkNaoVenderSemLimite.IsEnabled = chkNaoExibirLimiteCredito.IsEnabled = chkVerificarLimiteCredito.IsChecked.Value;
            // Unchecking VerificarLimiteCredito also unchecks both dependents, so no hidden true
            // value is saved.
            if (!chkVerificarLimiteCredito.IsChecked.Value)
                chkNaoVenderSemLimite.IsChecked = chkNaoExibirLimiteCredito.IsChecked = false;
        }

        private void chkRecalcularPrecosMovimento_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            
            // Checking RecalcularPrecosMovimento enables the validity field and puts the cursor in
            // it. Unchecking disables it and sets it to 0, which btnConfirmar_Click then saves as
            // ValidadeVenda.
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

        private void chkCalcularFreteAutomatico_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // The freight type is editable only while automatic calculation is on.
            cbTipoFretePadrao.IsEnabled = chkCalcularFreteAutomatico.IsChecked.Value;
            // Resetting to Sem_Frete when unchecked leaves a value that isValid accepts, because
            // its rule only applies while the checkbox is checked.
            if (!chkCalcularFreteAutomatico.IsChecked.Value) cbTipoFretePadrao.selectIndexFromIntValue((int)Enumerators.MovimentoEnumerators.TipoFreteEnumerator.Sem_Frete);
        }
    }
}
