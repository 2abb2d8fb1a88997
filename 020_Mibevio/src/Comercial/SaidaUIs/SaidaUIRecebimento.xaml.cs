/*
 * Runs the payment-receipt window for an outgoing sale (Movimento), from picking a payment form to
 * completing (efetivando) the sale. The window behaves as a state machine on WindowsMode: key
 * handlers and clicks move it through the modes, and showWindowsMode redraws the matching panels.
 * The flow is: pick a form, pick an installment, pick a down payment (entrada) if one is required,
 * fill in details, then confirmDetail. confirmDetail runs TEF/Pix dialogs, adds the financial
 * records to the movement and calls efetivaVenda once nothing remains to receive. The sel* fields
 * hold the in-progress selection between these steps, and the CresceVendas helpers send, finish or
 * cancel the sale at the start and at completion.
 */
using BLL;
using BLL.CresceVendas;
using BLL.Tef;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.WindowsUI;
using MibeVio.CRM;
using MibeVio.Financeiro.ContaBancariaUIs;
using MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Models.Input.CresceVendasInputModels;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using AdministradoraCartaoEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interação lógica para SaidaUIRecebimento.xaml
    /// </summary>
    public partial class SaidaUIRecebimento : ThemedWindow, IDisposable
    {
        /// <summary>
        /// The sale being received. It is replaced by the constructor argument, and every method
        /// reads its totals and its Financeiro records.
        /// </summary>
        public Movimento movimento = new Movimento();
        /// <summary>
        /// Payment forms offered to the operator. It is loaded once in the constructor, and
        /// fillGridFormaPagamento recomputes its ValorCondicao values whenever the amount to
        /// receive changes.
        /// </summary>
        private List<FormaPagamento> loFormaPagamento = new List<FormaPagamento>();
        /// <summary>
        /// Forms allowed as a down payment (entrada). It is built from loFormaPagamento in the
        /// constructor and used by the entrada tile and grid lists.
        /// </summary>
        private List<FormaPagamento> loFormaPagamentoEntrada= new List<FormaPagamento>();
        /// <summary>
        /// Form currently being received. A new FormaPagamento with an empty Ide means nothing is
        /// selected, and closeWindow and fillTilesFormaPagamentoSelecionada test for that.
        /// </summary>
        private FormaPagamento selFormaPagamento = new FormaPagamento();
        private FormaPagamento selFormaPagamentoEntrada = new FormaPagamento();
        /// <summary>
        /// Form passed in by the caller for quick receipt. showRecebimentoRapidoInicio copies it
        /// back into selFormaPagamento whenever the quick flow restarts.
        /// </summary>
        private FormaPagamento selFormaPagamentoRecebimentoRapido = new FormaPagamento();
        /// <summary>
        /// Installment chosen for selFormaPagamento. Its DetalheParcela carries the card
        /// administrator and bank account typed in the detail panels.
        /// </summary>
        private FormaPagamentoParcela selParcela = new FormaPagamentoParcela();
        private FormaPagamentoParcela selParcelaEntrada = new FormaPagamentoParcela();
        /// <summary>
        /// Financial records built for the main form before they are added to the movement. The
        /// grid, TEF, Pix and account-fill steps all edit this same list.
        /// </summary>
        private List<Movimento_Financeiro> selFinanceiroAdicionar = new List<Movimento_Financeiro>();
        /// <summary>
        /// Financial record(s) for the down payment. These are filled for cheque entradas and
        /// passed to TEF when the entrada is processed.
        /// </summary>
        private List<Movimento_Financeiro> selFinanceiroAdicionarEntrada = new List<Movimento_Financeiro>();
        /// <summary>
        /// Snapshot of selFinanceiroAdicionar handed to the add, validate and revert calls.
        /// efetivaVenda also appends the generated change (troco) record here, so a failure can
        /// revert everything added in one step.
        /// </summary>
        private List<Movimento_Financeiro> selFinanceiroAdicionarParaEfetivar = new List<Movimento_Financeiro>();
        /// <summary>
        /// True only while an error message box is open. showMessageErroWindow sets it before
        /// showing the box and clears it after.
        /// </summary>
        private bool dialogShown = false;
        /// <summary>
        /// Stays true after an error box closes, until a key-up is consumed. tratarEnterShowDialog
        /// uses it so the key that dismissed the box is not run again as a window shortcut.
        /// </summary>
        private bool handlerDialogShow = false;
        /// <summary>
        /// Screen states. showWindowsMode maps each value to the panels it shows. The shortcut
        /// handlers dispatch on the current value, so a new mode needs entries in both places.
        /// </summary>
        public enum MODE
        {
            NONE,
            FORMAS_TILE,
            FORMAS_GRID,
            SELECT_ENTRADA_TILE,
            SELECT_ENTRADA_GRID,
            DETALHE_ENTRADA,
            DETALHE_PARCELA,
            FORMAS_LANCADA_TILE,
            FORMAS_LANCADA_GRID,
        }
        /// <summary>
        /// Window flavour. The alias members share the numeric values of OUTRAS_OPCOES and
        /// RECEBIMENTO_RAPIDO, so Equals comparisons treat each alias and its target as the same
        /// value.
        /// </summary>
        public enum TIPO
        {
            OUTRAS_OPCOES,
            RECEBIMENTO_RAPIDO,
            // The names the PDV's callers use
            todosCredito = OUTRAS_OPCOES,
            RECEBIMENTO = RECEBIMENTO_RAPIDO
        }
        /// <summary>
        /// Set at the end of the constructor so that the first window key-up is ignored.
        /// ContentRendered clears it, and so does the first key-up itself.
        /// </summary>
        private bool skipKeyInitializeWindow = false;
        private bool verificarEstoqueAoEfetivar = false;
        private MODE WindowsMode = MODE.NONE;
        private TIPO WindowsTipo = TIPO.OUTRAS_OPCOES;
        /// <summary>
        /// Change-handling choice passed to the efetivation. efetivaVenda overwrites it with the
        /// operator's choice or with PERDE_DIFERENCA before each use.
        /// </summary>
        private Movimento_Financeiro.TIPO troco = Movimento_Financeiro.TIPO.GERAR_CREDITO_DIFERENCA;
        /// <summary>
        /// Barcodes already accepted as customer credit in this window. confirmCodebarCredito
        /// appends to it, and the credit validators receive it to reject duplicates.
        /// </summary>
        private List<String> listHistoryCodes = new List<string>();
        /// <summary>
        /// Controls whether the card-administrator fields and the resumo grid's detail columns can
        /// be edited. The constructor computes it from a negative permission or the sale's
        /// Liberou_Saida flag.
        /// </summary>
        private bool permiteAlterarDetalheRecebimento = true;
        private Saida_Config configMibevio;
        private Window ownerWindow = null;
        /// <summary>
        /// Amount requested by the caller for quick receipt. sendVendaInicialCresceVendas can lower
        /// it to the remaining amount after a discount.
        /// </summary>
        private decimal valorToReceber = 0;
        /// <summary>
        /// Set when the CresceVendas start call fails with a "bloqueado" message.
        /// sendVendaFinalCresceVendas then marks the sale ERRO and skips sending.
        /// </summary>
        private bool clienteBloqueadoCresceVendas = false;

        /// <summary>
        /// Builds the window and decides its opening screen. Depending on the state, construction
        /// can complete the sale or close the window before it is shown, so callers should check
        /// movimento.Efetivado and DialogResult after ShowDialog returns.
        /// </summary>
        public SaidaUIRecebimento(Movimento movimentoSaida, bool verificarEstoqueAoEfetivar, FormaPagamento formaPagamento = null, TIPO windowsTipo = TIPO.OUTRAS_OPCOES, decimal valorReceber = 0, Window owner = null, Saida_Config configMibevio = null)
        {
            // The theme is applied before InitializeComponent, so the controls are created with
            // the user's theme.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();

            movimento = movimentoSaida;

            this.selFormaPagamentoRecebimentoRapido = formaPagamento ?? new FormaPagamento();
            this.WindowsTipo = windowsTipo;
            this.ownerWindow = owner;
            this.configMibevio = configMibevio;
            this.valorToReceber = valorReceber;

            // Runs before the payment forms load, because a CresceVendas discount can change the
            // remaining amount. If this call throws, the exception leaves the constructor and no
            // window is created.
            sendVendaInicialCresceVendas();

            // Loads the active forms except discounted or interest-bearing cash. The flag passed
            // selects the self-service (autoatendimento) variant when the PDV is in that mode.
            loFormaPagamento = FormaPagamentoBLL.listAllOnlyAtivoAndNotDinheiroComDescontoJuro(Login.get.PDV?.isModoAutoatendimento() ?? false);
            loFormaPagamento.RemoveAll(x => x.AdministradoraCartao.ShipayPixDict.Equals("Pix Saque")); //Tira do pdv o pix saque, que não é usado no recebimento.
            // Each entrada candidate goes through deepCloneByExpressionTree, so selecting and
            // editing an entrada works on a separate object from the main list entry.
            loFormaPagamentoEntrada.AddRange(loFormaPagamento.Where(i => i.UsarComoEntrada).Select(i => i.deepCloneByExpressionTree()).ToList());
            cbContaBancariaCarteira.ItemsSource = ContaBancariaCarteiraBLL.listAllAtivo();
            // Editing is allowed if valPermissaoNegativaBoolean returns true for the "do not allow
            // changing details" screen, or if the sale was already released (Liberou_Saida). The
            // two administrator code boxes follow this flag.
            permiteAlterarDetalheRecebimento = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarDetalhesNoRecebimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User) || movimento.Liberou_Saida;
            txtAdministradoraCartao__Codigo.IsEnabled = txtAdministradoraCartaoCodigoPix.IsEnabled = permiteAlterarDetalheRecebimento;
            

            // fillTotal(true) first sets txtValorReceber to the remaining amount.
            // fillGridFormaPagamento then computes each form's value from it, so the order of
            // these two calls matters.
            fillTotal(true);
            fillGridFormaPagamento();

            showWindowsMode();
            txtValorReceber.focusAndSelectAll();

            // When the config says so, stock is checked before any payment is taken. The
            // constructor itself only performs this check and does not catch a failure from it.
            if (getCurrentConfig().VerificarEstoqueAntesRecebimento) MovimentoBLL.checkEstoque(movimento);

            // An already-completed financial opens on the summary tiles. Quick receipt goes
            // straight to the passed form. Otherwise checkForEfetivarVenda may complete a sale
            // that is already fully paid.
            if (movimento.isEfetivadoFinanceiro()) showFormaLancadaTile();
            else if (this.WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO)) fillFormForRecebimentoRapido(this.valorToReceber);
            else if (this.WindowsTipo.Equals(TIPO.OUTRAS_OPCOES)) checkForEfetivarVenda();

            // Runs after the initial screen is chosen, so that self-service mode can replace the
            // standard layout.
            configAutoatendimento();

            // Set last, so that a key-up during construction is not consumed. The next key-up is
            // ignored unless ContentRendered has cleared the flag first.
            skipKeyInitializeWindow = true;
            this.verificarEstoqueAoEfetivar = verificarEstoqueAoEfetivar;

            // Activates the window once it is loaded, so it takes keyboard focus above its owner.
            this.Loaded += (o, e) => { this.Activate(); };
        }

        /// <summary>
        /// In self-service mode with an unfinished financial, hides the standard grid and shows all
        /// payment forms as large tiles. The cancel button is shown in self-service mode either
        /// way.
        /// </summary>
        private void configAutoatendimento()
        {
            if (Login.get.PDV?.isModoAutoatendimento() ?? false)
            {
                if (movimento.isNotEfetivadoFinanceiro())
                {
                    hideAllLayoutsAndGrids();
                    lycGridFormaPagamento.Visibility = System.Windows.Visibility.Collapsed;
                    scvFormaPagamento.Visibility = itcFormaPagamentoAutoatendimento.Visibility = System.Windows.Visibility.Visible;
                    itcFormaPagamentoAutoatendimento.ItemsSource = this.loFormaPagamento;
                }
                btnCancelarAutoatendimento.Visibility = System.Windows.Visibility.Visible;
            }
        }

        #region [Métodos Core]
        public void Dispose()
        {
            
        }

        /// <summary>
        /// Central shortcut router for the window. Child controls run tratarEnterShowDialog first,
        /// so the key that closed an error box is not handled twice.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Swallows exactly one key-up while the flag is set, then clears it.
            if (skipKeyInitializeWindow) skipKeyInitializeWindow = false;
            else
            {
                #region [Atalhos]
                // Left jumps to the forms grid, Escape goes back or closes, F1 to F12 pick tiles
                // or actions depending on the mode, and Alt+V (reported as SystemKey) focuses the
                // amount box, but only in MODE.NONE.
                if(e.Key.Equals(Key.Left)) callLeft();
                else if (e.Key.Equals(Key.Escape)) callEsc(e);
                else if (e.Key.Equals(Key.F1)) callFx(1);
                else if (e.Key.Equals(Key.F2)) callF2();
                else if (e.Key.Equals(Key.F3)) callFx(3);
                else if (e.Key.Equals(Key.F4)) callFx(4);
                else if (e.Key.Equals(Key.F5)) callFx(5);
                else if (e.Key.Equals(Key.F6)) callFx(6);
                else if (e.Key.Equals(Key.F7)) callFx(7);
                else if (e.Key.Equals(Key.F8)) callFx(8);
                else if (e.Key.Equals(Key.F9)) callF9(9);
                else if (e.Key.Equals(Key.F10) || e.SystemKey.Equals(Key.F10))
                {
                    // WPF reports F10 as a system key, so both Key and SystemKey are tested. The
                    // event is marked handled after the action runs.
                    callFx(10);
                    e.Handled = true;
                }
                else if (e.Key.Equals(Key.F11)) callFx(11);
                else if (e.Key.Equals(Key.F12)) callF12();
                else if (e.SystemKey.Equals(Key.V) && Keyboard.Modifiers.Equals(ModifierKeys.Alt) && WindowsMode.Equals(MODE.NONE)) callFocoValorAReceber();
                #endregion
                // Clears the post-dialog guard at the end of every non-skipped window key-up, so
                // at most one key-up is swallowed after an error box.
                handlerDialogShow = false;
            }
        }

        /// <summary>
        /// Shows the remaining or change box. A value reported by isLessThanZero is change: for
        /// -5.00 the label reads "Troco:" with 5.00. A value of 12.50 reads "Falta:" with 12.50.
        /// Zero takes the "Falta:" branch with 0.00.
        /// </summary>
        private void fillFaltaTroco(decimal valorTrocoFalta)
        {
            if(valorTrocoFalta.isLessThanZero())
            {
                var converter = new System.Windows.Media.BrushConverter();
                var brush = (System.Windows.Media.Brush)converter.ConvertFromString("#2CC233");
                lgbFalta.BorderBrush = lgbFalta.Background = brush;
                lblValorFalta.Content = (valorTrocoFalta * -1).ToString("n2");
                lblFalta.Text = "Troco:";

            } else
            {
                var converter = new System.Windows.Media.BrushConverter();
                var brush = (System.Windows.Media.Brush)converter.ConvertFromString("#FC3C3F");
                lgbFalta.BorderBrush = lgbFalta.Background = brush;
                lblValorFalta.Content = valorTrocoFalta.ToString("n2");
                lblFalta.Text = "Falta:";
            }
        }

        /// <summary>
        /// Refreshes the totals. With resetValorReceber the amount box gets the remaining amount,
        /// clamped to 0 when negative: a remaining amount of -3.00 puts 0 in the box.
        /// </summary>
        private void fillTotal(bool resetValorReceber = true)
        {
            //Preenche os labels que tem no movimento
            if(resetValorReceber) txtValorReceber.EditValue = movimento.getValorRestanteVenda.isLessThanZero() ? 0 : movimento.getValorRestanteVenda;
            lblValorTotal.Content = movimento.Total_Final.ToString("n2");
            lblValorRecebido.Content = movimento.RecebidoTotalComDevolucao.ToString("n2");
            fillFaltaTroco(movimento.getValorRestanteVendaComTroca());
            // Only the idle screen gets the view-receipts link and the automatic jump to the
            // summary.
            if(WindowsMode.Equals(MODE.NONE))
            {
                if(movimento.RecebidoTotalComDevolucao.isGreaterThanZero()) lblVisualizarRecebimentos.Visibility = System.Windows.Visibility.Visible;
                else lblVisualizarRecebimentos.Visibility = System.Windows.Visibility.Collapsed;

                // A fully paid sale that still has a card without an administrator, or an
                // unprocessed TEF, opens the summary tiles so the operator can resolve it.
                if(movimento.getValorRestanteVenda.isLessThanEqualToZero() && movimento.hasCartaoSemAdministradoraOuTefSemProcessamento()) showFormaLancadaTile();
            }
        }

        /// <summary>
        /// Recomputes each form's ValorCondicao for the typed amount before rebinding, so the grid
        /// shows per-form values that follow txtValorReceber.
        /// </summary>
        private void fillGridFormaPagamento()
        {
            FormaPagamentoBLL.fillValorCondicao(loFormaPagamento, txtValorReceber.getDecimalValue());
            gridFormaPagamento.ItemsSource = loFormaPagamento;
            gridFormaPagamento.RefreshData();
        }
        private void tableViewFormaPagamento_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            selectFormaGridAndShowTilesOrDetail();
        }

        /// <summary>
        /// Quick-receipt entry point. It sets the amount, tries to complete at once (this succeeds
        /// only if nothing remains), and otherwise opens the passed form's tiles or detail.
        /// </summary>
        public void fillFormForRecebimentoRapido(decimal valorReceber)
        {
            try
            {
                lycGridFormaPagamento.Visibility = System.Windows.Visibility.Collapsed;
                txtValorReceber.EditValue = valorReceber;
                selFormaPagamentoRecebimentoRapido.ValorCondicao = valorReceber;
                selFormaPagamentoRecebimentoRapido.ValorRestanteVendaCondicao = valorReceber;

                // Called with false because the window may not yet be shown as a dialog, and
                // setting DialogResult on such a window throws in WPF.
                efetivaVenda(false);

                if(!movimento.Efetivado) showRecebimentoRapidoInicio();
            } catch(Exception ex)
            {
                // With change pending, the error is rethrown to the caller instead of being shown
                // here.
                if (movimento.getTrocoValor().isGreaterThanZero()) throw ex;
                showMessageErroWindow(ex.getCompleteExceptionMessage());
            }
        }

        /// <summary>
        /// Completes the sale at open time when nothing is left to receive, unless a Shipay Pix
        /// lacks its confirmation file (then the summary opens instead).
        /// </summary>
        public void checkForEfetivarVenda()
        {
            try
            {
                // Called with true before anything else, so checks in isEfetivado run first. Any
                // exception is handled by the catch below.
                MovimentoBLL.isEfetivado(movimento, true);
                // Completion also requires that the block-efetivation permission is not set, that
                // the sale is not a delivery, and that no card or TEF is pending. efetivaVenda
                // itself acts only when the remaining amount is zero or less.
                if (movimento.FinanceiroOnlyAtivos.Exists(i=>i.Movimento_TEF.isPixShipay() && i.Movimento_TEF.Arq_Confirmacao_Venda.isEmpty())) showFormaLancadaTile();
                else if (!PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.NaoPermiteEfetivarFinanceiroMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) && movimento.isNotDelivery() && movimento.hasNotCartaoSemAdministradoraOuTefSemProcessamento()) efetivaVenda(false);
            }
            catch (Exception ex)
            {
                if (movimento.getTrocoValor().isGreaterThanZero()) throw ex;
                showMessageErroWindow(ex.getCompleteExceptionMessage());
            }
        }

        /// <summary>
        /// Collapses every panel, grid and label group. showWindowsMode and the detail screens then
        /// turn on only the parts they need, so a new panel must also be collapsed here.
        /// </summary>
        private void hideAllLayoutsAndGrids()
        {
            //Esconde todos
            itcFormaPagamentoDetalhe.Visibility = Visibility.Collapsed;
            itcFormaPagamentoEntrada.Visibility = Visibility.Collapsed;
            itcFormaPagamentoLancada.Visibility = Visibility.Collapsed;

            gridFormaPagamentoParcela.Visibility = Visibility.Collapsed;
            gridFormaPagamentoEntrada.Visibility = Visibility.Collapsed;
            gridParcelasResumo.Visibility = Visibility.Collapsed;

            lycDetailFormaPagamento.Visibility = Visibility.Collapsed;
            lygContaBancaria.Visibility = Visibility.Collapsed;
            lygCartao.Visibility = Visibility.Collapsed;
            lygCreditoCliente.Visibility = Visibility.Collapsed;
            lygConfirmButton.Visibility = Visibility.Collapsed;
            
            gbxOnlyForma.Visibility = Visibility.Collapsed;
            gbxEntrada.Visibility = Visibility.Collapsed;
            gbxResumo.Visibility = Visibility.Collapsed;
            gbxResumoDetalheParcela.Visibility = Visibility.Collapsed;

            lygDinheiroRapido.Visibility = Visibility.Collapsed;
            lygPix.Visibility = Visibility.Collapsed;
            lygLabels.Visibility = System.Windows.Visibility.Collapsed;
            lblVisualizarDelAllItemMovimentoFinanceiro.Visibility = lblVisualizarDelItemMovimentoFinanceiro.Visibility = lblVisualizarListaMovimentoFinanceiro.Visibility = lblConfirmarSemEfetivar.Visibility = System.Windows.Visibility.Collapsed;
            lygValorReceber.Visibility = System.Windows.Visibility.Collapsed;
            scvFormaPagamento.Visibility = Visibility.Collapsed;
            btnCancelarAutoatendimento.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Redraws the layout for WindowsMode after hiding everything. The two detail modes show
        /// the same container, and their callers then add the specific group (card, account,
        /// credit, cheque).
        /// </summary>
        private void showWindowsMode()
        {
            hideAllLayoutsAndGrids();
            if (WindowsMode.Equals(MODE.FORMAS_TILE))
            {
                scvFormaPagamento.Visibility = itcFormaPagamentoDetalhe.Visibility = Visibility.Visible;
            } else if (WindowsMode.Equals(MODE.SELECT_ENTRADA_TILE))
            {
                scvFormaPagamento.Visibility = itcFormaPagamentoEntrada.Visibility = Visibility.Visible;
            } else if (WindowsMode.Equals(MODE.FORMAS_GRID))
            {
                gridFormaPagamentoParcela.Visibility = Visibility.Visible;
            } else if (WindowsMode.Equals(MODE.SELECT_ENTRADA_GRID))
            {
                gridFormaPagamentoEntrada.Visibility = Visibility.Visible;
            } else if (WindowsMode.Equals(MODE.DETALHE_ENTRADA))
            {
                lygConfirmButton.Visibility = lycDetailFormaPagamento.Visibility = Visibility.Visible;
            } else if (WindowsMode.Equals(MODE.DETALHE_PARCELA))
            {
                lygConfirmButton.Visibility = lycDetailFormaPagamento.Visibility = Visibility.Visible;
            } else if (WindowsMode.Equals(MODE.NONE))
            {
                lygValorReceber.Visibility = System.Windows.Visibility.Visible;
            } else if (WindowsMode.Equals(MODE.FORMAS_LANCADA_TILE))
            {
                scvFormaPagamento.Visibility = itcFormaPagamentoLancada.Visibility = lygLabels.Visibility = lblVisualizarListaMovimentoFinanceiro.Visibility = lblConfirmarSemEfetivar.Visibility = System.Windows.Visibility.Visible;
            }
            else if (WindowsMode.Equals(MODE.FORMAS_LANCADA_GRID))
            {
                gridParcelasResumo.Visibility = lycDetailFormaPagamento.Visibility = System.Windows.Visibility.Visible;
            }
        }

        //Metodo para liberar operações por senha do master ou do funcionário
        public Boolean callLiberarPassword(Tela telaPermissao, PermissionValidatorEnumerators.TipoPermissionEnumerator tipoPermissao = PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false, bool saveLog = false, string customLogMenssagem = "")
        {
            try
            {
                // PDVs configured for barcode passwords use the barcode prompt. The others use the
                // user-and-permission prompt, which also receives tipoPermissao.
                if (Login.get.PDV?.UsarSenhaBarras ?? false)
                {
                    Venda_RapidaUI_ExigeSenha passwordUI = new Venda_RapidaUI_ExigeSenha(telaPermissao, validaPermissaoNegativa) { Owner = this };
                    passwordUI.ShowDialog();
                    // A log entry is written only when saveLog is set and the release succeeded,
                    // recording who released it.
                    if (saveLog && passwordUI.blnValidado) LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, customLogMenssagem, telaPermissao, passwordUI.userLiberou);
                    return passwordUI.blnValidado;
                }
                else
                {
                    Venda_RapidaUI_ExigeSenhaUser passwordUI = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, tipoPermissao, validaPermissaoNegativa) { Owner = this };
                    passwordUI.ShowDialog();
                    if (saveLog && passwordUI.blnValidado) LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, customLogMenssagem, telaPermissao, passwordUI.userLiberou);
                    return passwordUI.blnValidado;
                }
            }
            catch (Exception ex)
            {
                // Any failure while asking for the password counts as not released.
                showMessageErroWindow(ex.getCompleteExceptionMessage());
                return false;
            }
        }

        //Preenche os tiles
        private void fillTilesFormaPagamentoSelecionada()
        {
            try
            {
                // A blank Ide is the "nothing selected" object, so this method does nothing in
                // that case.
                if(selFormaPagamento.Ide.isNotEmpty())
                {
                    FormaPagamentoBLL.isValidForUse(selFormaPagamento, loFormaPagamento);
                    // Forms that need authorization ask for a manager password in the normal
                    // window when that restriction permission applies. A refusal stops the
                    // selection silently.
                    if (selFormaPagamento.SolicitarAutorizacao && PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.NaoPermiteReceberFormasComAutorizacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) && WindowsTipo.Equals(TIPO.OUTRAS_OPCOES))
                    {
                        if (!callLiberarPassword(Tela.NaoPermiteReceberFormasComAutorizacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, true, true, "Permitiu recebimento forma " + selFormaPagamento.Descricao + " no movimento " + this.movimento.getSeqOrIde)) return;
                    }
                    // May open a customer search when the form requires an identified customer.
                    // That path can throw if the customer change alters the total.
                    if (WindowsTipo.Equals(TIPO.OUTRAS_OPCOES)) checkInformarCliente(this);
                    FormaPagamentoBLL.isValidRecebimento(selFormaPagamento, movimento, txtValorReceber.getDecimalValue());
                    lblTitleFormaPagamento.Text = selFormaPagamento.Descricao;
                    selFormaPagamento.resetParcelaDetail(movimento);
                    // More than one active installment shows them as function-key tiles. Exactly
                    // one goes straight to it. Zero active installments leaves the screen
                    // unchanged.
                    if (selFormaPagamento.ParcelaOnlyAtivo.Count > 1)
                    {
                        this.WindowsMode = MODE.FORMAS_TILE;
                        showWindowsMode();
                        itcFormaPagamentoDetalhe.ItemsSource = selFormaPagamento.createListaButtonForPdv();
                    }
                    else if (selFormaPagamento.ParcelaOnlyAtivo.Any())
                    {
                        selParcela = selFormaPagamento.getFirstParcelaFillFieldsTile();
                        selectFormaPagamentoParcela();
                    }
                }
            }
            catch (Exception ex)
            {
                // The normal window shows the error. Quick receipt rethrows it to its caller.
                if (WindowsTipo.Equals(TIPO.OUTRAS_OPCOES)) showMessageErroWindow(ex.getCompleteExceptionMessage());
                else throw;
            }
        }
        

        /// <summary>
        /// Reads the highlighted grid row and then continues the selection path for that form.
        /// </summary>
        private void selectFormaGridAndShowTilesOrDetail()
        {
            try
            {
                bStatus.Content = string.Empty;
                selFormaPagamento = gridFormaPagamento.getSelectedItem<FormaPagamento>();
                fillTilesFormaPagamentoSelecionada();
            }
            catch (Exception ex)
            {
                showMessageErroWindow(ex.getCompleteExceptionMessage());
            }
        }

        /// <summary>
        /// Shows an error box while flagging it for tratarEnterShowDialog. dialogShown is cleared
        /// after the modal box returns, but handlerDialogShow stays set until a key-up consumes it.
        /// </summary>
        private void showMessageErroWindow(String ex)
        {
            dialogShown = handlerDialogShow = true;

            WinUIMessageBox.Show(Window.GetWindow(this), String.Empty, ex, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None, MessageBoxOptions.None);
            dialogShown = false;
        }

        /// <summary>
        /// Closes with DialogResult false. In the normal window, if a form is selected and the sale
        /// is not complete, the operator must confirm first; answering No keeps the window open.
        /// </summary>
        private void closeWindow()
        {
            if (movimento.isNotEfetivado() && selFormaPagamento.Ide.isNotEmpty() && this.WindowsTipo.Equals(TIPO.OUTRAS_OPCOES)) 
            {
                MessageBoxResult messageBoxResult = WinUIMessageBox.Show(Window.GetWindow(this), String.Empty, "Tem pagamentos sem registro, tem certeza que deseja sair? Tudo será perdido.", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.None, MessageBoxOptions.None);
                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    this.DialogResult = false;
                    this.Close();
                }
            } else
            {
                this.DialogResult = false;
                this.Close();
            }
        }

        /// <summary>
        /// Backs out of the current form. It cancels a pending TEF, clears the selection state, and
        /// returns to the idle screen, to the form's tiles, or to the summary.
        /// </summary>
        private void cancelFormaPagamentoRecebimento()
        {
            try
            {
                
                // A completed sale cannot be unwound here, so the window only returns to the
                // summary.
                if (movimento.Efetivado)
                {
                    showFormaLancadaTile();
                    return;
                }
                // Cancels any TEF started for the first pending main record and the first pending
                // entrada record.
                ProcessamentoModalUI.cancelarTEF(this, selFinanceiroAdicionar.FirstOrDefault(), selFinanceiroAdicionarEntrada.FirstOrDefault());

                // Captured before selFormaPagamento is reset, because the final branch below needs
                // to know whether an existing record was being edited.
                Guid ideMovimentoFinanceiro = selFormaPagamento.MovimentoFinanceiro__Ide;

                // Focus is deferred to Background priority so it lands after the layout changes
                // below.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { txtValorReceber.focusAndSelectAll(); }));

                // Escape-like cancel on the idle screen, or on a quick-receipt tile or single-step
                // detail, closes the window instead of going back.
                if (WindowsMode.Equals(MODE.NONE) || (WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && WindowsMode.Equals(MODE.FORMAS_TILE)) || (WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && WindowsMode.Equals(MODE.DETALHE_PARCELA) && selFormaPagamento.isDinheiro()) || (WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && WindowsMode.Equals(MODE.DETALHE_PARCELA) && selFormaPagamento.ParcelaOnlyAtivo.Count.Equals(1))) closeWindow();
                // In quick receipt from the detail screen, the form is kept and the window returns
                // to its tiles. Every other case drops the form and goes idle.
                if (!WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) || !WindowsMode.Equals(MODE.DETALHE_PARCELA))
                {
                    selFormaPagamento = new FormaPagamento();
                    WindowsMode = MODE.NONE;
                } else WindowsMode = MODE.FORMAS_TILE;

                selFormaPagamentoEntrada = new FormaPagamento();
                selParcela = new FormaPagamentoParcela();
                selParcelaEntrada = new FormaPagamentoParcela();
                selFinanceiroAdicionar = new List<Movimento_Financeiro>();

                lblTitleFormaPagamento.Text = "Selecione uma forma de pagamento ao lado";
                this.txtValorReceber.IsEnabled = true;

                // Returns the credit box to barcode mode, so the next credit entry starts clean.
                resetForCodigoBarraInputValorCredito();

                // Self-service redraws its tile layout. An edited record in a paid sale with a
                // pending card or TEF goes to the summary. Everything else redraws the current
                // mode.
                if (Login.get.PDV?.isModoAutoatendimento() ?? false) configAutoatendimento();
                else if (ideMovimentoFinanceiro.isNotEmpty() && movimento.getValorRestanteVenda.isLessThanEqualToZero() && movimento.hasCartaoSemAdministradoraOuTefSemProcessamento()) showFormaLancadaTile();
                else showWindowsMode();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void callFocoValorAReceber()
        {
            if (txtValorReceber.IsEnabled) txtValorReceber.focusAndSelectAll();
        }
        /// <summary>
        /// Left focuses the payment-form grid from the idle screen or the installment tiles.
        /// </summary>
        private void callLeft()
        {
            if (WindowsMode.Equals(MODE.FORMAS_TILE) || WindowsMode.Equals(MODE.NONE)) gridFormaPagamento.selectFirstItem();
        }

        /// <summary>
        /// Escape handler. It closes the window on the idle screen, on the completed summary, or at
        /// quick-receipt entry points. Otherwise it steps back to the summary, to the quick-receipt
        /// start, or through a cancel.
        /// </summary>
        private void callEsc(KeyEventArgs e)
        {
            // Stops here if this key-up belongs to a just-closed error box.
            tratarEnterShowDialog(e);
            if (e.Handled) return;
            // In quick receipt, the detail screen closes for cash, card, installment and Pix
            // forms, so Escape leaves the window rather than going back to tiles.
            if (WindowsMode.Equals(MODE.NONE) ||
               (movimento.isEfetivadoFinanceiro() && WindowsMode.Equals(MODE.FORMAS_LANCADA_TILE)) ||
               (WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && WindowsMode.Equals(MODE.FORMAS_TILE)) ||
               (WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && WindowsMode.Equals(MODE.DETALHE_PARCELA) && selFormaPagamento.isDinheiro()) ||
               (WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && WindowsMode.Equals(MODE.DETALHE_PARCELA) && selFormaPagamento.isCartao()) ||
               (WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && WindowsMode.Equals(MODE.DETALHE_PARCELA) && selFormaPagamento.isParcelado()) ||
               (WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && WindowsMode.Equals(MODE.DETALHE_PARCELA) && selFormaPagamento.isPix())) closeWindow();
            else if (movimento.isEfetivadoFinanceiro()) showFormaLancadaTile();
            else if (WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO)) showRecebimentoRapidoInicio();
            else cancelFormaPagamentoRecebimento();
        }

        /// <summary>
        /// F12 switches the tiles to the full grid of installments or entradas, or from the idle
        /// screen opens the summary of recorded payments.
        /// </summary>
        private void callF12()
        {
            if (WindowsMode.Equals(MODE.FORMAS_TILE)) showFormaInGrid();
            else if (WindowsMode.Equals(MODE.SELECT_ENTRADA_TILE)) showFormaEntradaInGrid();
            else if (WindowsMode.Equals(MODE.NONE)) showFormaLancadaTile();
        }

        /// <summary>
        /// Enter confirms only on the two detail screens.
        /// </summary>
        private void callEnter()
        {
            if (WindowsMode.Equals(MODE.DETALHE_ENTRADA) || WindowsMode.Equals(MODE.DETALHE_PARCELA)) confirmDetail();
        }

        /// <summary>
        /// F2 confirms on the detail screens, closes without completing on the summary, and
        /// otherwise acts as function key 2 on tiles.
        /// </summary>
        private void callF2()
        {
            if (WindowsMode.Equals(MODE.DETALHE_ENTRADA) || WindowsMode.Equals(MODE.DETALHE_PARCELA)) confirmDetail();
            else if (WindowsMode.Equals(MODE.FORMAS_LANCADA_TILE)) closeFormSemEfetivar();
            else callFx(2);
        }

        /// <summary>
        /// On the summary, F9 opens the editable grid. Elsewhere it acts as function key 9.
        /// </summary>
        private void callF9(int functionKeyNumber)
        {
            if (WindowsMode.Equals(MODE.FORMAS_LANCADA_TILE)) showFormaLancadaGrid();
            else callFx(functionKeyNumber);
        }

        /// <summary>
        /// Function key N selects the tile at index N-1 of the list shown for the current mode.
        /// Nothing happens in other modes.
        /// </summary>
        private void callFx(int functionKeyNumber)
        {
            if (WindowsMode.Equals(MODE.FORMAS_TILE)) {
                if (itcFormaPagamentoDetalhe.Items.Count >= functionKeyNumber || functionKeyNumber.Equals(12)) selectFormaPagamentoParcelaOrShowGrid((FormaPagamentoParcela)itcFormaPagamentoDetalhe.Items[functionKeyNumber - 1]);
            }
            else if (WindowsMode.Equals(MODE.SELECT_ENTRADA_TILE)) {
                if (itcFormaPagamentoEntrada.Items.Count >= functionKeyNumber || functionKeyNumber.Equals(12)) selectEntradaOrShowDetail((FormaPagamento)itcFormaPagamentoEntrada.Items[functionKeyNumber - 1]);
            }
        }

        /// <summary>
        /// Closes with DialogResult true without completing the sale, allowed only when nothing
        /// remains to receive. Otherwise the status bar shows the pending amount message.
        /// </summary>
        private void closeFormSemEfetivar()
        {
            try
            {
                if (movimento.getValorRestanteVenda.isLessThanEqualToZero())
                {
                    this.DialogResult = true;
                    this.Close();
                }
                else throw new ExceptionFP("Existem valores pendentes a receber");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Summary of recorded payments. The forms grid is hidden once the financial is completed,
        /// because nothing more can be added.
        /// </summary>
        private void showFormaLancadaTile()
        {
            WindowsMode = MODE.FORMAS_LANCADA_TILE;
            showWindowsMode();
            lblTitleFormaPagamento.Text = "Resumo pagamento";
            itcFormaPagamentoLancada.ItemsSource = FormaPagamentoBLL.createListForTileFinanceiroLancado(movimento);
            if (movimento.isEfetivadoFinanceiro()) lycGridFormaPagamento.Visibility = System.Windows.Visibility.Collapsed;
            if (Login.get.PDV?.isModoAutoatendimento() ?? false) btnCancelarAutoatendimento.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Sets the editable state of the cheque, due-date, bank and account columns together.
        /// Columns are addressed by their field names.
        /// </summary>
        private void setEditingColumnGridParcelaResumo(bool editing)
        {
            gridParcelasResumo.Columns["Banco__Codigo"].AllowEditing = 
                gridParcelasResumo.Columns["Vencimento"].AllowEditing = 
                gridParcelasResumo.Columns["Conta_Corrente_Carteira__Ide"].AllowEditing = 
                gridParcelasResumo.Columns["Cheque_Agencia"].AllowEditing =
                gridParcelasResumo.Columns["Cheque_Conta"].AllowEditing =
                gridParcelasResumo.Columns["Cheque_Numero"].AllowEditing =
                gridParcelasResumo.Columns["Cheque_Terceiro"].AllowEditing = editing ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
        }

        /// <summary>
        /// Hides every optional resumo column, so the callers can show only those relevant to the
        /// forms present.
        /// </summary>
        private void hideAllColumnGridParcelaResumo()
        {
            gridParcelasResumo.Columns["Cheque_Numero"].Visible =
                gridParcelasResumo.Columns["Cheque_Terceiro"].Visible =
                gridParcelasResumo.Columns["Cheque_Conta"].Visible =
                gridParcelasResumo.Columns["Cheque_Agencia"].Visible =
                gridParcelasResumo.Columns["Conta_Corrente_Carteira__Ide"].Visible =
                gridParcelasResumo.Columns["Cartao_Numero"].Visible = 
                gridParcelasResumo.Columns["getAdministradoraCartao__Nome"].Visible =
                gridParcelasResumo.Columns["Linha"].Visible = 
                gridParcelasResumo.Columns["getFormaPgto"].Visible =
                gridParcelasResumo.Columns["Vencimento"].Visible =
                gridParcelasResumo.Columns["Banco__Codigo"].Visible = false;
        }

        /// <summary>
        /// Editable-looking grid of all active financial records. Delete labels appear only while
        /// the sale is not completed, matching the Delete handling in
        /// tableViewParcelasResumo_KeyUp.
        /// </summary>
        private void showFormaLancadaGrid()
        {
            WindowsMode = MODE.FORMAS_LANCADA_GRID;
            showWindowsMode();
            lblTitleFormaPagamento.Text = "Resumo pagamento";
            hideAllColumnGridParcelaResumo();
            setEditingColumnGridParcelaResumo(false);


            // One value sets the labels group and both delete hints together.
            lygLabels.Visibility = lblVisualizarDelAllItemMovimentoFinanceiro.Visibility = lblVisualizarDelItemMovimentoFinanceiro.Visibility = movimento.isNotEfetivado() ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            gridParcelasResumo.Columns["getFormaPgto"].Visible = true;

            if (movimento.FinanceiroOnlyAtivos.Any(i=>i.Forma_Pagamento.isCheque()))
            {
                gridParcelasResumo.Columns["Cheque_Numero"].Visible =
                    gridParcelasResumo.Columns["Cheque_Terceiro"].Visible =
                    gridParcelasResumo.Columns["Cheque_Conta"].Visible =
                    gridParcelasResumo.Columns["Cheque_Agencia"].Visible =
                    gridParcelasResumo.Columns["Vencimento"].Visible =
                    gridParcelasResumo.Columns["Banco__Codigo"].Visible = true;
            }
            if(movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.isBoleto()))
            {
                gridParcelasResumo.Columns["Conta_Corrente_Carteira__Ide"].Visible =
                    gridParcelasResumo.Columns["Vencimento"].Visible = true;
            }
            if(movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.isParcelado()))
            {
                gridParcelasResumo.Columns["Vencimento"].Visible = true;
            }
            if(movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.isCartao()))
            {
                gridParcelasResumo.Columns["Cartao_Numero"].Visible =
                    gridParcelasResumo.Columns["getAdministradoraCartao__Nome"].Visible = true;
            }
            // Records flagged isDevolveDinheiroDeTrocaMaior are left out of the list the operator
            // sees.
            gridParcelasResumo.ItemsSource = movimento.FinanceiroOnlyAtivos.Where(i => !i.isDevolveDinheiroDeTrocaMaior());
            gridParcelasResumo.RefreshData();
            gridParcelasResumo.selectFirstItem();
        }

        /// <summary>
        /// Grid version of the installment tiles, used when there are more installments than
        /// function keys or when F12 is pressed.
        /// </summary>
        private void showFormaInGrid()
        {
            WindowsMode = MODE.FORMAS_GRID;
            showWindowsMode();
            gridFormaPagamentoParcela.ItemsSource = selFormaPagamento.createListaButtonForPdvInGrid();
            gridFormaPagamentoParcela.RefreshData();
            gridFormaPagamentoParcela.selectFirstItem();
        }

        /// <summary>
        /// Grid version of the entrada tiles, built from the same inputs as the tile list in
        /// selectFormaPagamentoParcela.
        /// </summary>
        private void showFormaEntradaInGrid()
        {
            WindowsMode = MODE.SELECT_ENTRADA_GRID;
            showWindowsMode();
            gridFormaPagamentoEntrada.ItemsSource = FormaPagamentoBLL.createListForTileEntradaInGrid(loFormaPagamentoEntrada, selFormaPagamento.getEntrada(selParcela.getParcelaNotZero), movimento.getValorRestanteVenda);
            gridFormaPagamentoEntrada.RefreshData();
            gridFormaPagamentoEntrada.selectFirstItem();
        }

        /// <summary>
        /// Starts a new installment choice. It clears earlier entrada and pending records, then
        /// asks for an entrada if the form requires one, or goes straight to the summary.
        /// </summary>
        private void selectFormaPagamentoParcela()
        {
            selFormaPagamentoEntrada = new FormaPagamento();
            selParcelaEntrada = new FormaPagamentoParcela();
            selFinanceiroAdicionar = new List<Movimento_Financeiro>();
            // The entrada amount comes from getEntrada for the chosen installment count
            // (getParcelaNotZero), checked against the remaining sale value.
            if (selFormaPagamento.ComEntradaObrigatoria)
            {
                WindowsMode = MODE.SELECT_ENTRADA_TILE;
                showWindowsMode();
                lblTitleFormaPagamento.Text = "Entrada - " + selFormaPagamento.Descricao;
                itcFormaPagamentoEntrada.ItemsSource = FormaPagamentoBLL.createListForTileEntrada(loFormaPagamentoEntrada, selFormaPagamento.getEntrada(selParcela.getParcelaNotZero), movimento.getValorRestanteVenda);

            } else showResumoFormaPagamento();
        }

        /// <summary>
        /// Handles a chosen installment tile. The "show more" tile opens the grid, and other tiles
        /// continue the selection.
        /// </summary>
        private void selectFormaPagamentoParcelaOrShowGrid(FormaPagamentoParcela pagamentoParcela)
        {
            try
            {
                selParcela = pagamentoParcela;
                if (selParcela.IsShowMore) showFormaInGrid();
                else
                {
                    // For pre-dated debit on a SkyTef DLL branch, more than 3 installments is
                    // rejected: choosing 4 raises the error and the selection stops.
                    if(selFormaPagamento.AdministradoraCartao.isDebito() && selFormaPagamento.AdministradoraCartao.DebitoPreDatado && Login.get.Filial.isTefSkyTefDll() && selParcela.Parcela > 3) throw new ExceptionFP("Quantidade inválida de parcelas do débito pré-datado");
                    selectFormaPagamentoParcela();
                }
            }
            catch (Exception ex)
            {
                showMessageErroWindow(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Consumes the first key-up after an error box. If the box is still open the guard stays
        /// set; once it has closed, handlerDialogShow drops to false, so only one key is eaten.
        /// </summary>
        private void tratarEnterShowDialog(KeyEventArgs e)
        {
            if (dialogShown || handlerDialogShow)
            {
                e.Handled = true;
                handlerDialogShow = dialogShown;
            }
        }

        /// <summary>
        /// Tile content is the FormaPagamentoParcela itself, so the click hands it on without a
        /// lookup.
        /// </summary>
        private void btnFormaSelecoinada_Click(object sender, EventArgs e)
        {
            selectFormaPagamentoParcelaOrShowGrid((FormaPagamentoParcela)((Tile)sender).Content);
        }

        private void tableViewFormaPagamento_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Handled) return;
            if (e.Key.Equals(Key.Enter)) selectFormaGridAndShowTilesOrDetail();
        }

        /// <summary>
        /// Reads the highlighted installment row and continues like a tile choice.
        /// </summary>
        private void selectFormaPagamentoParcelaByGrid()
        {
            selParcela = gridFormaPagamentoParcela.getSelectedItem<FormaPagamentoParcela>();
            selectFormaPagamentoParcela();
        }

        private void tableViewFormaPagamentoParcela_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Handled) return;
            if (e.Key.Equals(Key.Enter)) selectFormaPagamentoParcelaByGrid();
        }

        private void tableViewFormaPagamentoParcela_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            selectFormaPagamentoParcelaByGrid();
        }

        private void btnFormaEntrada_Click(object sender, EventArgs e)
        {
            selectEntradaOrShowDetail((FormaPagamento)((Tile)sender).Content);
        }

        /// <summary>
        /// Checks the customer's allowed forms (which may ask for a password) before accepting the
        /// entrada form.
        /// </summary>
        private void selectEntradaOrShowDetail(FormaPagamento formaPagamentoEntrada)
        {
            try
            {
                isValidFormaPagamentoCliente(formaPagamentoEntrada);
                this.selFormaPagamentoEntrada = formaPagamentoEntrada;
                selectEntrada();
            }
            catch (Exception ex)
            {
                showMessageErroWindow(ex.getExceptionMessage());
            }
        }

        private void selectEntradaInGrid()
        {
            this.selFormaPagamentoEntrada = gridFormaPagamentoEntrada.getSelectedItem<FormaPagamento>();
            selectEntrada();
        }

        /// <summary>
        /// Focuses the card administrator box when it is editable, otherwise the card number box.
        /// </summary>
        private void setFocusCartao()
        {
            if (this.txtAdministradoraCartao__Codigo.IsEnabled)
            {
                txtAdministradoraCartao__Codigo.focusAndSelectAll();
                // If no administrator is filled in and the user may not add a card without one,
                // the search dialog opens immediately.
                if (txtAdministradoraCartao__Codigo.DisplayText.isEmpty() && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteAdicionarFormaDePagamentoSemAdministradora, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir)) callSearchAdmCartao(txtAdministradoraCartao__Codigo.DisplayText);
            }
            else txtCartao_Numero.focusAndSelectAll();
        }

        /// <summary>
        /// Pix version of setFocusCartao, using the Pix administrator box and search.
        /// </summary>
        private void setFocusCartaoPix()
        {
            if (this.txtAdministradoraCartaoCodigoPix.IsEnabled)
            {
                txtAdministradoraCartaoCodigoPix.focusAndSelectAll();
                if (txtAdministradoraCartaoCodigoPix.getStringValue().isEmpty() && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteAdicionarFormaDePagamentoSemAdministradora, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir)) callSearchAdmCartaoPix(txtAdministradoraCartaoCodigoPix.getStringValue());
            }
        }

        /// <summary>
        /// The account date defaults to today before focus moves to the account code or the date.
        /// </summary>
        private void setFocusContaBancaria()
        {
            txtContaBancariaData.EditValue = DateTime.Now.Date;
            if (txtContaBancaria__Codigo.IsEnabled) txtContaBancaria__Codigo.focusAndSelectAll();
            else txtContaBancariaData.focusAndSelectAll();
        }

        /// <summary>
        /// Prepares the chosen entrada form and opens the detail panel for its kind: card without
        /// TEF, customer credit, cheque or bank account. Any other kind goes straight to the main
        /// summary.
        /// </summary>
        private void selectEntrada()
        {
            FormaPagamentoBLL.isValidForUse(selFormaPagamentoEntrada, loFormaPagamento);
            selFormaPagamentoEntrada.resetParcelaDetail(movimento);
            // The entrada uses its first active installment. FirstOrDefault gives null when none
            // is active.
            selParcelaEntrada = selFormaPagamentoEntrada.ParcelaOnlyAtivo.FirstOrDefault();

            if (selFormaPagamentoEntrada.isCartaoSemTef())
            {
                WindowsMode = MODE.DETALHE_ENTRADA;
                showWindowsMode();
                lygCartao.Visibility = Visibility.Visible;
                // Filling and focusing are deferred to Background priority so the newly visible
                // panel is laid out first; WPF will not focus collapsed elements.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new Action(() =>
                    {
                        fillAdministradoraCartaoAndObject(selParcelaEntrada.DetalheParcela.AdministradoraCartao);
                        setFocusCartao();
                    }));
            } else if (selFormaPagamentoEntrada.isCreditoCliente())
            {
                WindowsMode = MODE.DETALHE_ENTRADA;
                showWindowsMode();
                lygCreditoCliente.Visibility = Visibility.Visible;
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { txtValorCredito.focusAndSelectAll(); }));
            } else if(selFormaPagamentoEntrada.isCheque())
            {
                WindowsMode = MODE.DETALHE_ENTRADA;
                showWindowsMode();
                gridParcelasResumo.Visibility = Visibility.Visible;
                lblTipoPagamentoResumo.Text = selFormaPagamentoEntrada.getNomeTipo().ToLower();
                // A cheque entrada is edited as a one-row grid holding that installment's detail
                // record, which is also kept in selFinanceiroAdicionarEntrada for TEF and account
                // updates.
                selFinanceiroAdicionarEntrada = new List<Movimento_Financeiro>() { selFormaPagamentoEntrada.ParcelaOnlyAtivo.FirstOrDefault().DetalheParcela };
                gridParcelasResumo.ItemsSource = selFinanceiroAdicionarEntrada;
                gridParcelasResumo.RefreshData();
                populeColumnGridResumo(selFormaPagamentoEntrada);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { gridParcelasResumo.selectFirstItem(); }));
            } else if (selFormaPagamentoEntrada.isContaBancaria())
            {
                WindowsMode = MODE.DETALHE_ENTRADA;
                showWindowsMode();
                lygContaBancaria.Visibility = Visibility.Visible;
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new Action(() =>
                    {
                        fillContaCorrente(selParcelaEntrada.DetalheParcela.Conta_Corrente);
                        setFocusContaBancaria();
                    }));
            } else showResumoFormaPagamento();
        }

        private void tableViewFormaPagamentoEntrada_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Handled) return;
            if (e.Key.Equals(Key.Enter)) selectEntradaInGrid();
        }

        private void tableViewFormaPagamentoEntrada_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            selectEntradaInGrid();
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            confirmDetail(true);
        }

        private void tableViewParcelasResumo_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            try
            {
                object obj = ((GridControl)tableViewParcelasResumo.Grid).GetRow(e.RowHandle);
                if (obj == null) return;
                Movimento_Financeiro movimentoFinanceiro = obj as Movimento_Financeiro;
                tableViewParcelasResumo.CommitEditing();
            }
            catch (Exception ex)
            {
                tableViewParcelasResumo.CancelRowEdit();
                bStatus.Content = ex.getCompleteExceptionMessage();
                gridParcelasResumo.RefreshData();
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            cancelFormaPagamentoRecebimento();
        }

        /// <summary>
        /// Shows line and due-date columns, plus the cheque or boleto columns for the form's kind.
        /// Editing follows permiteAlterarDetalheRecebimento.
        /// </summary>
        private void populeColumnGridResumo(FormaPagamento formaPagamento)
        {
            hideAllColumnGridParcelaResumo();
            setEditingColumnGridParcelaResumo(permiteAlterarDetalheRecebimento);
            gridParcelasResumo.Columns["Linha"].Visible = 
                gridParcelasResumo.Columns["Vencimento"].Visible = true;
            if (formaPagamento.isCheque())
            {
                gridParcelasResumo.Columns["Banco__Codigo"].Visible =
                    gridParcelasResumo.Columns["Cheque_Agencia"].Visible =
                    gridParcelasResumo.Columns["Cheque_Conta"].Visible =
                    gridParcelasResumo.Columns["Cheque_Numero"].Visible =
                    gridParcelasResumo.Columns["Cheque_Terceiro"].Visible = true;
            } else if (formaPagamento.isBoleto())
            {
                gridParcelasResumo.Columns["Conta_Corrente_Carteira__Ide"].Visible = 
                    true;
            }
        }

        /// <summary>
        /// Builds the pending records for the selected form and installment and fills the interest
        /// or discount summary.
        /// </summary>
        private void initResumoFormaPagamento()
        {
            // This call produces the records that the rest of confirmDetail validates, snapshots
            // and adds.
            selFinanceiroAdicionar = FormaPagamentoBLL.createListMovimentoFinanceiroResumoFormaPagamento(movimento, selFormaPagamento, selParcela, null);

            // The summary box shows only when the installment has some interest or discount type.
            if (!selParcela.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.SEM_JUROS_DESCONTO.toInt())) this.gbxResumo.Visibility = Visibility.Visible;

            // Discount installments label the sum of FormaPagamentoDesconto. Other non-zero types
            // label the sum of FormaPagamentoJuros. Both show getValorTotal for the installment
            // count.
            if (selParcela.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.DESCONTO_CONDICAO_PAGAMENTO.toInt())) 
            {
                lygJurosResumo.Visibility = Visibility.Visible;
                lygTotalCalculado.Visibility = Visibility.Visible;
                lblJurosTitleResumo.Text = "desconto";
                lblJurosTotalResumo.Text = selFinanceiroAdicionar.Sum(i => i.FormaPagamentoDesconto).ToString("n2");
                lblTotalCalculado.Text = selFormaPagamento.getValorTotal(selParcela.Parcela).ToString("n2");
            } else if (!selParcela.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.SEM_JUROS_DESCONTO.toInt())) 
            {
                lygJurosResumo.Visibility = Visibility.Visible;
                lygTotalCalculado.Visibility = Visibility.Visible;
                lblJurosTitleResumo.Text = "juros";
                lblJurosTotalResumo.Text = selFinanceiroAdicionar.Sum(i => i.FormaPagamentoJuros).ToString("n2");
                lblTotalCalculado.Text = selFormaPagamento.getValorTotal(selParcela.Parcela).ToString("n2");
            } else
            {
                lygJurosResumo.Visibility = Visibility.Collapsed;
                lygTotalCalculado.Visibility = Visibility.Collapsed;
            }

            lblTotalResumo.Text = txtValorReceber.getDecimalValue().ToString("n2");
        }

        /// <summary>
        /// Detail screen for the selected form, used both for new payments and for editing a
        /// recorded one (when MovimentoFinanceiro__Ide is set). The panel shown depends on
        /// self-service mode and the form's kind.
        /// </summary>
        private void showResumoFormaPagamento()
        {
            WindowsMode = MODE.DETALHE_PARCELA;
            lblTitleFormaPagamento.Text = "Resumo - " + selFormaPagamento.Descricao;
            lblTipoPagamentoResumo.Text = selFormaPagamento.getNomeTipo().ToLower();
            showWindowsMode();
            // The pending records are rebuilt unless the list already holds the record this form
            // refers to, which keeps an edited record from being replaced.
            if (!selFinanceiroAdicionar.Any(i => i.Ide.Equals(selFormaPagamento.MovimentoFinanceiro__Ide))) initResumoFormaPagamento();
            if (selFormaPagamento.ComEntradaObrigatoria)
            {
                // The entrada summary's visibility follows whether the form is tied to a recorded
                // financial.
                gbxEntrada.Visibility = selFormaPagamento.MovimentoFinanceiro__Ide.isEmpty().toVisibility(false);
                lblResumoValorEntrada.Text = selFormaPagamento.getEntrada(selParcela.Parcela).ToString("n2");
            }
            // Self-service shows the form and its total, then confirms at once, so the customer
            // does not get a detail step.
            if (Login.get.PDV?.isModoAutoatendimento() ?? false)
            {
                gbxOnlyForma.Visibility = Visibility.Visible;
                lblOnlyFormaNome.Text = selFormaPagamento.Descricao.ToLower();
                lblOnlyFormaValor.Text = selFinanceiroAdicionar.Sum(i => i.Valor).ToString("n2");
                confirmDetail(true);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { btnConfirmar.Focus(); }));
            } else if (selFormaPagamento.isChequeOrParcelado())
            {
                // Cheque and installment forms edit their records in the resumo grid. Edits to the
                // first row are copied down by CellValueChanged.
                gridParcelasResumo.Visibility = Visibility.Visible;
                gbxResumo.Visibility = selFormaPagamento.MovimentoFinanceiro__Ide.isEmpty().toVisibility(false);
                gridParcelasResumo.ItemsSource = selFinanceiroAdicionar;
                gridParcelasResumo.RefreshData();
                populeColumnGridResumo(selFormaPagamento);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { gridParcelasResumo.selectFirstItem(); }));
            } else if (selFormaPagamento.isCartaoSemTef())
            {
                // Card without TEF shows the installment text, for example "parcela: " plus
                // PrimeiraParcela and " + " when a first-installment value exists, then
                // DemaisParcela, and asks for the administrator.
                lygCartao.Visibility = Visibility.Visible;
                gbxResumoDetalheParcela.Visibility = selFormaPagamento.MovimentoFinanceiro__Ide.isEmpty().toVisibility(false);
                
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, 
                    new Action(() => 
                    {
                        // Runs at Background priority together with the administrator fill, after
                        // the card panel is visible.
                        lblResumoParcelaDetalhe.Text = "parcela: " + ((selParcela.PrimeiraParcela.isNotEmpty() ?
                                                           selParcela.PrimeiraParcela + " + " : string.Empty) + selParcela.DemaisParcela);
                        lblResumoParcelaDetalheTotal.Text = selParcela.TotalFormat;
                        fillAdministradoraCartaoAndObject(selParcela.DetalheParcela.AdministradoraCartao);
                        setFocusCartao();
                    }));
            } else if (selFormaPagamento.isCreditoCliente())
            {
                lygCreditoCliente.Visibility = Visibility.Visible;
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { txtValorCredito.focusAndSelectAll(); }));
            } else if (selFormaPagamento.isContaBancaria())
            {
                lygContaBancaria.Visibility = Visibility.Visible;
                gbxResumoDetalheParcela.Visibility = selFormaPagamento.MovimentoFinanceiro__Ide.isEmpty().toVisibility(false);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new Action(() => 
                    { 
                        lblResumoParcelaDetalhe.Text = selFormaPagamento.getNomeTipo().ToLower();
                        lblResumoParcelaDetalheTotal.Text = selParcela.TotalFormat;
                        fillContaCorrente(selParcela.DetalheParcela.Conta_Corrente);
                        setFocusContaBancaria();
                    }));
            } else if ((selFormaPagamento.isDinheiro() || selFormaPagamento.isPixTroco()) && this.WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO))
            {
                // Quick cash or Pix-with-change opens the cash box prefilled with the form's
                // value, and previews change while the operator types.
                lygDinheiroRapido.Visibility = Visibility.Visible;
                if (selFormaPagamento.isPixTroco()) lblDinheiroRapido.Content = selFormaPagamento.Descricao;
                txtDinheiroRapido.EditValue = selFormaPagamento.ValorCondicao;
                // The remaining amount is read back from the labels: total 50.00 minus received
                // 20.00 gives 30.00.
                decimal valorRestante = lblValorTotal.Content.toDecimal() - lblValorRecebido.Content.toDecimal();
                this.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Background, 
                    new Action(() => 
                    { 
                        txtDinheiroRapido.focusAndSelectAll();
                        // The change preview is shown only for a new payment, not when editing a
                        // recorded one.
                        if(selFormaPagamento.MovimentoFinanceiro__Ide.isEmpty())
                            fillFaltaTroco(Movimento_FinanceiroBLL.calcValorTrocoAoDigitar(valorRestante, txtDinheiroRapido.getDecimalValue(),selFormaPagamento,selParcela));
                    }));
            } else if (selFormaPagamento.isPix() && selFormaPagamento.isNotTef())
            {
                // Pix without TEF shows the Pix amount box with a change preview, then its
                // administrator fields.
                lygPix.Visibility = Visibility.Visible;
                txtPix.EditValue = selFormaPagamento.ValorCondicao;
                // Same remaining-amount calculation as the cash branch, read through
                // getDecimalValue on the labels.
                decimal valorRestante = lblValorTotal.getDecimalValue() - lblValorRecebido.getDecimalValue();
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, 
                    new Action(() => 
                    {
                        if (selFormaPagamento.MovimentoFinanceiro__Ide.isEmpty()) fillFaltaTroco(Movimento_FinanceiroBLL.calcValorTrocoAoDigitar(valorRestante, txtPix.getDecimalValue(), selFormaPagamento, selParcela));
                        txtPix.focusAndSelectAll();
                        fillAdministradoraCartaoPixAndObject(selParcela.DetalheParcela.AdministradoraCartao);
                        setFocusCartaoPix();
                    }));
            } else
            {
                // Any other form shows just its name and total and waits for confirmation.
                gbxOnlyForma.Visibility = Visibility.Visible;
                lblOnlyFormaNome.Text = selFormaPagamento.Descricao.ToLower();
                lblOnlyFormaValor.Text = selFinanceiroAdicionar.Sum(i => i.Valor).ToString("n2");
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { btnConfirmar.Focus(); }));
            }
        }

        /// <summary>
        /// Typing in the amount box recomputes the form grid on every key. Enter moves to the first
        /// form row.
        /// </summary>
        private void txtValorReceber_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Handled) return;
            // The grid selection is deferred, so it runs after the key event has finished.
            if (e.Key.Equals(Key.Enter)) { this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { gridFormaPagamento.selectFirstItem(); })); } else fillGridFormaPagamento();
        }
        #endregion

        #region [Tef]

        /// <summary>
        /// Runs the card terminal for a TEF form when TEF is configured for the branch. A refusal
        /// from the terminal surfaces as an exception to confirmDetail.
        /// </summary>
        private void callTef(FormaPagamento formaPagamento, bool entrada)
        {
            if(formaPagamento.isTef() && Login.get.Filial.isTefConfigurado())
            {
                // The card administrator comes from the terminal's answer; it is checked when the payment is added.
                Movimento_FinanceiroBLL.isValidForAddMovimentoFinanceiroToMovimento(movimento, selFinanceiroAdicionarParaEfetivar, selFormaPagamento, selParcelaEntrada, this.selFormaPagamento.ValorRecebidoDinheiro, configMibevio, false);
                // The first pending record of the main form or of the entrada is the one sent to
                // the terminal.
                Movimento_Financeiro movimentoFinanceiroProcessarTef = entrada ? selFinanceiroAdicionarEntrada.FirstOrDefault() : selFinanceiroAdicionar.FirstOrDefault();
                // With efetivation blocked by permission, validation still ran above but no
                // terminal call is made.
                if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.NaoPermiteEfetivarFinanceiroMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir)) return;
                
                // POS-PC branches use the integrated POS dialog. Others use the TEF sending
                // screen.
                if (Login.get.Filial.isTefPosPc()) callPosIntegrado(movimentoFinanceiroProcessarTef);
                else callTefAndShowAdm(movimentoFinanceiroProcessarTef, formaPagamento, entrada);
            }
        }

        /// <summary>
        /// Opens the TEF screen with the amount to charge and the extra argument valor. A dialog
        /// that returns false raises an error carrying the screen's status text.
        /// </summary>
        private void callTefAndShowAdm(Movimento_Financeiro movimentoFinanceiroProcessarTef, FormaPagamento formaPagamento, bool entrada)
        {
            decimal valor;
            valor = 0;
            // For the main form, valor is the typed amount minus the remaining amount: 100.00
            // typed with 80.00 remaining gives 20.00. For an entrada it stays 0.
            if (!entrada) valor = (this.WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && formaPagamento.PixTroco ? txtDinheiroRapido.getDecimalValue() : txtValorReceber.getDecimalValue()) - movimento.getValorRestanteVenda;

            // Quick Pix-with-change charges the cash box value. Other cases charge getValorTotal
            // for the chosen installment count.
            SaidaUI_EnviarTEF telaTef = new SaidaUI_EnviarTEF(movimento, formaPagamento,
                                                                            this.WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && formaPagamento.PixTroco ? txtDinheiroRapido.getDecimalValue() : formaPagamento.getValorTotal(selParcela.Parcela),
                                                                            this.troco, getCurrentConfig().VerificarContasVencidas, true, valor,
                                                                            false, false, movimentoFinanceiroProcessarTef, false);

            // The TEF screen is hosted in a window created by App.criaWindow with this window as
            // owner.
            Window window = App.criaWindow(telaTef, this);
            if (!window.ShowDialog().Value)
                throw new ExceptionFP("Operação de TEF não autorizada." + Environment.NewLine + telaTef.strStatus);
        }

        /// <summary>
        /// Integrated POS payment. If its dialog does not succeed, the exception it recorded is
        /// rethrown.
        /// </summary>
        private void callPosIntegrado(Movimento_Financeiro financeiroAdicionar)
        {
            PagamentoPosIntegradoUI telaRetornoTef = new PagamentoPosIntegradoUI(financeiroAdicionar, movimento) { Owner = this };
            if (!telaRetornoTef.ShowDialog().Value) throw telaRetornoTef.exception;
        }

        /// <summary>
        /// Completes the sale only when nothing is left to receive. It creates the change record if
        /// needed, asks how to handle the change, and calls the efetivation. Any failure reverts
        /// the records added in this step.
        /// </summary>
        private void efetivaVenda(bool executadoEmShowDialog = true, bool validarAdministradora = true)
        {
            // With an amount still open, this method does nothing.
            if (movimento.getValorRestanteVenda.isLessThanEqualToZero())
            {
                // A change record is added unless the sale is exchange-only or already has a
                // change or credit/refund record, so repeated calls do not duplicate it.
                if (movimento.isNotOnlyTroca() && !movimento.FinanceiroOnlyAtivos.Any(i=>i.isTroco() || i.isGerarCreditoOrDevolveDinheiro())) selFinanceiroAdicionarParaEfetivar.Add(MovimentoBLL.createTroco(movimento, movimento.getTrocoValor(), true));
                // When there is change and the config asks for it, the operator picks how to
                // handle it. Otherwise the difference is dropped (PERDE_DIFERENCA).
                if ((movimento.FinanceiroOnlyAtivos.Any(i => i.isTroco()) || movimento.getTrocoValor().isGreaterThanZero())  && getCurrentConfig().perguntarGerarCreditoDoTroco(movimento))
                {
                    using (TrocaSimplificadaPagamentoUI pagamentoTroca = new TrocaSimplificadaPagamentoUI())
                    {
                        pagamentoTroca.Owner = ownerWindow ?? this;
                        // The owner falls back to this window when no caller window was given.
                        if (pagamentoTroca.ShowDialog().Value) troco = pagamentoTroca.TipoPagamento;
                        else
                        {
                            // Cancelling the change dialog reverts what was added and aborts with
                            // a message.
                            Movimento_FinanceiroBLL.revertFinanceiroAdicionado(movimento, selFinanceiroAdicionarParaEfetivar);
                            throw new ExceptionFP("Escolha uma opção de troco.");
                        }
                    }
                }
                else troco = Movimento_Financeiro.TIPO.PERDE_DIFERENCA;

                try
                {
                    // The final CresceVendas send only happens after a successful efetivation.
                    MovimentoBLL.EfetivaSaidaPeloOutrosPdv(movimento, troco, movimento.getTrocoValor(), verificarEstoqueAoEfetivar, validarAdministradora);
                    sendVendaFinalCresceVendas();
                    // DialogResult is set only when the window is running as a dialog. From the
                    // constructor the window just closes.
                    if (executadoEmShowDialog) this.DialogResult = true;
                    this.Close();
                } catch
                {
                    // Reverts the added records and cancels a synced CresceVendas sale before
                    // rethrowing the original error.
                    Movimento_FinanceiroBLL.revertFinanceiroAdicionado(movimento, selFinanceiroAdicionarParaEfetivar);
                    cancelCresceVendasIfConfigured();
                    throw;
                }
            }
        }

        /// <summary>
        /// Confirms the current detail screen. Disabling btnConfirmar stops a second Enter or click
        /// from running it twice; the finally block turns it back on.
        /// </summary>
        private void confirmDetail(bool creditoViaConfirmar = false)
        {
            // A confirmation already in progress leaves the button disabled, so this return blocks
            // re-entry.
            if (!btnConfirmar.IsEnabled) return;
            btnConfirmar.IsEnabled = false;
            try
            {
                #region [Validações]
                // Customer-credit input is validated first, for both main and entrada screens.
                isValidForCreditoCliente(creditoViaConfirmar);
                #endregion
                #region [Recebimento normal]
                // Main-form path: edits or adds the payment, runs TEF/Pix and server checks, then
                // saves or completes and returns to idle.
                if (WindowsMode.Equals(MODE.DETALHE_PARCELA))
                {
                    // Runs first, so a form the customer may not use fails before any terminal is
                    // touched.
                    isValidFormaPagamentoCliente(this.selFormaPagamento);
                    #region [Prepara o objeto]
                    //Se está editando, pega o objeto selecionado para edição, senão cria um novo
                    if (selFormaPagamento.MovimentoFinanceiro__Ide.isNotEmpty() && selFormaPagamento.MovimentoTef__Ide.isEmpty())
                    {
                        // Editing a recorded non-TEF payment updates card number, administrator
                        // and form on it. If the Ide is not found, the changes go to a new object
                        // that is not attached to the movement.
                        Movimento_Financeiro selMovimentoFinanceiro = movimento.Financeiro.FirstOrDefault(i => i.Ide.Equals(selFormaPagamento.MovimentoFinanceiro__Ide)) ?? new Movimento_Financeiro();
                        selMovimentoFinanceiro.Cartao_Numero = txtCartao_Numero.getStringValue();
                        selMovimentoFinanceiro.AdministradoraCartao = selParcela.DetalheParcela.AdministradoraCartao;
                        selMovimentoFinanceiro.Forma_Pagamento = selFormaPagamento;
                    }
                    #endregion
                    // Quick Pix-with-change records the cash box amount as the value of the first
                    // pending record.
                    if (selFormaPagamento.isPixTroco() && this.WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO)) selFinanceiroAdicionar.FirstOrDefault().Valor = txtDinheiroRapido.getDecimalValue();

                    // Snapshot used by the validations inside callTef and callPix.
                    selFinanceiroAdicionarParaEfetivar = new List<Movimento_Financeiro>(selFinanceiroAdicionar.deepCloneByExpressionTree());
                    // TEF runs before Pix. Either can throw to abort, which the catch below
                    // reports.
                    callTef(selFormaPagamento, false);
                    callPix(selFormaPagamento, false);

                    // The splash screen covers the server round trip in bridge mode. It is hidden
                    // again here and in finally.
                    if(Login.get.ModoBridge) App.initializeSplashScreen("Verificando as informações de crédito do cliente no servidor...");

                    // Credit limit, overdue and credit-bureau checks use the form's total for the
                    // chosen installment count.
                    Cli_ForBLL.verificaLimiteCreditoAndAtrasoAndSpcNoServidor(movimento, selFormaPagamento, selFormaPagamento.getValorTotal(selParcela.Parcela), configMibevio, false);
                    // validEfetivadoDb is called with the movement's Ide before anything is added.
                    MovimentoBLL.validEfetivadoDb(movimento.Ide);

                    if (Login.get.ModoBridge) CommonVr.hideSplashScreen();

                    // Cash uses the quick cash box and Pix the Pix box as the amount handed over,
                    // which the add call uses to compute change.
                    if (isValidFormaPagamentoDinheiroRapido(selFormaPagamento)) selFormaPagamento.ValorRecebidoDinheiro = txtDinheiroRapido.getDecimalValue();
                    else if (selFormaPagamento.isPix()) selFormaPagamento.ValorRecebidoDinheiro = txtPix.getDecimalValue();
                    // A fresh snapshot taken after TEF, Pix and the server checks, so the add call
                    // and a later revert act on the list as it stands after them.
                    selFinanceiroAdicionarParaEfetivar = new List<Movimento_Financeiro>(selFinanceiroAdicionar.deepCloneByExpressionTree());
                    // When the user is not allowed to take payments without an administrator, the
                    // administrator is required during the add and the efetivation.
                    bool validarAdministradora = !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteAdicionarFormaDePagamentoSemAdministradora, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                    // Only new payments are added here. Edited ones were changed in place above.
                    if (selFormaPagamento.MovimentoFinanceiro__Ide.isEmpty()) Movimento_FinanceiroBLL.addMovimentoFinanceiroToMovimentoAndEfetivar(
                                            movimento, selFinanceiroAdicionarParaEfetivar, selFinanceiroAdicionar, selFinanceiroAdicionarEntrada
                                            , selFormaPagamento, selParcela, selFormaPagamentoEntrada, selParcelaEntrada, txtCartao_Numero.DisplayText
                                            , txtContaBancariaData.getDateTimeValue(), selFormaPagamento.ValorRecebidoDinheiro, null, configMibevio, validarAdministradora);
                    

                    // A card without an administrator, or an unprocessed TEF, keeps the sale open
                    // and only saves it. Otherwise efetivaVenda completes it if fully paid.
                    if (movimento.hasCartaoSemAdministradoraOuTefSemProcessamento()) MovimentoBLL.save(movimento, true, false, true);
                    else efetivaVenda(true, validarAdministradora);

                    // Quick receipt closes after one confirmation, unless efetivaVenda already set
                    // DialogResult.
                    if (this.WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && !this.DialogResult.GetValueOrDefault(false))
                    {
                        this.DialogResult = true;
                        this.Close();
                    }

                    // Back to idle, with the remaining amount reloaded into the amount box once
                    // the layout has settled.
                    lblTitleFormaPagamento.Text = "Selecione uma forma de pagamento ao lado";
                    WindowsMode = MODE.NONE;
                    showWindowsMode();
                    fillTotal();
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { txtValorReceber.EditValue = movimento.getValorRestanteVenda; txtValorReceber.focusAndSelectAll(); fillGridFormaPagamento(); }));
                }
                #endregion
                #region [Recebimento de Entrada]
                else if (WindowsMode.Equals(MODE.DETALHE_ENTRADA))
                {
                    #region [Prepara o objeto]
                    // The entrada detail is filled with the card number, a fixed 1 and the account
                    // date before its TEF runs.
                    selFormaPagamentoEntrada.fillDetalheFormaPagamentoEntrada(selParcelaEntrada, txtCartao_Numero.DisplayText.ToString(), 1, txtContaBancariaData.getDateTimeValue());
                    #endregion
                    // After the entrada is processed, the screen moves to the main form's summary.
                    callTef(selFormaPagamentoEntrada, true);
                    showResumoFormaPagamento();
                }
                #endregion
                // Leaves the credit box in barcode mode for the next entry.
                resetForCodigoBarraInputValorCredito();
            }
            catch(Exception ex)
            {
                showMessageErroWindow(ex.getCompleteExceptionMessage());
            }
            finally
            {
                // Hides the splash screen even if the server check threw.
                if (Login.get.ModoBridge) CommonVr.hideSplashScreen();
                // The button comes back at Background priority, after any dialogs and the layout
                // changes are done.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { btnConfirmar.IsEnabled = true; btnConfirmar.Focus(); }));
                // printCancelamentoTEF runs at the end of every confirmation, whether it succeeded
                // or failed.
                PrintTefBLL.printCancelamentoTEF();
            }
        }
        #endregion

        /// <summary>
        /// Normalizes edits in the resumo grid: null values become empty strings, a bank code fills
        /// the bank name, and first-row edits spread to the other rows.
        /// </summary>
        private void tableViewParcelasResumo_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                // A cleared cell is written back as an empty string.
                if (e.Value == null)
                {
                    gridParcelasResumo.SetCellValue(e.RowHandle, e.Column, string.Empty);
                }

                // The bank name is looked up from the newly typed code.
                if (e.Cell.Property.Equals("Banco__Codigo"))
                {
                    object obj = ((GridControl)tableViewParcelasResumo.Grid).GetRow(e.RowHandle);
                    if (obj == null) return;
                    Movimento_Financeiro movimentoFinanceiro = obj as Movimento_Financeiro;

                    movimentoFinanceiro.Banco.Nome = BLL.BancoBLL.get(movimentoFinanceiro.Banco.Codigo).Nome;
                }

                //Copia os valores da primeira linha para as demais
                if (selFormaPagamento.isChequeOrParcelado() && e.RowHandle.isZero() && selFinanceiroAdicionar.Count > 1) Movimento_FinanceiroBLL.replicarPrimeiraLinhaDemais(selFinanceiroAdicionar, e.Cell.Property.Equals("Cheque_Numero"));
                    
                // Refreshes the grid so replicated values and bank names appear.
                gridParcelasResumo.RefreshData();

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Requires a real customer when the form asks for one and the sale still has the default
        /// customer (not for service orders). It opens the customer search and swaps the customer
        /// on the sale.
        /// </summary>
        public void checkInformarCliente(Window owner)
        {
            // Nothing happens if the form does not need a customer or a customer is already set.
            if (selFormaPagamento.SolicitarCliente && movimento.Cli_For.Ide.Equals(getCurrentConfig().ClientePadrao) && movimento.isNotOrdemServico())
            {
                // A completed or merged sale is rejected before the search opens.
                MovimentoBLL.validMovimentoEfetivadoOuMesclado(this.movimento, false);
                MibeVio.CRM.Cliente_SearchUI telaNavegacao = new MibeVio.CRM.Cliente_SearchUI(new Cli_For(), movimento, false, false, Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, false, configMibevio);
                telaNavegacao.Owner = owner;
                if (telaNavegacao.ShowDialog().Value)
                {
                    decimal totalAnterior = movimento.Total_Final;
                    // A customer protected by a password must type it. Cancelling aborts with an
                    // error.
                    if (movimento.isClienteSenhaOnMovimentoNaoEfetivado(telaNavegacao.selectedObject) && !new SaidaUIClienteSenhaVenda(telaNavegacao.selectedObject).ShowDialog().Value) throw new ExceptionFP("Senha do cliente não informada");
                    isValidFormaPagamentoCliente(selFormaPagamento);
                    // The new customer is checked against the form before the sale is changed.
                    MovimentoBLL.changeClienteMovimento(movimento, telaNavegacao.selectedObject, getCurrentConfig().VerificarEstoque, true);

                    // Customer data changed, so the sale is resent to CresceVendas, which may
                    // change the discount.
                    sendVendaInicialCresceVendas();

                    // The totals are refreshed without resetting the typed amount.
                    fillTotal(false);
                    
                    // Customer notes are shown at ContextIdle, after the window is idle. Customer
                    // code 1 and the default customer are skipped.
                    if (getCurrentConfig().ExibirObsCliente && movimento.Cli_For.Codigo.isNotZero() && !movimento.Cli_For.Codigo.Equals(1) && !movimento.Cli_For.Ide.Equals(getCurrentConfig().ClientePadrao) && movimento.Cli_For.Obs.isNotEmpty()) this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() => { WinUIMessageBox.Show(Window.GetWindow(this), movimento.Cli_For.Obs, String.Empty, MessageBoxButton.OK); }));
                    // The credit-bureau status, if applicable, is shown after the current work
                    // finishes.
                    this.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Background,
                    new Action(() =>
                    {
                        if (movimento.Cli_For.isValidConsultaSpc(configMibevio)) showMessageErroWindow(Cli_ForBLL.getSituacaoConsultaSpcCliente(movimento.Cli_For));
                    }));
                    // A price change from the new customer saves the sale, refreshes everything
                    // and stops the payment, so the operator can review the new total.
                    if (totalAnterior.isNotEquals(movimento.Total_Final))
                    {
                        MovimentoBLL.saveTransaction(movimento, true, false, true);
                        fillTotal(true);
                        fillGridFormaPagamento();
                        throw new ExceptionFP("O total do movimento foi alterado.");
                    }
                }
                else throw new ExceptionFP("Selecione um cliente");
            }
        }

        /// <summary>
        /// Blocks closing while a TEF record exists on a fully paid, not-completed, non-delivery
        /// sale, so an approved card payment is not left behind.
        /// </summary>
        private void ThemedWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(Movimento_FinanceiroBLL.valExisteTEF(movimento) && movimento.isNotEfetivado() && movimento.getValorRestanteVenda.isLessThanEqualToZero() && movimento.isNotDelivery())
            {
                e.Cancel = true;
                bStatus.Content = "Operação TEF já foi efetivada";
            }
        }

        /// <summary>
        /// Restarts the quick flow with the caller's form.
        /// </summary>
        private void showRecebimentoRapidoInicio()
        {
            selFormaPagamento = selFormaPagamentoRecebimentoRapido;
            fillTilesFormaPagamentoSelecionada();
        }

        #region [Administradora Cartão]
        /// <summary>
        /// Opens the card-administrator search (normal filter) and applies whatever object it
        /// returns.
        /// </summary>
        private void callSearchAdmCartao(string start_filtro)
        {
            using (AdministradoraCartaoUI_Search administradoraUI = new AdministradoraCartaoUI_Search(start_filtro, AdministradoraCartaoEnumerators.FiltrarTipoPix.NORMAL))
            {
                administradoraUI.ShowDialog();
                fillAdministradoraCartaoAndObject(administradoraUI.selectedObject);
            }
        }

        /// <summary>
        /// Stores the administrator on the entrada installment in entrada detail mode, otherwise on
        /// the main installment, and mirrors it into the code and name fields.
        /// </summary>
        private void fillAdministradoraCartaoAndObject(AdministradoraCartao obj)
        {
            if (WindowsMode.Equals(MODE.DETALHE_ENTRADA)) selParcelaEntrada.DetalheParcela.AdministradoraCartao = obj;
            else selParcela.DetalheParcela.AdministradoraCartao = obj;

            // A zero code is shown as an empty box.
            txtAdministradoraCartao__Codigo.EditValue = obj.Codigo.isNotZero() ? obj.Codigo.ToString() : string.Empty;
            lblAdminstradorCartao__Nome.Label = obj.Nome;
        }

        private void searchAdmCartao_Click(object sender, RoutedEventArgs e)
        {
            callSearchAdmCartao(txtAdministradoraCartao__Codigo.DisplayText);
        }

        /// <summary>
        /// Leaving the code box looks up that code with the normal filter and applies the result.
        /// </summary>
        private void txtCodAdmCartao_LostFocus(object sender, RoutedEventArgs e)
        {
            fillAdministradoraCartaoAndObject(AdministradoraCartaoBLL.getFull(txtAdministradoraCartao__Codigo.getIntValue(), AdministradoraCartaoEnumerators.FiltrarTipoPix.NORMAL));
        }

        /// <summary>
        /// Spinning down opens the search. Spinning up is left to the editor.
        /// </summary>
        private void txtCodAdmCartao_Spin(object sender, SpinEventArgs e)
        {
            if (!e.IsSpinUp)
            {
                callSearchAdmCartao(txtAdministradoraCartao__Codigo.DisplayText);
                e.Handled = true;
            }
        }

        #endregion

        /// <summary>
        /// Enter in the card number confirms the detail.
        /// </summary>
        private void txtCartao_Numero_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Handled) return;
            if (e.Key.Equals(Key.Enter)) confirmDetail();
        }

        
        /// <summary>
        /// Enter moves to the card number. Down opens the administrator search.
        /// </summary>
        private void txtAdministradoraCartao__Codigo_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Key.Equals(Key.Enter)) txtCartao_Numero.focusAndSelectAll();
            else if (e.Key.Equals(Key.Down)) callSearchAdmCartao(txtAdministradoraCartao__Codigo.DisplayText);
        }

        #region [Conta Corrente]

        /// <summary>
        /// Opens the bank-account search and applies the returned account.
        /// </summary>
        private void callSearchContaCorrente(string start_filtro)
        {
            using (ContaBancariaUISearch contaCorrenteUI = new ContaBancariaUISearch(start_filtro))
            {
                contaCorrenteUI.ShowDialog();
                fillContaCorrente(contaCorrenteUI.selectedObject);
            }
        }

        /// <summary>
        /// Applies the account to the installment detail, to the form and to every pending record,
        /// on the entrada or the main side depending on the mode.
        /// </summary>
        private void fillContaCorrente(ContaBancaria contaBancaria)
        {
            if (WindowsMode.Equals(MODE.DETALHE_ENTRADA))
            {
                selParcelaEntrada.DetalheParcela.Conta_Corrente = contaBancaria;
                selFormaPagamentoEntrada.ContaBancaria = contaBancaria;
                selFinanceiroAdicionarEntrada.ForEach(i => i.Conta_Corrente = contaBancaria);
            } else
            {
                selParcela.DetalheParcela.Conta_Corrente = contaBancaria;
                selFormaPagamento.ContaBancaria = contaBancaria;
                selFinanceiroAdicionar.ForEach(i => i.Conta_Corrente = contaBancaria);
            }

            // The code box is left blank for an account with an empty Ide.
            txtContaBancaria__Codigo.EditValue = contaBancaria.Ide.isNotEmpty() ? contaBancaria.Codigo.ToString() : string.Empty;
            lblContaBancaria__Nome.Label = contaBancaria.Nome;            
        }

        /// <summary>
        /// Leaving the code box loads the account with that code.
        /// </summary>
        private void txtContaBancaria_LostFocus(object sender, RoutedEventArgs e)
        {
            fillContaCorrente(ContaBancariaBLL.get(txtContaBancaria__Codigo.getIntValue()));
        }

        private void searchContaCorrente_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchContaCorrente(txtContaBancaria__Codigo.Text);
        }

        /// <summary>
        /// Down opens the search. Enter moves to the date.
        /// </summary>
        private void txtContaBancaria__Codigo_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Handled) return;
            if (e.Key.Equals(Key.Down)) callSearchContaCorrente(txtContaBancaria__Codigo.DisplayText);
            else if (e.Key.Equals(Key.Enter)) txtContaBancariaData.focusAndSelectAll();
        }

        /// <summary>
        /// Enter in the date confirms the detail.
        /// </summary>
        private void txtContaBancariaData_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Handled) return;
            if (e.Key.Equals(Key.Enter)) confirmDetail();
        }

        #endregion

        #region [Crédito Cliente]

        /// <summary>
        /// Amount the customer credit must cover: the entrada value on the entrada screen,
        /// otherwise the typed amount.
        /// </summary>
        private decimal getValorPagarCredito()
        {
            return WindowsMode.Equals(MODE.DETALHE_ENTRADA) ? selFormaPagamento.getEntrada(selParcela.Parcela) : txtValorReceber.getDecimalValue();
        }
        #endregion

        /// <summary>
        /// After a delete, goes back to idle if no payments remain, otherwise refreshes the summary
        /// grid. Totals and form values are recalculated in both cases.
        /// </summary>
        private void showAfterDeleteMovimentoFinanceiro()
        {
            //Se não tiver movimento financeiro cancela a tela toda senão atualiza o grid
            if (!movimento.FinanceiroOnlyAtivos.Any()) cancelFormaPagamentoRecebimento();
            else
            {
                gridParcelasResumo.ItemsSource = movimento.FinanceiroOnlyAtivos;
                gridParcelasResumo.RefreshData();
            }
            fillTotal();
            fillGridFormaPagamento();
        }

        /// <summary>
        /// Enter confirms. Any other key updates the change preview: with 30.00 remaining, typing
        /// 50.00 yields the value calcValorTrocoAoDigitar returns for those inputs.
        /// </summary>
        private void txtDinheiroRapido_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Handled) return;
            // The remaining amount is taken from the labels, which fillTotal keeps current.
            decimal valorRestante = lblValorTotal.Content.toDecimal() - lblValorRecebido.Content.toDecimal();
            if (e.Key.Equals(Key.Enter)) confirmDetail();
            else fillFaltaTroco(Movimento_FinanceiroBLL.calcValorTrocoAoDigitar(valorRestante, txtDinheiroRapido.getDecimalValue(), selFormaPagamento, selParcela));
        }

        /// <summary>
        /// Rendering the content clears the startup key skip.
        /// </summary>
        private void ThemedWindow_ContentRendered(object sender, EventArgs e)
        {
            skipKeyInitializeWindow = false;
        }

        #region [Pix]
        /// <summary>
        /// Pix counterpart of txtDinheiroRapido_KeyUp, previewing change from the Pix amount box.
        /// </summary>
        private void txtPix_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Handled) return;
            decimal valorRestante = lblValorTotal.getDecimalValue() - lblValorRecebido.getDecimalValue();
            if (e.Key.Equals(Key.Enter)) confirmDetail();
            else fillFaltaTroco(Movimento_FinanceiroBLL.calcValorTrocoAoDigitar(valorRestante, txtPix.getDecimalValue(), selFormaPagamento, selParcela));
        }
        #endregion
        /// <summary>
        /// Delete removes the selected payment and Shift+Delete removes all payments, only on the
        /// summary grid and only while the sale is not completed.
        /// </summary>
        private void tableViewParcelasResumo_KeyUp(object sender, KeyEventArgs e)
        {
            //Verifica se é pra deletar todos os financeiros do movimento, pois o do grid visualizar é só uma ilusão o certo é o de movimento.
            if (WindowsMode.Equals(MODE.FORMAS_LANCADA_GRID) && e.Key.Equals(Key.Delete) && Keyboard.Modifiers == ModifierKeys.Shift && movimento.isNotEfetivado())
            {
                try
                {
                    // Removal of all payments runs through the processing modal, then the screen
                    // is updated.
                    ProcessamentoModalUI.removeAllFinanceiro(this, movimento);
                    showAfterDeleteMovimentoFinanceiro();
                }
                catch (Exception ex)
                {
                    bStatus.Content = ex.getCompleteExceptionMessage();
                }
            }
            else if (WindowsMode.Equals(MODE.FORMAS_LANCADA_GRID) && e.Key.Equals(Key.Delete) && movimento.isNotEfetivado())
            {
                try
                {
                    // When the no-remove restriction applies, a released password lifts it.
                    // Without the restriction, removal goes ahead directly.
                    bool operacaoBloqueada = PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.NaoPermiteRemoverPagamento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                    if (operacaoBloqueada) operacaoBloqueada = !callLiberarPassword(Tela.NaoPermiteRemoverPagamento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, true);
                    if (!operacaoBloqueada)
                    {
                        // The selected row's Ide identifies the record to remove.
                        ProcessamentoModalUI.removeFinanceiro(this, movimento, gridParcelasResumo.getIdeFromSelectedItemAndValidateRow("Ide"));
                        showAfterDeleteMovimentoFinanceiro();
                    }
                }
                catch (Exception ex)
                {
                    bStatus.Content = ex.getCompleteExceptionMessage();
                }
            }
        }

        /// <summary>
        /// Validates customer-credit input. An empty mask means a barcode was typed rather than an
        /// amount.
        /// </summary>
        private void isValidForCreditoCliente(bool creditoViaConfirmar)
        {
            //Se for entrada
            if (WindowsMode.Equals(MODE.DETALHE_ENTRADA) && selFormaPagamentoEntrada.isCreditoCliente())
                Financeiro_ContaBLL.isValidRecebimentoCreditoValor(movimento, this.selFormaPagamento.getEntradaOuPrimeiraParcela(this.selParcela.getParcelaNotZero), txtValorCredito.Mask.isEmpty(), txtValorCredito.DisplayText, listHistoryCodes, creditoViaConfirmar);
            //Se for parende ou normal
            else if (selFormaPagamento.isCreditoCliente()) Financeiro_ContaBLL.isValidRecebimentoCreditoValor(movimento, txtValorReceber.getDecimalValue(), txtValorCredito.Mask.isEmpty(), txtValorCredito.DisplayText, listHistoryCodes, creditoViaConfirmar);
        }

        /// <summary>
        /// For quick cash, checks the cash box and returns true, so the caller reads its value.
        /// Other forms return false.
        /// </summary>
        private bool isValidFormaPagamentoDinheiroRapido(FormaPagamento selFormaPagamento)
        {
            if (this.WindowsTipo.Equals(TIPO.RECEBIMENTO_RAPIDO) && selFormaPagamento.isDinheiro())
            {
                // An invalid value, or one that is zero or less, is rejected: 0.00 raises the
                // error.
                if (!txtDinheiroRapido.DoValidate() || txtDinheiroRapido.getDecimalValue().isLessThanEqualToZero()) throw new ExceptionFP("Valor inválido para a forma de pagamento escolhida.");
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Credit box shortcuts. Enter confirms a typed amount or processes a barcode, depending on
        /// the mask. Plus toggles between the two input modes.
        /// </summary>
        public void atalhosTxtValorCredito(Key key)
        {
            try
            {
                if (txtValorCredito.DisplayText.isNotEmpty())
                {
                    // A set mask means amount mode. No mask means the text is a barcode.
                    if (key.Equals(Key.Enter) && txtValorCredito.Mask.isNotEmpty()) confirmDetail();
                    else if (key.Equals(Key.Enter)) confirmCodebarCredito();
                    else if ((key.Equals(Key.Add) || key.Equals(Key.OemPlus))) configValorCredito();
                }
            }
            catch (Exception ex)
            {
                // Errors go to the status bar and the box is selected for retyping.
                bStatus.Content = ex.getCompleteExceptionMessage();
                txtValorCredito.Focus();
                txtValorCredito.SelectAll();
            }
        }

        /// <summary>
        /// Validates the barcode against this customer, the history and the amount due, records it,
        /// then confirms.
        /// </summary>
        private void confirmCodebarCredito()
        {
            try
            {
                Financeiro_Conta.validCreditoClienteDuplicidadeCodigoBarra(txtValorCredito.DisplayText, movimento.Cli_For, listHistoryCodes, getValorPagarCredito(), true);
                // The barcode enters the history before confirmDetail runs and stays there
                // whatever that call does.
                listHistoryCodes.Add(txtValorCredito.DisplayText);
                confirmDetail();
            } catch
            {
                throw;
            }
        }


        private void txtValorCredito_KeyUp(object sender, KeyEventArgs e)
        {
            atalhosTxtValorCredito(e.Key);
        }

        /// <summary>
        /// Barcode mode: no mask, editable and empty.
        /// </summary>
        private void resetForCodigoBarraInputValorCredito()
        {
            txtValorCredito.Mask = "";
            txtValorCredito.IsEnabled = true;
            txtValorCredito.EditValue = string.Empty;
            txtValorCredito.MaskType = MaskType.None;
        }
        /// <summary>
        /// Opens a recorded payment from the summary for editing, loading its administrator,
        /// account and record into the selection.
        /// </summary>
        private void btnFormaLancada_Click(object sender, EventArgs e)
        {
            selFormaPagamento = (FormaPagamento)((Tile)sender).Content;
            // Only forms with exactly one active installment can be reopened.
            if (selFormaPagamento.ParcelaOnlyAtivo.Count.isNotEquals(1)) throw new ExceptionFP("Parcela é obrigatório");
            selParcela = selFormaPagamento.ParcelaOnlyAtivo.FirstOrDefault();
            Movimento_Financeiro financeiro = movimento.Financeiro.Where(i=>i.Ide.Equals(selFormaPagamento.MovimentoFinanceiro__Ide)).FirstOrDefault();
            // Copies the recorded record's administrator and account onto the installment, so the
            // detail screen starts from the stored values.
            selParcela.DetalheParcela.AdministradoraCartao = financeiro.AdministradoraCartao;
            selParcela.DetalheParcela.Conta_Corrente = financeiro.Conta_Corrente;

            // The pending list holds the recorded record, so showResumoFormaPagamento will not
            // rebuild it.
            selFinanceiroAdicionar = movimento.Financeiro.Where(i => i.Ide.Equals(selFormaPagamento.MovimentoFinanceiro__Ide)).ToList();
            selFormaPagamento.fillFormaPagamentoParcela(selParcela, true);
            showResumoFormaPagamento();
        }

        /// <summary>
        /// Self-service tile click. It selects the form and continues the normal tile path.
        /// </summary>
        private void btnFormaPagamentoAutoatendimento_Click(object sender, EventArgs e)
        {
            try
            {
                bStatus.resetContent();
                selFormaPagamento = (FormaPagamento)((Tile)sender).Content;
                fillTilesFormaPagamentoSelecionada();
            }
            catch (Exception ex)
            {
                showMessageErroWindow(ex.getCompleteExceptionMessage());
            }
        }        

        private void btnCancelarAutoatendimento_Click(object sender, RoutedEventArgs e)
        {
            closeWindow();
        }

        ///Metodo para o input do crédito do cliente via código de barra pois o place holder de forma no codigo não funcionava
        private void configValorCredito()
        {
            // Switches to amount mode and prefills the amount due. Switching back restores barcode
            // mode.
            if (txtValorCredito.Mask.isEmpty())
            {
                // Customer code 1 can only use barcodes.
                if(movimento.Cli_For.Codigo.Equals(1)) throw new ExceptionFP("Essa opção está desabilitada para o cliente 1. Utilize processar por código de barras.");
                txtValorCredito.Mask = "n2";
                txtValorCredito.EditValue = getValorPagarCredito();
                txtValorCredito.IsEnabled = false;
                txtValorCredito.MaskType = MaskType.Numeric;
            }
            else
            {
                resetForCodigoBarraInputValorCredito();
                txtValorCredito.focusAndSelectAll();
            }
        }

        #region [Administradora Cartão Pix]
        /// <summary>
        /// Enter confirms. Down opens the Pix administrator search.
        /// </summary>
        private void txtAdministradoraCartaoCodigoPix_KeyUp(object sender, KeyEventArgs e)
        {
            tratarEnterShowDialog(e);
            if (e.Key.Equals(Key.Enter)) confirmDetail();
            else if (e.Key.Equals(Key.Down)) callSearchAdmCartaoPix(txtAdministradoraCartaoCodigoPix.getStringValue());
        }

        /// <summary>
        /// Leaving the box looks up that code with the APENAS_ENTRADA Pix filter.
        /// </summary>
        private void txtCodAdmCartaoPix_LostFocus(object sender, RoutedEventArgs e)
        {
            fillAdministradoraCartaoPixAndObject(AdministradoraCartaoBLL.get(txtAdministradoraCartaoCodigoPix.getIntValue(), AdministradoraCartaoEnumerators.FiltrarTipoPix.APENAS_ENTRADA));
        }

        /// <summary>
        /// Spinning down opens the Pix search.
        /// </summary>
        private void txtCodAdmCartaoPix_Spin(object sender, SpinEventArgs e)
        {
            if (!e.IsSpinUp)
            {
                callSearchAdmCartaoPix(txtAdministradoraCartaoCodigoPix.getStringValue());
                e.Handled = true;
            }
        }

        private void searchAdmCartaoPix_Click(object sender, RoutedEventArgs e)
        {
            callSearchAdmCartaoPix(txtAdministradoraCartaoCodigoPix.getStringValue());
        }

        private void callSearchAdmCartaoPix(string start_filtro)
        {
            using (AdministradoraCartaoUI_Search administradoraUI = new AdministradoraCartaoUI_Search(start_filtro, AdministradoraCartaoEnumerators.FiltrarTipoPix.APENAS_ENTRADA))
            {
                administradoraUI.ShowDialog();
                fillAdministradoraCartaoPixAndObject(administradoraUI.selectedObject);
            }
        }

        /// <summary>
        /// Pix counterpart of fillAdministradoraCartaoAndObject. The code is shown via emptyIfZero.
        /// </summary>
        private void fillAdministradoraCartaoPixAndObject(AdministradoraCartao obj)
        {
            if (WindowsMode.Equals(MODE.DETALHE_ENTRADA)) selParcelaEntrada.DetalheParcela.AdministradoraCartao = obj;
            else selParcela.DetalheParcela.AdministradoraCartao = obj;

            txtAdministradoraCartaoCodigoPix.EditValue = obj.Codigo.emptyIfZero();
            lblAdminstradorCartaoNomePix.Label = obj.Nome;
        }

        #endregion

        /// <summary>
        /// The config passed to the constructor wins. Without one, the PDV's config is used.
        /// </summary>
        private Saida_Config getCurrentConfig()
        {
            return this.configMibevio == null ? Login.get.PDV : this.configMibevio;
        }

        #region [Métodos de integração Crescer Vendas]
        /// <summary>
        /// Sends the sale to CresceVendas when configured, with products, a customer document and
        /// no service order. It may lower the amount to receive after the discount.
        /// </summary>
        private void sendVendaInicialCresceVendas()
        {
            try
            {
                if (Login.get.Filial.isCresceVendasConfigurado() && movimento.ProdutosOnlyEntradaSaida.Any() && movimento.Cli_For.getFormatCNPJ.isNotEmpty() && movimento.isNotOrdemServico())
                {
                    // The block flag is reset before each attempt, so a later successful send
                    // clears it.
                    this.clienteBloqueadoCresceVendas = false;
                    // If valorToReceber was 0 or exceeds the remaining amount, it is set to the
                    // remaining amount: 100.00 requested with 90.00 remaining after discount
                    // becomes 90.00.
                    CresceVendasBLL.sendVendaInicialAndCalculeDesconto(movimento);
                    //já esta configurado antes atualiza o valor are eceber
                    if (valorToReceber.isZero() || valorToReceber > movimento.getValorRestanteVenda) valorToReceber = movimento.getValorRestanteVenda;
                }
            }
            catch(Exception ex)
            {
                // A "bloqueado" message marks the customer as blocked before the error is
                // rethrown.
                if (ex.getExceptionMessage().Contains("bloqueado")) clienteBloqueadoCresceVendas = true;
                throw;
            }
        }

        /// <summary>
        /// After completion, records the sync status and sends the final sale unless the customer
        /// was blocked.
        /// </summary>
        private void sendVendaFinalCresceVendas()
        {
            if (Login.get.Filial.isCresceVendasConfigurado() && movimento.Efetivado)
            {
                try
                {
                    // The status is set before sending, so a successful send leaves SINCRONIZADO
                    // (or ERRO for a blocked customer).
                    movimento.SincronizadoCresceVendas = clienteBloqueadoCresceVendas ? Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.ERRO.toInt() : Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.SINCRONIZADO.toInt();
                    if (!clienteBloqueadoCresceVendas && movimento.ProdutosOnlyEntradaSaida.Any()) CresceVendasBLL.sendVendaFinal(CresceVendasEnvioVendaFinalInputModel.fromMovimento(movimento), Login.get.Filial);
                }
                catch (Exception ex)
                {
                    // Any failure first marks the sale to be queued (ENFILEIRARAR).
                    this.movimento.SincronizadoCresceVendas = Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.ENFILEIRARAR.toInt();
                    // Network errors are only shown, and the queued status is kept. A "bloqueado"
                    // message switches to ERRO. Other errors are rethrown.
                    if (ex is WebException || (ex.InnerException != null && ex.InnerException is HttpRequestException)) showMessageErroWindow(ex.getExceptionMessage());
                    else if (ex.getExceptionMessage().Contains("bloqueado")) this.movimento.SincronizadoCresceVendas = Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.ERRO.toInt();
                    else throw;
                }
                finally
                {
                    // The status is persisted in every case, including before a rethrow.
                    MovimentoBLL.updateSincronizadoCresceVendas(movimento);
                }
            }
        }

        /// <summary>
        /// Cancels the CresceVendas sale when it was marked synced, so a failed efetivation does
        /// not leave it sent.
        /// </summary>
        private void cancelCresceVendasIfConfigured()
        {
            try
            {
                if (Login.get.Filial.isCresceVendasConfigurado() && movimento.SincronizadoCresceVendas.Equals(Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.SINCRONIZADO.toInt()))
                {
                    CresceVendasBLL.cancelVenda(movimento.Ide);
                    CresceVendasBLL.updateEnviadoCresceVendas(movimento.Ide, true);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown rather than thrown, so the caller's rethrow of the original
                // failure still happens.
                showMessageErroWindow(ex.getExceptionMessage());
            }
        }
        #endregion

        /// <summary>
        /// Shows the Pix QR code for Pix forms without TEF when the branch and the current cashier
        /// have a Shipay client id. Cancelling aborts the confirmation.
        /// </summary>
        private void callPix(FormaPagamento formaPagamento, bool entrada)
        {
            // Every condition must hold. Otherwise Pix here is just a recorded payment with no QR
            // step.
            if (formaPagamento.isPix() && formaPagamento.isNotTef() && Login.get.Filial.isShipayConfigurado() && BLL.Shipay.ShipayBLL.getCurrentCaixa().ShipayClientId.isNotEmpty())
            {
                // The pending snapshot is validated with the administrator required unless the
                // user may skip it.
                Movimento_FinanceiroBLL.isValidForAddMovimentoFinanceiroToMovimento(movimento, selFinanceiroAdicionarParaEfetivar, selFormaPagamento, selParcelaEntrada, this.selFormaPagamento.ValorRecebidoDinheiro, configMibevio, !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteAdicionarFormaDePagamentoSemAdministradora, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir));
                Movimento_Financeiro financeiroAdicionar = entrada ? selFinanceiroAdicionarEntrada.FirstOrDefault() : selFinanceiroAdicionar.FirstOrDefault();
                if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.NaoPermiteEfetivarFinanceiroMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir)) return;
                QrCodeUI telaQrCode = new QrCodeUI(movimento, financeiroAdicionar);

                // A false result clears the TEF data on the pending record and aborts. A null
                // result does not abort.
                if (!telaQrCode.ShowDialog() ?? false)
                {
                    if (entrada) selFinanceiroAdicionarEntrada.FirstOrDefault().Movimento_TEF = new Entity.Movimento_TEF();
                    else selFinanceiroAdicionar.FirstOrDefault().Movimento_TEF = new Entity.Movimento_TEF();

                    throw new ExceptionFP("Operação pix cancelada");
                }
            }
        }

        /// <summary>
        /// Enforces the customer's list of allowed forms. An empty list allows every form.
        /// </summary>
        private void isValidFormaPagamentoCliente(FormaPagamento formaPagamento)
        {
            var list = movimento.Cli_For.getListFormaPagamento();
            // A form outside the list needs the release permission or a password. Otherwise it
            // fails with the permission message.
            if (list.isNotEmpty() && !list.Contains(formaPagamento.Ide) && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteLiberarFormaPagamentoCliente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) && !callLiberarPassword(Tela.PermiteLiberarFormaPagamentoCliente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false, false, $"Liberou recebimento da forma de pagamento {formaPagamento.Ide} para o cliente {movimento.Cli_For.getCodigoNome}")) throw new ExceptionFP(PermissionValidatorBLL.concatMessageExceptionAndPermissao(Tela.PermiteLiberarFormaPagamentoCliente.Nome, Tela.PermiteLiberarFormaPagamentoCliente.Codigo));
        }
    }
}
