/*
 * Runs the payment-receiving panel of the quick-sale screen. It shows the sale total, the amount
 * paid and the amount still due or the change. The operator types an amount on an on-screen keypad
 * and picks a payment-method tile, and the payment is recorded through the business layer. A
 * payment goes one of three ways: integrated TEF (POS dialog or TEF input), PIX through a QR-code
 * dialog, or a direct financial entry. The recorded paths finish in salvaPagamento, which saves
 * the sale unless a table split is active and then refreshes everything through atualizaForm. The
 * sale object selMovimento is shared with the owning Venda_RapidaUI, which this control calls back
 * to show errors, toggle its buttons, cancel entries, conclude the receipt and move to the next
 * screen.
 */
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Util.Extensions;
using Util.Exceptions;
using WpfKb.Controls;
using WpfKb.LogicalKeys;
using Entity.Enumerators.FinanceiroContaEnumerators;
using WindowsInput;
using System.Windows.Threading;
using Entity.Factory;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using MibeVio.Configuracoes.ImpressaoUIs;
using AdministradoraCartaoEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;
using GourmetEnumerators = Entity.Enumerators.GourmetEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet {
    /// <summary>
    /// Interação lógica para RecebimentoUI.xaml
    /// </summary>
    public partial class RecebimentoUI : UserControl {
        /// <summary>
        /// Payment methods bound to icFormasPgto as tiles. Loaded once in the constructor and never
        /// reloaded.
        /// </summary>
        private List<FormaPagamento> lstFormasPgto = new List<FormaPagamento>();
        /// <summary>
        /// Background set on the selected financial-entry tile. btnMovFin_Click tells selected from
        /// unselected by comparing a tile's brush text with frmDesmarcada, so the two colours must
        /// stay different.
        /// </summary>
        private Brush frmMarcada = (SolidColorBrush)new BrushConverter().ConvertFromString("#fee529");
        private Brush frmDesmarcada = (SolidColorBrush)new BrushConverter().ConvertFromString("#ffffff");
        /// <summary>
        /// Owning quick-sale screen. Almost every button toggle, message and navigation goes
        /// through it or its principal window.
        /// </summary>
        private Venda_RapidaUI vendaRapida;
        /// <summary>
        /// Sale being received. verificaSaldo replaces it, and so do the removal methods, which
        /// store the movement the business layer returns.
        /// </summary>
        public Movimento selMovimento;
        /// <summary>
        /// Payment method of the last tile clicked or list item confirmed. It starts as an empty
        /// instance, and efetuaPagamentoBD and lancaPagamento read it.
        /// </summary>
        private FormaPagamento selFormaPgto = new FormaPagamento();
        /// <summary>
        /// Financial entry chosen in the paid list. It is reset to an empty instance when the entry
        /// is deselected, and callRemoveFinanceiro removes the entry with this Ide.
        /// </summary>
        private Movimento_Financeiro selMovFin = new Movimento_Financeiro();
        /// <summary>
        /// Offset passed to scrollUp and scrollDown on each click of the paid-list arrows.
        /// </summary>
        private double rangeScrollpago = 160;

        /// <summary>
        /// InitializeComponent must run first because every later step touches named controls.
        /// selMovimento must be set before atualizaForm, which reads it straight away.
        /// </summary>
        public RecebimentoUI(Venda_RapidaUI vendaRapidaUI, Movimento mov) {
            InitializeComponent();
            this.vendaRapida = vendaRapidaUI;
            this.selMovimento = mov;
            criaTeclado();
            // The flag passed in is whether self-service mode is on, so the business layer can
            // return a different method list for that mode.
            lstFormasPgto = BLL.FormaPagamentoBLL.listAllOnlyAtivoAndNotDinheiroComDescontoJuro(Login.get.Gourmet.isModoAutoatendimento());
            // Drops every method whose card administrator's PIX mapping equals "Pix Saque", so
            // that option is never offered as a tile.
            lstFormasPgto.RemoveAll(i => i.AdministradoraCartao.ShipayPixDict.Equals("Pix Saque"));
            icFormasPgto.ItemsSource = lstFormasPgto;
            atualizaForm();
            configAutoatendimento();
        }

        /// <summary>
        /// The amount-to-pay group and the values panel follow the gourmet-mode flag. In
        /// self-service mode the values column also shrinks to zero width, so it takes no space.
        /// </summary>
        private void configAutoatendimento() {
            lygValorAPagar.Visibility = layValores.Visibility = Login.get.Gourmet.isModoGourmet().toVisibility();
            if (Login.get.Gourmet.isModoAutoatendimento())
                columnValores.Width = new GridLength(0);
        }

        /// <summary>
        /// Clears the merged dictionaries, then adds the base style file followed by the theme
        /// file. Resources are looked up in the last merged dictionary first, so theme keys
        /// override base keys of the same name. The theme is then passed on to the owning screen.
        /// </summary>
        public void changeTheme(Theme theme) {
            string sFileURI = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            ResourceDictionary decompTheme = new ResourceDictionary() { Source = new Uri(sFileURI, UriKind.RelativeOrAbsolute) };
            string themeFileName = "pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            ResourceDictionary newTheme = new ResourceDictionary() { Source = new Uri(themeFileName, UriKind.RelativeOrAbsolute) };

            Resources.MergedDictionaries.Clear();
            Resources.MergedDictionaries.Add(decompTheme);
            Resources.MergedDictionaries.Add(newTheme);

            vendaRapida.changeTheme(theme);
        }

        /// <summary>
        /// Função criada para criar o teclado numerico para entrada de valores
        /// </summary>
        private void criaTeclado() {
            // Builds a three-column keypad. Rows 0 to 3 hold the digits, delete and the decimal
            // comma. Rows 4 and 5 send the F14 to F19 virtual keys, and row 6 sends F20.
            OnScreenKeyboardSection keyboardSection = new OnScreenKeyboardSection();

            // UserControl_KeyUp turns F14 to F19 into additions of 1, 2, 5, 10, 20 and 50 to the
            // typed amount. F20 ("+ Falta") fills in the amount still due, and its key spans three
            // star widths so it fills the whole row.
            ObservableCollection<OnScreenKey> cols = new ObservableCollection<OnScreenKey>() {
                new OnScreenKey { GridRow = 0, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.VK_7, "7") },
                new OnScreenKey { GridRow = 0, GridColumn = 1, Key = new VirtualKey(VirtualKeyCode.VK_8, "8") },
                new OnScreenKey { GridRow = 0, GridColumn = 2, Key = new VirtualKey(VirtualKeyCode.VK_9, "9") },
                new OnScreenKey { GridRow = 1, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.VK_4, "4") },
                new OnScreenKey { GridRow = 1, GridColumn = 1, Key = new VirtualKey(VirtualKeyCode.VK_5, "5") },
                new OnScreenKey { GridRow = 1, GridColumn = 2, Key = new VirtualKey(VirtualKeyCode.VK_6, "6") },
                new OnScreenKey { GridRow = 2, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.VK_1, "1") },
                new OnScreenKey { GridRow = 2, GridColumn = 1, Key = new VirtualKey(VirtualKeyCode.VK_2, "2") },
                new OnScreenKey { GridRow = 2, GridColumn = 2, Key = new VirtualKey(VirtualKeyCode.VK_3, "3") },
                new OnScreenKey { GridRow = 3, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.BACK, "Del") },
                new OnScreenKey { GridRow = 3, GridColumn = 1, Key = new VirtualKey(VirtualKeyCode.VK_0, "0") },
                new OnScreenKey { GridRow = 3, GridColumn = 2, Key = new VirtualKey(VirtualKeyCode.OEM_COMMA, ",") },
                new OnScreenKey { GridRow = 4, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.F14, "+ $1") },
                new OnScreenKey { GridRow = 4, GridColumn = 1, Key = new VirtualKey(VirtualKeyCode.F15, "+ $2") },
                new OnScreenKey { GridRow = 4, GridColumn = 2, Key = new VirtualKey(VirtualKeyCode.F16, "+ $5") },
                new OnScreenKey { GridRow = 5, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.F17, "+ $10") },
                new OnScreenKey { GridRow = 5, GridColumn = 1, Key = new VirtualKey(VirtualKeyCode.F18, "+ $20") },
                new OnScreenKey { GridRow = 5, GridColumn = 2, Key = new VirtualKey(VirtualKeyCode.F19, "+ $50") },
                new OnScreenKey { GridRow = 6, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.F20, "+ Falta"), GridWidth = new GridLength(3, GridUnitType.Star) },
            };


            // The section only appears once it is added to the Keyboard container declared in
            // XAML.
            keyboardSection.Keys = cols;
            Keyboard.Children.Add(keyboardSection);
        }

        /// <summary>
        /// Função criada para efetuar o pagamento no BD
        /// </summary>
        public void efetuaPagamentoBD(decimal valor) {
            // Clears any earlier message so only the result of this payment attempt is shown.
            vendaRapida.principal.clearResult();

            try {
                // Validates the payment of valor against the sale and the method, and returns the
                // change. That change is passed on to each branch below.
                decimal troco = BLL.FormaPagamentoBLL.getTrocoAndValidPagamento(selMovimento, selFormaPgto, valor);

                // Card and PIX methods get their full card administrator loaded, because the PIX
                // branch reads its Dias and the TEF flows receive the method object.
                if (selFormaPgto.isCartao() || selFormaPgto.isPix())
                    selFormaPgto.AdministradoraCartao = BLL.AdministradoraCartaoBLL.getFull(selFormaPgto.AdministradoraCartao__Ide, AdministradoraCartaoEnumerators.FiltrarTipoPix.TODOS);

                // TEF is used only when the method is TEF and the branch has TEF configured. In
                // POS-on-PC mode the integrated dialog opens, except when the method needs a
                // customer and the sale still has the default customer; then nothing is recorded
                // and no message appears. Other TEF setups go to the principal's TEF input, with
                // the change and the credit and overdue settings.
                if (selFormaPgto.isTef() && Entity.Login.get.Filial.isTefConfigurado()) {
                    if (Entity.Login.get.Filial.isTefPosPc()) {
                        if (!selFormaPgto.SolicitarCliente || !selMovimento.Cli_For.Ide.Equals(Entity.Login.get.Gourmet.ClientePadrao)) callPosIntegrado(valor, troco);
                    } else
                        vendaRapida.principal.callInputTEF(selMovimento, selFormaPgto, valor, Entity.Login.get.Gourmet.TrocoEmCredito, Entity.Login.get.Gourmet.ClienteAtraso, true, troco);
                } else if (selFormaPgto.isPix() && selFormaPgto.isNotTef() && Login.get.Filial.isShipayConfigurado() && Login.get.CaixaMov.CaixaObj.ShipayClientId.isNotEmpty()) {
                    // Used for PIX methods outside TEF when the branch has the PIX integration
                    // configured and the cashier has a client id. The entry's due date is now plus
                    // the administrator's Dias. Its sequence is the number of active entries plus
                    // one, so a sale with 2 active entries gets 3.
                    var movFinPix = MovimentoFinanceiroFactory.createMovimentoFinanceiroPix(valor, selFormaPgto.AdministradoraCartao, DateTime.Now.AddDays(selFormaPgto.AdministradoraCartao.Dias), selMovimento.FinanceiroOnlyAtivos.Count + 1);
                    movFinPix.Movimento__Ide = selMovimento.Ide;
                    // If this permission check returns true, the method returns before the QR
                    // dialog opens and nothing is saved or shown.
                    if (BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.NaoPermiteEfetivarFinanceiroMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                        return;
                    var qrCodeUI = new MibeVio.Comercial.SaidaUIs.QrCodeUI(selMovimento, movFinPix);
                    // Closing the QR dialog without success throws. The outer catch then shows
                    // "Operação pix cancelada", and salvaPagamento is skipped.
                    if (qrCodeUI.ShowDialog() == false)
                        throw new ExceptionFP("Operação pix cancelada");

                    salvaPagamento();
                } else {
                    // The entry type depends on the change-as-credit setting, which changes how
                    // the business layer records any change.
                    Movimento_Financeiro.TIPO tipo = (Entity.Login.get.Gourmet.TrocoEmCredito) ? Movimento_Financeiro.TIPO.RECEBIMENTO_TROCO_CREDITO : Movimento_Financeiro.TIPO.RECEBIMENTO;

                    // Records the payment with the gourmet limit and overdue settings. The split
                    // flag is passed so the business layer knows about a table being split.
                    BLL.MovimentoBLL.efetuaPagamento(selMovimento, tipo, Login.get.Gourmet.ClienteAtraso, Login.get.Gourmet.VerificarLimiteCredito, Login.get.Gourmet.NaoVenderSemLimite, selFormaPgto, valor, true, troco, false, vendaRapida.desmembramentoMesaAtivo);
                    salvaPagamento();
                }

                // In self-service mode, once nothing is left to pay (zero or negative), the
                // receipt is concluded only if the sale is not yet effected. The screen is then
                // switched to its finished self-service layout and the close button is hidden.
                if (Login.get.Gourmet.isModoAutoatendimento() && selMovimento.getValorRestanteVenda.isLessThanEqualToZero()) {
                    if (vendaRapida.selObject.isNotEfetivado())
                        vendaRapida.callConcluirRecebimento();

                    vendaRapida.hideVoltarItensAutoatendimento();
                    vendaRapida.configAutoatendimento(Entity.Login.get.Gourmet.isModoAutoatendimento());
                    vendaRapida.btnFecharSelectedItem.Visibility = Visibility.Collapsed;
                }
            } catch (Exception ex) {
                // Any failure is shown through the principal and not passed to the caller:
                // validation, PIX cancellation, an exception rethrown from the POS dialog, or a
                // business-layer error.
                vendaRapida.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Opens the integrated POS payment dialog as a modal. A false result rethrows the
        /// exception the dialog stored, which reaches the catch in efetuaPagamentoBD. Only a
        /// successful dialog reaches salvaPagamento.
        /// </summary>
        private void callPosIntegrado(decimal valor, decimal troco) {
            var pagPos = new MibeVio.Comercial.SaidaUIs.PagamentoPosIntegradoUI(selMovimento, selFormaPgto, valor, troco);
            if (!pagPos.ShowDialog().Value)
                throw pagPos.exception;

            salvaPagamento();
        }

        /// <summary>
        /// Saves the sale in a transaction only when no split is active. During a split the entries
        /// stay in memory, which is why atualizaLstMovFinanceiro reads the in-memory list in that
        /// mode. The refresh passes true, so tile widths are set at background priority. Errors are
        /// shown, not thrown, so callers carry on.
        /// </summary>
        public void salvaPagamento() {
            try {
                if (!vendaRapida.desmembramentoMesaAtivo) BLL.MovimentoBLL.saveTransaction(selMovimento);
                atualizaForm(true);
            } catch (Exception ex) {
                vendaRapida.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Função criada para atualizar o valor restante
        /// </summary>
        public void atualizaValores() {
            // Recalculates totals first so the remaining and paid values include the newest
            // entries. For example, a total of 100 with 70 paid leaves 30: "FALTA" is shown and
            // the amount box is preset to 30. With 120 paid, restante is -20, shown as "R$ 20,00"
            // under "TROCO".
            selMovimento.calcTotais();
            this.txtValorVenda.Text = $"R$ {selMovimento.Total_Final }";
            decimal restante = selMovimento.getValorRestanteVenda;
            // Paid total is also copied to the owning screen's payments text so both views match.
            vendaRapida.txtPagamentos.Text = selMovimento.getTotalPago.ToString("n2");
            txtTotalPago.Text = "R$ " + selMovimento.getTotalPago.ToString("n2");

            if (restante > 0) {
                txtValorRestante.Text = "R$ " + restante.ToString("n2");
                lblTroco.Text = "FALTA";
                // The amount box is overwritten only when something is still due. When change is
                // due it keeps the zero atualizaForm wrote.
                txtValor.EditValue = restante;
            } else {
                txtValorRestante.Text = "R$ " + Math.Abs(restante).ToString("n2");
                lblTroco.Text = "TROCO";
            }
        }

        /// <summary>
        /// During a split the list shows the sale's active in-memory entries except those of type
        /// "R". Otherwise it lists the stored entries without change entries. Tile widths are
        /// redone either way because new tiles are created.
        /// </summary>
        private void atualizaLstMovFinanceiro(bool tileChange = false) {
            if (vendaRapida.desmembramentoMesaAtivo) {
                icMovFinanceiros.ItemsSource = selMovimento.FinanceiroOnlyAtivos.Where(i => i.Tipo != "R").ToList();
            } else {
                icMovFinanceiros.ItemsSource = BLL.Movimento_FinanceiroBLL.listAllSemTroco(selMovimento.Ide, true);
            }
            atualizaLarguraBotoesDeMovFin(tileChange);
        }

        /// <summary>
        /// Sets every entry tile in the paid list to the width of its scroll viewer. Background
        /// priority lets pending higher-priority work, such as layout of a newly assigned
        /// ItemsSource, run first so the new tiles exist when they are searched.
        /// </summary>
        public void atualizaLarguraBotoesDeMovFin(bool runOnBackground = false) {
            DispatcherPriority dispatcherPriority = (runOnBackground) ? DispatcherPriority.Background : DispatcherPriority.Normal;

            this.Dispatcher.Invoke(dispatcherPriority, new Action(() => {
                foreach (var child in FindVisualChildren<Tile>(icMovFinanceiros)) {
                    child.Width = srvPagamentos.ActualWidth;
                }
            }));
        }

        /// <summary>
        /// Função criada para verificar o saldo restante da venda
        /// </summary>
        public void verificaSaldo(Movimento movimento) {
            // Adopts the given movement. Only non-change active entries count as paid, so a total
            // of 80 with entries summing 80 disables the values area. The area stays enabled only
            // while paid is strictly below total.
            selMovimento = movimento;
            decimal totalMov = selMovimento.Total_Final;
            decimal totalPago = selMovimento.FinanceiroOnlyAtivos.Where(i => i.isNotTroco()).Sum(i => i.Valor);
            layValores.IsEnabled = totalPago < totalMov;

            // With a zero or negative total, neither button is touched. Otherwise both are hidden,
            // and one is shown again only when the sale is fully paid.
            if (totalMov > 0) {
                vendaRapida.btnConcluirRecebimento.Visibility = Visibility.Collapsed;
                vendaRapida.btnConfirmarDelivery.Visibility = Visibility.Collapsed;

                if (!layValores.IsEnabled) {
                    // Conclude is offered for non-delivery sales or deliveries whose status is
                    // ENVIADO. Any other delivery gets the confirm-delivery button.
                    if (selMovimento.isNotDelivery() || (selMovimento.isDelivery() && selMovimento.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.ENVIADO.toInt())))
                        vendaRapida.btnConcluirRecebimento.Visibility = Visibility.Visible;
                    else
                        vendaRapida.btnConfirmarDelivery.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// An empty display counts as zero. The increment is added and written back as text, so
        /// "12,50" plus 5 becomes 17,50 under a comma-decimal culture, since Convert.ToDecimal uses
        /// the current culture.
        /// </summary>
        private void addValor(int valor) {
            decimal valorTotal = (txtValor.DisplayText.Equals(string.Empty)) ? 0 : Convert.ToDecimal(txtValor.DisplayText);
            txtValor.EditValue = (valorTotal + valor).ToString();
        }

        /// <summary>
        /// Função criada para remover o financeiro caso precisa estornar alguma forma de pagamento
        /// </summary>
        public void callRemoveFinanceiro(Funcionario f) {
            // Rejects the removal first if the sale is already effected or merged. During a split
            // the line is deleted from the selected object and the log is written without a unit
            // of work.
            try {
                BLL.MovimentoBLL.validMovimentoEfetivadoOuMesclado(selMovimento);
                if (vendaRapida.desmembramentoMesaAtivo) {
                    BLL.Movimento_FinanceiroBLL.delByLinha(vendaRapida.selObject, selMovFin.Ide);
                    BLL.LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Cancela_Recebimento_Gourmet.logPermitiu("Cancelou recebimento de movimento desmembrado: Filial" + Login.get.Filial.Codigo + " Ide " + vendaRapida.selObject.Ide), Tela.Cancela_Recebimento_Gourmet, f, vendaRapida.selObject.Movimento_Mesa.Ide);
                } else {
                    DAL.Repositorys.UnitOfWork uow = null;

                    try {
                        // The business layer removes the entry and returns the updated movement.
                        // This runs before the unit of work opens, so the rollback below covers
                        // only the log write.
                        selMovimento = BLL.MovimentoBLL.removeFinanceiro(selMovimento, selMovFin.Ide, true);
                        uow = new DAL.Repositorys.UnitOfWork();
                        uow.BeginTransaction();
                        BLL.LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Cancela_Recebimento_Gourmet.logPermitiu("Cancelou recebimento: Filial" + Login.get.Filial.Codigo + " Ide " + vendaRapida.selObject.Ide), Tela.Cancela_Recebimento_Gourmet, f, vendaRapida.selObject.Movimento_Mesa.Ide, uow);

                        uow.CommitAndSave();
                    } catch (Exception ex) {
                        if (uow != null)
                            uow.Rollback();

                        throw ex;
                    }
                }
            } catch (Exception ex) {
                throw ex;
            } finally {
                // Runs whether the removal succeeded or failed. It refreshes the form and prints
                // the TEF cancellation receipt, and the exception still goes up to the caller.
                atualizaForm(true);
                BLL.Tef.PrintTefBLL.printCancelamentoTEF();
            }
        }

        /// <summary>
        /// Removes every financial entry at once. During a split only the in-memory collection is
        /// cleared and the removal is logged. Otherwise the business layer removes them and the log
        /// is committed in its own unit of work.
        /// </summary>
        public void callRemoveTodosFinanceiros(Funcionario f) {
            try {
                if (vendaRapida.desmembramentoMesaAtivo) {
                    selMovimento.Financeiro.Clear();
                    BLL.LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Cancela_Recebimento_Gourmet.logPermitiu("Cancelou recebimento de movimento desmembrado: Filial" + Login.get.Filial.Codigo + " Ide " + vendaRapida.selObject.Ide), Tela.Cancela_Recebimento_Gourmet, f, vendaRapida.selObject.Movimento_Mesa.Ide);
                } else {
                    DAL.Repositorys.UnitOfWork uow = null;

                    try {
                        selMovimento = BLL.MovimentoBLL.removeAllFinanceiro(selMovimento, true);
                        uow = new DAL.Repositorys.UnitOfWork();
                        uow.BeginTransaction();
                        BLL.LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Cancela_Recebimento_Gourmet.logPermitiu("Cancelou recebimento: Filial" + Login.get.Filial.Codigo + " Ide " + vendaRapida.selObject.Ide), Tela.Cancela_Recebimento_Gourmet, f, vendaRapida.selObject.Movimento_Mesa.Ide, uow);

                        uow.CommitAndSave();
                    } catch (Exception ex) {
                        if (uow != null)
                            uow.Rollback();

                        throw ex;
                    }
                }
            } catch (Exception ex) {
                throw ex;
            } finally {
                // Unlike the single removal, the refresh runs at normal priority. The TEF
                // cancellation print still happens even on failure.
                atualizaForm(false);
                BLL.Tef.PrintTefBLL.printCancelamentoTEF();
            }
        }

        /// <summary>
        /// Conference tickets need a saved sale. An empty Ide means the sale was never found or
        /// stored.
        /// </summary>
        private void validPrintConferenciaMesa() {
            if (selMovimento.Ide.Equals(Guid.Empty))
                throw new ExceptionFP("Encontre ou grave uma sequência antes");
        }

        /// <summary>
        /// Prints from the owning screen's movimentoOrDesmembrado, not from selMovimento. The
        /// printer is asked for only when the operation requires it, and otherwise an empty printer
        /// name is passed.
        /// </summary>
        public void printTicketConferenciaMesa() {
            try {
                validPrintConferenciaMesa();

                Movimento movSave = vendaRapida.movimentoOrDesmembrado;
                string impressora = string.Empty;
                if (movSave.Operacao.Solicitar_Impressora) {
                    using (ImpressoraUI_Search srch = new ImpressoraUI_Search() { Owner = vendaRapida.principal }) {
                        if (srch.ShowDialog().Value)
                            impressora = srch.selObj;
                        else
                            throw new ExceptionFP("Selecione uma impressora!");
                    }
                }
                // When the operation asks for a layout, the chosen one is written onto the
                // operation before printing. Cancelling either dialog aborts with an error.
                if (movSave.Operacao.Solicitar_Ticket) {
                    using (MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs.LayoutImpressaoUISearch srch = new MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs.LayoutImpressaoUISearch(Entity.LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_CONFERENCIA) { Owner = vendaRapida.principal }) {
                        if (srch.ShowDialog().Value)
                            movSave.Operacao.Layout_Ticket = srch.selObj;
                        else
                            throw new ExceptionFP("Selecione uma impressora!");
                    }
                }

                BLL.TicketBLL.printTermica_Ticket(movSave, impressora, LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_CONFERENCIA);
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Blocks fiscal-document sending for a sale whose Desefetivado flag is set.
        /// </summary>
        private void validEnviaNFe() {
            if (selMovimento.Desefetivado)
                throw new ExceptionFP("Sequência desefetivada não é possível enviar Nota Fiscal");
        }
        
        /// <summary>
        /// Refresh order matters. The amount is preset to the remaining value, or 0 when paid in
        /// full. verificaSaldo adopts the sale and sets the buttons, then the list and the values
        /// follow. The cancel and print buttons are hidden because the rebuilt tiles are all
        /// unselected.
        /// </summary>
        public void atualizaForm(bool tileChange = false) {
            txtValor.EditValue = selMovimento.getValorRestanteVenda > 0 ? selMovimento.getValorRestanteVenda : 0;
            verificaSaldo(this.selMovimento);
            atualizaLstMovFinanceiro(tileChange);
            atualizaValores();
            habilitaBtnCancelarImprimirRecebimento(false);
            // Focus goes to the amount box while something is due and to the conclude button
            // otherwise, so Enter continues the natural flow.
            if (txtValor.getDecimalValue().isNotZero())
                txtValor.Focus();
            else
                vendaRapida.btnConcluirRecebimento.Focus();

            // In self-service mode, a fully paid sale is concluded automatically on every refresh.
            if (Login.get.Gourmet.isModoAutoatendimento() && selMovimento.getValorRestanteVenda.isLessThanEqualToZero()) {
                vendaRapida.callConcluirRecebimento();
                vendaRapida.hideVoltarItensAutoatendimento();
                vendaRapida.configAutoatendimento(Entity.Login.get.Gourmet.isModoAutoatendimento());
            }
        }

        /// <summary>
        /// Returns an empty entry unless a change entry was created. Callers check for a non-empty
        /// Ide. Nothing is done once the financial side is effected.
        /// </summary>
        public Movimento_Financeiro ajustaTroco() {
            Movimento_Financeiro troco = new Movimento_Financeiro();
            if (!vendaRapida.movimentoOrDesmembrado.isEfetivadoFinanceiro()) {

                decimal total = vendaRapida.movimentoOrDesmembrado.Total_Final;
                decimal pago = vendaRapida.movimentoOrDesmembrado.FinanceiroOnlyAtivos.Where(i => i.isNotTroco()).Sum(i => i.Valor);
                decimal trocoTemp = vendaRapida.movimentoOrDesmembrado.FinanceiroOnlyAtivos.Where(i => i.isTroco()).Sum(i => i.Valor);

                // Change is recreated when more was paid than the total, or when change entries
                // already exist. With a total of 90 and 100 paid, 10 is passed. With existing
                // change but an exact payment, 0 is passed.
                if (total < pago || trocoTemp.isGreaterThanZero())
                    troco = BLL.MovimentoBLL.createTroco(vendaRapida.movimentoOrDesmembrado, pago - total, true);
            }
            return troco;
        }

        /// <summary>
        /// Runs in two stages. First it settles the change, optionally turning it into credit, and
        /// concludes the receipt in one business transaction that can replace the owning screen's
        /// split and selected movements through ref. Only if that succeeds does finalization run.
        /// </summary>
        public void concluirRecebimentos(bool forceSendNfce = false, bool forceSendCfe = false) {
            bool finalizado = false;
            bool TrocoCredito = false;

            try {
                vendaRapida.principal.clearResult();

                Movimento_Financeiro troco = ajustaTroco();
                if (troco.Ide.isNotEmpty() && Login.get.Gourmet.TrocoEmCredito)
                    TrocoCredito = MessageBox.Show("Deseja transformar o troco em crédito ?", "Confirmar troco", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes);

                BLL.MovimentoBLL.concluiRecebimentoGourmetTransaction(vendaRapida.movimentoOrDesmembrado, ref vendaRapida.movDesmembrado, ref vendaRapida.selObject, vendaRapida.linhasADesmembrar, vendaRapida.desmembramentoMesaAtivo, TrocoCredito, Login.get.Gourmet.VerificarEstoque);
                finalizado = true;
            } catch (Exception ex) {
                // A failed conclusion leaves finalizado false, so no fiscal document, ticket or
                // navigation happens.
                vendaRapida.principal.setResult(ex.getExceptionMessage());
            }

            if (finalizado) {
                try {
                    callFinalizacaoMovimento(forceSendNfce, forceSendCfe);
                } catch (Exception ex) {
                    // If finalization fails after the sale was concluded, the selected movement is
                    // reloaded from the database. The screen is then kept in its effected state
                    // instead of navigating away.
                    vendaRapida.selObject = BLL.MovimentoBLL.get(vendaRapida.selObject.Ide);
                    callMantemEstadoAposRecebimento();
                    vendaRapida.principal.setResult(ex);
                }
            }
        }

        /// <summary>
        /// Recomputes the change and discards the result. Then it handles kitchen or KDS output, at
        /// most one fiscal document, the conference ticket and the next screen.
        /// </summary>
        public void callFinalizacaoMovimento(bool forceSendNfce = false, bool forceSendCfe = false) {
            try {
                ajustaTroco();

                // Each array lists ImprimeMovAuto settings for one action: TiposTicket prints the
                // conference ticket, TiposNfce sends the NFCe model and TiposCFE the CFe model.
                // NFCE_SAT_NFCE_69 is in both TiposTicket and TiposNfce, so it triggers two
                // actions.
                int[] TiposTicket = { TipoImpressaoAutomaticaMovimento.NFCE_69.toInt(), TipoImpressaoAutomaticaMovimento.NFCE_SAT_NFCE_69.toInt(), TipoImpressaoAutomaticaMovimento.MAXI_PRINT_NFCE_MAXI_69.toInt() };
                int[] TiposNfce = { TipoImpressaoAutomaticaMovimento.CFE_SAT_59.toInt(), TipoImpressaoAutomaticaMovimento.NFCE_SAT_NFCE_69.toInt() };
                int[] TiposCFE = { TipoImpressaoAutomaticaMovimento.MAXI_PRINT_NFCE_MAXI_65.toInt(), TipoImpressaoAutomaticaMovimento.MAXI_PRINT_NFCE_MAXI_69.toInt() };

                // Kitchen printing and the KDS launch happen only with that item-printing setting,
                // and only when the sale is effected or has no table (an empty Mesa Ide).
                if ((selMovimento.isEfetivado() || Guid.Empty.Equals(selMovimento.Movimento_Mesa.Mesa.Ide)) && Login.get.Gourmet.ImprimeItemAuto.Equals(TipoImpressaoAutomaticaItem.IMPRIME_COZINHA_BALCAO_LANCA_KDS_61.toInt()))
                    BLL.MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(selMovimento, Login.get.Gourmet.AreasImpressao, false, true);

                // NFCe is checked first and CFe only in the else branch, so at most one fiscal
                // document is sent. Each needs an effected sale plus one trigger: the force flag,
                // the setting, or an active entry whose method sets the matching self-send flag.
                if ((selMovimento.Efetivado && (forceSendNfce || TiposNfce.Contains(Login.get.Gourmet.ImprimeMovAuto) || selMovimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.SelfSendNfce))))
                    vendaRapida.principal.sendDfe(selMovimento, Movimento_NFe.MODELO.NFCe, false, this);
                else if ((selMovimento.Efetivado && (forceSendCfe || TiposCFE.Contains(Login.get.Gourmet.ImprimeMovAuto) || selMovimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.SelfSendCfe))))
                    vendaRapida.principal.sendDfe(selMovimento, Movimento_NFe.MODELO.CFe, false, this);

                // The ticket does not depend on the sale being effected. The setting alone or any
                // active entry whose method has TicketAutomatico is enough.
                if (TiposTicket.Contains(Login.get.Gourmet.ImprimeMovAuto) || selMovimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.TicketAutomatico))
                    printTicketConferenciaMesa();

                // Navigation precedence: a split returns to the main movement, then a delivery
                // return, then the AposEfetivar setting. A value matching none leaves the screen
                // as it is.
                if (vendaRapida.desmembramentoMesaAtivo)
                    vendaRapida.callReturnMovPrincipal();
                else if (vendaRapida.retornaTelaDelivery)
                    vendaRapida.principal.callDeliveryManagementUI(false);
                else if (Entity.Login.get.Gourmet.AposEfetivar.Equals((int)Gourmet_Config.APOS_EFETIVAR.VOLTAR_TELA_MESA))
                    vendaRapida.principal.callMesaSearch((int)GourmetEnumerators.TipoConfigForDisplayTelaMesaEnumerator.EditorTelaMesaUI);
                else if (Entity.Login.get.Gourmet.AposEfetivar.Equals((int)Gourmet_Config.APOS_EFETIVAR.MANTER_TELA))
                    callMantemEstadoAposRecebimento();
                else if (Entity.Login.get.Gourmet.AposEfetivar.Equals((int)Gourmet_Config.APOS_EFETIVAR.LIMPAR_TELA))
                    callLimpaTelaAposRecebimento();
                else if (Entity.Login.get.Gourmet.AposEfetivar.Equals((int)Gourmet_Config.APOS_EFETIVAR.VOLTAR_TELA_COMANDA))
                    vendaRapida.principal.callComandaSearch();
                else if (Entity.Login.get.Gourmet.AposEfetivar.Equals((int)Gourmet_Config.APOS_EFETIVAR.RESERVA_ORIGINAL))
                    vendaRapida.principal.callNovoPedidoSearch();
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Clears the screen: a split returns to the main movement, a sale without a table opens a
        /// blank quick sale, and a table sale reopens quick sale on the same table.
        /// </summary>
        private void callLimpaTelaAposRecebimento() {
            if (vendaRapida.desmembramentoMesaAtivo)
                vendaRapida.callReturnMovPrincipal();
            else if (vendaRapida.selObject.Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty))
                vendaRapida.principal.callVendaRapidaUI(false);
            else
                vendaRapida.principal.callVendaRapidaUI(vendaRapida.selObject.Movimento_Mesa.Mesa);
        }

        /// <summary>
        /// Keeps the current sale on screen with buttons in their effected state and refreshed
        /// footer icons, unless a split is active, in which case it returns to the main movement.
        /// </summary>
        private void callMantemEstadoAposRecebimento() {
            if (vendaRapida.desmembramentoMesaAtivo)
                vendaRapida.callReturnMovPrincipal();
            else {
                vendaRapida.fillBotoes(COMPORTAMENTO_BOTOES.MOVIMENTO_EFETIVADO);
                vendaRapida.principal.setIconsFooter(vendaRapida.selObject);
            }
        }

        /// <summary>
        /// Copies the value typed on the principal window's login keypad into the amount box,
        /// parsed by App.getDecimalTextBox.
        /// </summary>
        public void fillValor() => txtValor.EditValue = App.getDecimalTextBox(vendaRapida.principal.inputView.TecladoLogin.spinEdit.DisplayText);

        /// <summary>
        /// A user holding the cancel-receipt permission is asked only for their own password.
        /// Otherwise another user's login and password are requested to authorize the cancellation.
        /// </summary>
        private void btnCancelarRecebimento_Click(object sender, RoutedEventArgs e) {
            vendaRapida.principal.clearResult();

            try {
                if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.Cancela_Recebimento_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.get.User))
                    vendaRapida.principal.callInputPassword("Cancelar recebimento", Login.get.copyUser, Input_View.TIPO_INPUT.CANCELAMENTO_RECEBIMENTO);
                else
                    vendaRapida.principal.callInputUserAndPassword("Cancelar recebimento", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_RECEBIMENTO, Tela.Cancela_Recebimento_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            } catch (Exception ex) {
                vendaRapida.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Reprints the TEF receipts of the current sale. Failures appear in the principal's
        /// message area.
        /// </summary>
        private void btnImprimirRecebimento_Click(object sender, RoutedEventArgs e) {
            vendaRapida.principal.clearResult();

            try {
                BLL.Tef.PrintTefBLL.printTEF(selMovimento, true, "");
            } catch (Exception ex) {
                vendaRapida.principal.setResult(ex);
            }
        }

        /// <summary>
        /// A bad amount stops the payment before any method is used. The clicked tile's content is
        /// the payment method, which is validated against the typed amount. Errors go straight to
        /// bResult.Content, not through setResult.
        /// </summary>
        private void btnFormaPgto_Click(object sender, EventArgs e) {
            try {
                if (this.txtValor.HasValidationError)
                    throw new ExceptionFP("o valor do pagamento está incorreto");

                selFormaPgto = (FormaPagamento)((Tile)sender).Content;
                BLL.FormaPagamentoBLL.validPagamentoGourmet(selMovimento, selFormaPgto, txtValor.getDecimalValue());
                callFormaPgtoClick();
            } catch (Exception ex) {
                vendaRapida.principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// A method that needs a customer, on a sale still using the default customer, opens the
        /// customer search. lancaPagamento is passed as its continuation and
        /// validClienteFormaPagamento as its second callback. Otherwise the payment goes straight
        /// on.
        /// </summary>
        private void callFormaPgtoClick() {
            try {
                if (selFormaPgto.SolicitarCliente && selMovimento.Cli_For.Ide.Equals(Login.get.Gourmet.ClientePadrao))
                    vendaRapida.principal.callInputSearchCliente(null, lancaPagamento, validClienteFormaPagamento);
                else lancaPagamento();
            } catch (Exception ex) {
                vendaRapida.principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        //Validação depois da seleção de cliente para não repetir a janela de cliente em caso de erro
        private void validClienteFormaPagamento() {
            // Only writes the message. Nothing is thrown to the customer search that called it.
            try {
                if (selFormaPgto.SolicitarCliente && selMovimento.Cli_For.Ide.Equals(Login.get.Gourmet.ClientePadrao))
                    throw new ExceptionFP("Selecione um cliente");
            } catch (Exception ex) {
                vendaRapida.principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Checks the customer again because this also runs as the search callback, where the
        /// operator may have kept the default customer.
        /// </summary>
        private void lancaPagamento() {
            try {
                if (selFormaPgto.SolicitarCliente && selMovimento.Cli_For.Ide.Equals(Login.get.Gourmet.ClientePadrao))
                    throw new ExceptionFP("Selecione um cliente");

                // The customer's method list limits what they may pay with only when it is
                // non-empty. A method outside that list needs the liberation permission, or
                // another user's authorization.
                List<Guid> lstGuid = selMovimento.Cli_For.getListFormaPagamento();
                if (selFormaPgto.isCreditoCliente()) {
                    // Customer-credit methods go to a dedicated input with the typed amount
                    // instead of being recorded here.
                    vendaRapida.principal.callInputPgtoCreditoCliente(selMovimento, txtValor.getDecimalValue());
                } else if (lstGuid.isNotEmpty() && !lstGuid.Contains(selFormaPgto.Ide) && !BLL.PermissionValidatorBLL.valPermissaoBool(Tela.PermiteLiberarFormaPagamentoCliente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    vendaRapida.principal.callInputUserAndPassword(Tela.PermiteLiberarFormaPagamentoCliente.Nome, Input_View.TIPO_INPUT.LiberaFormaPagamentoCliente, Tela.PermiteLiberarFormaPagamentoCliente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                else
                    efetuaPagamentoBD(txtValor.getDecimalValue());
            } catch (Exception ex) {
                vendaRapida.principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Resets every entry tile in the paid list to the unselected background.
        /// </summary>
        private void desmarcaTiles() {
            foreach (var child in FindVisualChildren<Tile>(icMovFinanceiros)) {
                child.Background = frmDesmarcada;
            }
        }

        /// <summary>
        /// Once the sale is effected in the database, entries can no longer be selected, so every
        /// tile is cleared and nothing else happens.
        /// </summary>
        private void btnMovFin_Click(object sender, EventArgs e) {
            if (BLL.MovimentoBLL.isEfetivadoDb(selMovimento.Ide)) {
                desmarcaTiles();
                return;
            }

            // Works as a toggle. Clicking an unselected tile clears the others, selects this entry
            // and shows the cancel button. Clicking the selected tile deselects it and restores
            // the scroll arrows.
            if (((Tile)sender).Background.ToString().Equals(frmDesmarcada.ToString())) {
                desmarcaTiles();
                selMovFin = (Movimento_Financeiro)((Tile)sender).Content;
                ((Tile)sender).Background = frmMarcada;
                habilitaBtnCancelarImprimirRecebimento(true);
            } else {
                selMovFin = new Movimento_Financeiro();
                ((Tile)sender).Background = frmDesmarcada;
                habilitaBtnCancelarImprimirRecebimento(false);
            }
        }

        private void btnPagoUp_Click(object sender, RoutedEventArgs e) => srvPagamentos.scrollUp(rangeScrollpago);
        private void btnPagoDown_Click(object sender, RoutedEventArgs e) => srvPagamentos.scrollDown(rangeScrollpago);

        /// <summary>
        /// Moves the selection up but stops at index 0.
        /// </summary>
        private void btnOpcoesUp_Click(object sender, RoutedEventArgs e) {
            if (icFormasPgto.SelectedIndex.isNotZero())
                icFormasPgto.SelectedIndex -= 1;
        }

        /// <summary>
        /// Moves the selection down but stops at the last item. With 5 methods at index 4, Count
        /// equals 5, so nothing changes.
        /// </summary>
        private void btnOpcoesDown_Click(object sender, RoutedEventArgs e) {
            if (!((System.Collections.IList)icFormasPgto.ItemsSource).Count.Equals(icFormasPgto.SelectedIndex + 1))
                icFormasPgto.SelectedIndex += 1;
        }

        /// <summary>
        /// While an entry is selected, the scroll arrows give way to cancel, and to print only when
        /// the entry's method is TEF. Otherwise the arrows return and both actions are hidden.
        /// </summary>
        private void habilitaBtnCancelarImprimirRecebimento(bool habilCancelamento) {
            if (habilCancelamento) {
                btnCancelarRecebimento.Visibility = Visibility.Visible;
                btnImprimirRecebimento.Visibility = (selMovFin.Forma_Pagamento.isTef()) ? Visibility.Visible : Visibility.Collapsed;
                btnPagoUp.Visibility = Visibility.Collapsed;
                btnPagoDown.Visibility = Visibility.Collapsed;
            } else {
                btnCancelarRecebimento.Visibility = Visibility.Collapsed;
                btnImprimirRecebimento.Visibility = Visibility.Collapsed;
                btnPagoUp.Visibility = Visibility.Visible;
                btnPagoDown.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Walks the visual tree depth first and adds each match before its own descendants. A null
        /// root gives an empty list. Only elements already in the visual tree are found, which is
        /// why tile searches wait for layout.
        /// </summary>
        public static List<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject {
            List<T> lstReturn = new List<T>();
            if (depObj != null) {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++) {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                        lstReturn.Add((T)child);

                    List<T> childOfChildren = FindVisualChildren<T>(child);

                    if (childOfChildren != null && childOfChildren.Count() > 0) {
                        foreach (T item in childOfChildren) {
                            lstReturn.Add(item);
                        }
                    }
                }
            }
            return lstReturn;
        }

        #region KeyPad
        /// <summary>
        /// F14 to F20 come from the on-screen keypad's virtual keys, and physical function keys act
        /// the same way. Any other key is ignored here.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.F14)) addValor(1);
            else if (e.Key.Equals(Key.F15)) addValor(2);
            else if (e.Key.Equals(Key.F16)) addValor(5);
            else if (e.Key.Equals(Key.F17)) addValor(10);
            else if (e.Key.Equals(Key.F18)) addValor(20);
            else if (e.Key.Equals(Key.F19)) addValor(50);
            else if (e.Key.Equals(Key.F20)) preencheValorRestante();
        }

        /// <summary>
        /// Writes the remaining value with two decimals. When change is due that value is negative,
        /// so a negative amount is written.
        /// </summary>
        private void preencheValorRestante() => txtValor.EditValue = selMovimento.getValorRestanteVenda.ToString("n2");

        /// <summary>
        /// On load, tile widths are set at normal priority and the amount box gets focus for
        /// typing.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            atualizaLarguraBotoesDeMovFin();
            txtValor.Focus();
        }

        /// <summary>
        /// Enter in the amount box moves to the payment-method list and selects its first method,
        /// so a second Enter pays with it.
        /// </summary>
        private void txtValor_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) {
                icFormasPgto.Focus();
                icFormasPgto.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// On Enter, the highlighted method is used only if it exists and has a non-empty Ide. The
        /// selection is then cleared. A bad amount throws from this handler. Right arrow returns
        /// focus to the amount box.
        /// </summary>
        private void icFormasPgto_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) {
                if (this.txtValor.HasValidationError)
                    throw new ExceptionFP("o valor do pagamento está incorreto");

                selFormaPgto = (FormaPagamento)((ListBoxEdit)sender).EditValue;

                if (selFormaPgto?.Ide.isNotEmpty() ?? false)
                    callFormaPgtoClick();

                icFormasPgto.SelectedIndex = -1;
            } else if (e.Key.Equals(Key.Right)) {
                this.txtValor.Focus();
                icFormasPgto.SelectedIndex = -1;
            }
        }
        #endregion
    }
}
