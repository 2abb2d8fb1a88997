/*
 * Implements the options panel for a quick-sale table, comanda or delivery. The constructor
 * applies the theme, then configInicial hides, shows or relabels buttons based on the current
 * movement's delivery, table and effectiveness state. Every button click and keyboard shortcut
 * goes either to a call* helper or straight to the shared Venda_RapidaUI instance. That instance
 * holds the selected movement (selObject, movimentoOrDesmembrado), the selected table and the
 * principal window. Most actions first validate the table and movement, then act as the logged-in
 * user when PermissionValidatorBLL grants the permission, or else hand off to the principal
 * window's user-and-password prompt. Each action catches its own exceptions and reports them
 * through the principal window's result area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Enumerators;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using Util.Extensions;
using Util.Exceptions;
using Gourmet.InputView;
using BLL.Tef;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;


using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet {
    /// <summary>
    /// Interaction logic for VendaRapidaUIOpcoesMesaView.xaml
    /// </summary>
    public partial class VendaRapidaUIOpcoesMesaView : UserControl {

        /// <summary>
        /// Shared sale screen that this panel acts on. Every handler reads the selected movement,
        /// table and principal window through it, so it must be assigned before changeTheme or
        /// configInicial runs.
        /// </summary>
        Venda_RapidaUI vendaRapidaUi;
        /// <summary>
        /// Most recent permission-release dialog opened by callComissao. validPermissao inspects it
        /// to see whether a supervisor already granted the commission permission. It stays null
        /// until that dialog is first created.
        /// </summary>
        Gourmet.InputView.LiberarPermissaoUI liberaPermissao;

        /// <summary>
        /// Passed to App.resizeSimpleButtons on each Loaded event and replaced by its return value,
        /// so the resize helper can tell whether it already ran for this control.
        /// </summary>
        bool buttonResized = false;

        /// <summary>
        /// When habilitaCancelarConferencia is false, the cancel-conference button is set to Hidden
        /// rather than Collapsed, so its layout slot stays reserved.
        /// </summary>
        public VendaRapidaUIOpcoesMesaView(Venda_RapidaUI venda, bool habilitaCancelarConferencia) {
            InitializeComponent();
            vendaRapidaUi = venda;
            // vendaRapidaUi is assigned on the line above because changeTheme forwards the theme
            // to it. This constructor always applies the dark Windows 11 theme.
            changeTheme(Theme.windows11Dark);
            if (!habilitaCancelarConferencia)
                btnCancelarConferencia.Visibility = Visibility.Hidden;
            // Runs after InitializeComponent and the theme, so the named buttons exist and are
            // styled when their visibility and captions are changed.
            configInicial();
        }

        /// <summary>
        /// Most branches here only hide or only reveal, so calling this again after the state
        /// changes does not undo an earlier hide. btnDesefetivar is the exception, because its
        /// visibility is assigned in both directions.
        /// </summary>
        public void configInicial()
        {
            // When the associated table movement has comandas attached, the associated-table
            // layout on the sale screen is hidden if it is currently visible.
            if (vendaRapidaUi.selMovMesa_Associada.HasComandasAssociadas && vendaRapidaUi.layMesaAssociada.Visibility.Equals(Visibility.Visible))
                vendaRapidaUi.layMesaAssociada.Visibility = Visibility.Hidden;

            // The delivery-only actions, cancelling the delivery fee and cancelling the delivery,
            // are hidden for movements that are not deliveries.
            if (vendaRapidaUi.selObject.isNotDelivery()) {
                btnCancelarTaxaEntrega.Visibility = btnCancelarDelivery.Visibility = Visibility.Hidden;
            }

            // Cancel-in-transit is offered only while Delivery_Status equals the integer code of
            // PRONTO; any other status hides it.
            if (!vendaRapidaUi.selObject.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.PRONTO.toInt()))
                btnCancelarTransito.Visibility = Visibility.Hidden;

            // An empty Mesa Ide means the movement has no table, so there is nothing to cancel.
            // For a table of type COMANDA the same button is relabelled instead of hidden.
            if (vendaRapidaUi.selObject.Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty))
                btnCancelaMesa.Visibility = Visibility.Hidden;
            else {
                if (vendaRapidaUi.selObject.Movimento_Mesa.Mesa.Tipo.Equals(Mesa.TIPO_MESA.COMANDA.toInt()))
                    btnCancelaMesa.Content = "Cancelar Comanda";
            }

            // The association and nickname buttons appear only for comandas whose table status is
            // not FECHADA. If the comanda also has an associated table with a non-empty Ide, the
            // association button shows that table's number and the remove-association button is
            // revealed.
            if (vendaRapidaUi.selObject.Movimento_Mesa.StatusMesa.isNotEquals(Movimento_Mesa.STATUS_MESA.FECHADA.toInt()) && vendaRapidaUi.selObject.Movimento_Mesa.Mesa.isComanda()) {
                btnAssociarMesa.Visibility = btnApelidoComanda.Visibility = Visibility.Visible;
                if (vendaRapidaUi.selObject.Movimento_Mesa.Mesa_Associada != null && !vendaRapidaUi.selObject.Movimento_Mesa.Mesa_Associada.Ide.Equals(Guid.Empty)) {
                    btnAssociarMesa.Content = $"Mesa {vendaRapidaUi.selObject.Movimento_Mesa.Mesa_Associada.Mesa.Numero}";
                    btnRemoveAssociacaoMesa.Visibility = Visibility.Visible;
                }
            }
            // Desefetivar is offered only for a movement that is effective and not already
            // desefetivado. Otherwise it is Collapsed, which removes it from the layout.
            btnDesefetivar.Visibility = vendaRapidaUi.selObject.Efetivado && !vendaRapidaUi.selObject.Desefetivado ? Visibility.Visible : Visibility.Collapsed;
            // With no table (empty Ide), the button moves the movement to a table; otherwise it
            // joins tables. Both captions name the Ctrl+M shortcut handled in UserControl_KeyUp.
            btnJuntarMesas.Content = vendaRapidaUi.selObject.Movimento_Mesa.Mesa.Ide.isEmpty() ? "Mover Para Mesa       (ctrl + M)" : "Juntar Mesa   (ctrl + M)";

        }

        /// <summary>
        /// Rebuilds this control's merged dictionaries with the default PDV style first and the
        /// theme file second. WPF resolves duplicate keys from the last merged dictionary, so theme
        /// entries override the defaults.
        /// </summary>
        private void changeTheme(Theme theme) {
            var theUriToDefault = new Uri(@"pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml", UriKind.RelativeOrAbsolute);
            ResourceDictionary dictToDirst = new ResourceDictionary() {
                Source = theUriToDefault
            };

            var theUriTo = new Uri($@"pack://application:,,,/Gourmet;component/Resources/styles/{CommonVr.getThemeFileName(theme)}", UriKind.RelativeOrAbsolute);
            ResourceDictionary dictTo = new ResourceDictionary() {
                Source = theUriTo
            };

            // Clearing first keeps repeated calls from stacking more dictionaries onto the merged
            // list.
            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(dictToDirst);
            this.Resources.MergedDictionaries.Add(dictTo);

            // The sale screen gets the same theme, so the panel and the screen under it stay
            // consistent.
            vendaRapidaUi.changeTheme(theme);

        }

        /// <summary>
        /// Validates the selected table for gourmet operations before cancelling the movement's
        /// commission. A failure in the validation or the cancellation ends in setResult. Also
        /// bound to Ctrl+Alt+X.
        /// </summary>
        void callCancelaComissao() {
            try {
                MesaBLL.validMesaForOperacoesGourmet(vendaRapidaUi.selMesa);
                vendaRapidaUi.callCancelaComissaoMovimento();
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Shared by the button and Alt+E. Unlike most actions here, it runs no table or movement
        /// validation before delegating.
        /// </summary>
        void callLiberarVenda() {
            try {
                vendaRapidaUi.callLiberarVenda();
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnLiberarVenda_Click(object sender, RoutedEventArgs e) => callLiberarVenda();

        /// <summary>
        /// Unlike its sibling helpers, this one lets exceptions escape. btnVerifTotais_Click
        /// catches and reports them.
        /// </summary>
        void callVerificaTotais() {
            try {
                MesaBLL.validMesaForOperacoesGourmet(vendaRapidaUi.selMesa);
                vendaRapidaUi.callTelaTotaisMovimento();
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Throws ExceptionFP for a desefetivado movement, which blocks sending the invoice for it.
        /// </summary>
        private void validEnviaNFe() {
            if (vendaRapidaUi.selObject.Desefetivado)
                throw new ExceptionFP("Sequência desefetivada, não é possível enviar Nota Fiscal");
        }

        /// <summary>
        /// Closes a table that is not effective. After table and movement validation, a user
        /// holding Fecha_Mesa_Nao_Efetivada_Gourmet closes it immediately. Otherwise the principal
        /// window asks for credentials of an authorising user, and this method does not close the
        /// table itself. Also bound to Ctrl+Alt+F.
        /// </summary>
        void callCancelaMesa() {
            try {
                MesaBLL.validMesaForOperacoesGourmet(vendaRapidaUi.selMesa);
                vendaRapidaUi.validMovimentoEfetivadoOuMesclado();
                var podeLiberar = PermissionValidatorBLL.valPermissaoBool(Tela.Fecha_Mesa_Nao_Efetivada_Gourmet, (PermissionValidatorEnumerators.TipoPermissionEnumerator)PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User);
                if (podeLiberar)
                    vendaRapidaUi.fechaMesaNaoEfetivada(Login.get.User, false, false, Tela.Fecha_Mesa_Nao_Efetivada_Gourmet);
                else
                    vendaRapidaUi.principal.callInputUserAndPassword("Cancelar Mesa", Input_View.TIPO_INPUT.LIBERA_FECHAMENTO_MESA_NAO_EFETIVADA, Tela.Fecha_Mesa_Nao_Efetivada_Gourmet,
                        (PermissionValidatorEnumerators.TipoPermissionEnumerator)PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Cancels the delivery fee using the same permission-or-prompt pattern as callCancelaMesa,
        /// checked against Tela.Cancelar_Taxa_Delivery.
        /// </summary>
        private void btnCancelarTaxaEntrega_Click(object sender, RoutedEventArgs e) {
            try {
                MesaBLL.validMesaForOperacoesGourmet(vendaRapidaUi.selMesa);
                vendaRapidaUi.validMovimentoEfetivadoOuMesclado();
                // funcLiberacao is reset to a fresh Funcionario before each attempt, so no
                // releasing employee from an earlier authorisation is still set when this one
                // starts.
                vendaRapidaUi.funcLiberacao = new Funcionario();
                var podeLiberar = PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_Taxa_Delivery, (PermissionValidatorEnumerators.TipoPermissionEnumerator)PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User);
                if (podeLiberar)
                    vendaRapidaUi.callCancelarTaxaDelivery(Login.get.User);
                else
                    vendaRapidaUi.principal.callInputUserAndPassword("Cancelar taxa de delivery", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_TAXA_DELIVERY, Tela.Cancelar_Taxa_Delivery,
                        (PermissionValidatorEnumerators.TipoPermissionEnumerator)PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false);
                // When a receipt screen is attached, it is refreshed with atualizaForm(false)
                // after either branch.
                if (vendaRapidaUi.recebUI != null)
                    vendaRapidaUi.recebUI.atualizaForm(false);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Closing goes through the sale screen's callCloseTelasAuxiliares, with all three flags
        /// false.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e) {
            vendaRapidaUi.callCloseTelasAuxiliares(false, false, false);
        }

        private void btnCancelaComissao_Click(object sender, EventArgs e) => callCancelaComissao();

        /// <summary>
        /// Opens the people-count input pre-filled with the current Qtde_Pessoas. Errors are
        /// written straight into bResult as the exception message instead of going through
        /// setResult.
        /// </summary>
        private void btnQtdePessoas_Click(object sender, RoutedEventArgs e) {
            try {
                MesaBLL.validMesaForOperacoesGourmet(vendaRapidaUi.selMesa);
                vendaRapidaUi.validMovimentoEfetivadoOuMesclado();
                vendaRapidaUi.principal.callInputInformaQtdePessoas(vendaRapidaUi.movimentoOrDesmembrado.Movimento_Mesa.Qtde_Pessoas, false);
            } catch (Exception ex) {
                vendaRapidaUi.principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same action as the Ctrl+M shortcut.
        /// </summary>
        private void btnJuntarMesas_Click(object sender, RoutedEventArgs e) => vendaRapidaUi.validAndCallJuntarMesa();

        private void btnCancelarConferencia_Click(object sender, RoutedEventArgs e) => callCancelarConferencia();

        /// <summary>
        /// Chooses plain conference cancellation when the associated table movement's Ide is empty,
        /// and the association-aware variant otherwise. Shared by the button and Ctrl+Alt+Q.
        /// </summary>
        void callCancelarConferencia() {
            try {
                vendaRapidaUi.validMovimentoEfetivadoOuMesclado();
                if (vendaRapidaUi.selMovMesa_Associada.Ide.isEmpty())
                    vendaRapidaUi.callCancelaConferenciaDeMesa();
                else
                    vendaRapidaUi.callCancelaConferenciaDeMesaComAssociacao();
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Recalculates promotions and then prints the conference for movimentoOrDesmembrado.
        /// Exceptions propagate to callPrintTicketConferencia.
        /// </summary>
        void callPrintTicket() {
            try {

                vendaRapidaUi.calcPromocao(null);
                vendaRapidaUi.principal.printConferencia(vendaRapidaUi.movimentoOrDesmembrado);

            } catch {
                throw;
            }
        }

        /// <summary>
        /// After the associated-conference validation, prints one conference per movement listed
        /// for the associated table. Each movement is re-read by its Ide with MovimentoBLL.get
        /// before printing.
        /// </summary>
        void callPrintTicketComandasAssociadas() {
            try {
                vendaRapidaUi.validConferenciaMesaComAssociacao();

                List<Movimento> lstMovimentos = MovimentoBLL.listMovimentosWithComandas(vendaRapidaUi.selMovMesa_Associada);
                // A failure on any movement stops the loop, so later movements are not printed,
                // and the exception reaches callPrintTicketConferencia.
                foreach (var mov in lstMovimentos) {
                    var movimento = MovimentoBLL.get(mov.Ide, 0);
                    vendaRapidaUi.principal.printConferencia(movimento);
                }
            } catch {
                throw;
            }
        }

        private void btnPrintTicket_Click(object sender, RoutedEventArgs e) => callPrintTicketConferencia();

        /// <summary>
        /// Clears the previous result message first. It takes the single-ticket path when no
        /// comandas are associated, and otherwise prints every associated movement. Shared by the
        /// button and F4.
        /// </summary>
        void callPrintTicketConferencia() {
            vendaRapidaUi.principal.clearResult();
            try {
                if (!vendaRapidaUi.selMovMesa_Associada.HasComandasAssociadas)
                    callPrintTicket();
                else
                    callPrintTicketComandasAssociadas();
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnVerifTotais_Click(object sender, RoutedEventArgs e) {
            try {
                callVerificaTotais();
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnAplicarDescAcresc_Click(object sender, RoutedEventArgs e) => callAplicarDescontoAcrescimo();

        /// <summary>
        /// Shared by the button and F3. It recalculates every line in ProdutosOnlyEntradaSaida and
        /// then the movement totals, and only then opens the discount/surcharge input, so that
        /// input receives the movement with recalculated totals.
        /// </summary>
        void callAplicarDescontoAcrescimo() {
            try {
                MesaBLL.validMesaForOperacoesGourmet(vendaRapidaUi.selMesa);
                vendaRapidaUi.validMovimentoEfetivadoOuMesclado();
                var mov = vendaRapidaUi.movimentoOrDesmembrado;
                // Line totals are recalculated first and the movement-level calcTotais runs after,
                // so the movement totals are computed once every line has been updated.
                mov.ProdutosOnlyEntradaSaida.ForEach(i => {
                    new Movimento_ProdutoBLL().calcularTotais(mov, i, true, false, false);
                });
                mov.calcTotais();
                vendaRapidaUi.principal.callInputDescAcrescMovimento(mov);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// After validation, it applies promotions and then closes the auxiliary screens. If
        /// calcPromocao throws, the screens stay open and the error is reported.
        /// </summary>
        private void btnCalcPromocao_Click(object sender, RoutedEventArgs e) {
            try {
                MesaBLL.validMesaForOperacoesGourmet(vendaRapidaUi.selMesa);
                vendaRapidaUi.validMovimentoEfetivadoOuMesclado();
                vendaRapidaUi.calcPromocao(null);
                vendaRapidaUi.callCloseTelasAuxiliares(false, false, false);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// NFC-e emission goes straight to the sale screen with no local try/catch. Alt+N does the
        /// same.
        /// </summary>
        private void btnPrintNFCe_Click(object sender, RoutedEventArgs e) => vendaRapidaUi.emitirDfe(Movimento_NFe.MODELO.NFCe);

        private void btnCancelNFCe_Click(object sender, RoutedEventArgs e) => callCancelarNFCe();

        /// <summary>
        /// Cancels the NFC-e with origin GOURMET after table validation. Shared with Alt+C.
        /// </summary>
        void callCancelarNFCe() {
            try {
                MesaBLL.validMesaForOperacoesGourmet(vendaRapidaUi.selMesa);
                vendaRapidaUi.callCancelNFCe(MibeVio.Comercial.ORIGEM_CANCELAMENTO_NFCE.GOURMET, true);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// CF-e emission, which is also reachable with Ctrl+Alt+N.
        /// </summary>
        private void btnPrintCfe_Click(object sender, RoutedEventArgs e) => vendaRapidaUi.emitirDfe(Movimento_NFe.MODELO.CFe);

        private void btnPrintCancelaCfe_Click(object sender, RoutedEventArgs e) => callCancelarCFe();

        /// <summary>
        /// Cancels the CF-e with origin GOURMET after table validation. Shared with Ctrl+Alt+C.
        /// </summary>
        void callCancelarCFe() {
            try {
                MesaBLL.validMesaForOperacoesGourmet(vendaRapidaUi.selMesa);
                vendaRapidaUi.callCancelCfe(MibeVio.Comercial.ORIGEM_CANCELAMENTO_NFCE.GOURMET, true);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Same action as Ctrl+Alt+F.
        /// </summary>
        private void btnCancelaMesa_Click(object sender, RoutedEventArgs e) => callCancelaMesa();

        /// <summary>
        /// Works as a toggle on the association state. With no associated table (null, or an empty
        /// associated Mesa Ide), it validates the movement and starts an association as the
        /// logged-in user. With one, it closes the auxiliary screens and opens the sale screen for
        /// the associated table.
        /// </summary>
        private void btnAssociarMesa_Click(object sender, RoutedEventArgs e) {
            try {
                if (vendaRapidaUi.selObject.Movimento_Mesa.Mesa_Associada == null || vendaRapidaUi.selObject.Movimento_Mesa.Mesa_Associada.Mesa.Ide.Equals(Guid.Empty)) {
                    vendaRapidaUi.validMovimentoEfetivadoOuMesclado();
                    vendaRapidaUi.callAssociarMesa(Login.get.User);
                }
                else {
                    vendaRapidaUi.callCloseTelasAuxiliares(false, false, false);
                    vendaRapidaUi.principal.callVendaRapidaUI(vendaRapidaUi.selObject.Movimento_Mesa.Mesa_Associada.Mesa);
                }
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Replaces the movement's Movimento_Mesa with the result of removing the association. The
        /// button and caption reset only when the returned associated id is empty; otherwise the UI
        /// is left as it was.
        /// </summary>
        private void btnRemoveAssociacaoMesa_Click(object sender, RoutedEventArgs e) {
            try {
                vendaRapidaUi.selObject.Movimento_Mesa = Movimento_MesaBLL.removeAssociacaoComMesa(vendaRapidaUi.selObject.Movimento_Mesa, vendaRapidaUi.selObject.Ide);
                if (vendaRapidaUi.selObject.Movimento_Mesa.Mesa_Associada.Mesa_Associada__Ide.Equals(Guid.Empty)) {
                    btnRemoveAssociacaoMesa.Visibility = Visibility.Hidden;
                    btnAssociarMesa.Content = "Associar Mesa";
                }
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Opens the observation input for selObject after the table and movement validations.
        /// </summary>
        private void btnObservacaoDoMovimento_Click(object sender, RoutedEventArgs e) {
            try {
                MesaBLL.validMesaForOperacoesGourmet(vendaRapidaUi.selMesa);
                vendaRapidaUi.validMovimentoEfetivadoOuMesclado();
                vendaRapidaUi.principal.callInputObsParaMovimento(vendaRapidaUi.selObject);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnDesefetivar_Click(object sender, RoutedEventArgs e) => callDesefetivar();

        /// <summary>
        /// Shared by the button and Alt+K. origem is set to GOURMET before either branch, so it is
        /// already in place whether the user desefetivates directly or through the credential
        /// prompt.
        /// </summary>
        private void callDesefetivar() {
            try {
                vendaRapidaUi.origem = MibeVio.Comercial.ORIGEM_CANCELAMENTO_NFCE.GOURMET;
                var podeDesefetivar = PermissionValidatorBLL.valPermissaoBool(Tela.Desefetivar_Saida, (PermissionValidatorEnumerators.TipoPermissionEnumerator)PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User);
                if (podeDesefetivar)
                    vendaRapidaUi.desefetivarMovimento(Login.get.User);
                else
                    vendaRapidaUi.principal.callInputUserAndPassword("Desfetivar Movimento", Input_View.TIPO_INPUT.LIBERA_DESEFETIVAR_MOVIMENTO, Tela.Desefetivar_Saida,
                        (PermissionValidatorEnumerators.TipoPermissionEnumerator)PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);

            }
        }

        /// <summary>
        /// Forwards the resize flag and stores what the helper returns, so later Loaded events pass
        /// that value on.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);

        /// <summary>
        /// Delegates without catching; btnCancelarTransito_Click wraps it in the error handling.
        /// </summary>
        void callCancelarTransitoDelivery() => vendaRapidaUi.callCancelTransitoDelivery();

        private void btnCancelarTransito_Click(object sender, RoutedEventArgs e) {
            try {
                callCancelarTransitoDelivery();
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }
        /// <summary>
        /// Cancels the delivery with the same permission-or-prompt pattern as the delivery fee, but
        /// without the table or movement validations.
        /// </summary>
        private void btnCancelarDelivery_Click(object sender, RoutedEventArgs e) {
            try {
                vendaRapidaUi.funcLiberacao = new Funcionario();
                var podeLiberar = PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_Delivery, (PermissionValidatorEnumerators.TipoPermissionEnumerator)PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User);
                if (podeLiberar)
                    vendaRapidaUi.callCancelarDelivery(Login.get.User);
                else
                    vendaRapidaUi.principal.callInputUserAndPassword("Cancelar delivery", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_DELIVERY, Tela.Cancelar_Delivery,
                        (PermissionValidatorEnumerators.TipoPermissionEnumerator)PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// First validates that the customer may be changed, passing true when the screen is
        /// showing waiting orders or deliveries in progress. Then it checks the movement is not
        /// effective or merged, and only then obtains the customer.
        /// </summary>
        private void btnInformarCpf_Click(object sender, RoutedEventArgs e) {
            try {
                var comportamentos = new List<COMPORTAMENTO_TELA> {
                    COMPORTAMENTO_TELA.PEDIDOS_EM_ESPERA, COMPORTAMENTO_TELA.DELIVERYS_EM_ANDAMENTO
                };
                Cli_ForBLL.validTrocaClienteGourmet(vendaRapidaUi.movimentoOrDesmembrado, vendaRapidaUi.selMesa, comportamentos.Contains(vendaRapidaUi.comportamentoTela));
                MovimentoBLL.validMovimentoEfetivadoOuMesclado(vendaRapidaUi.movimentoOrDesmembrado, false);
                // With automatic pinpad CPF reading, a non-empty value read from the pinpad is
                // turned into the customer and shown on the sale view. An empty read falls back to
                // the manual InformaCpfUI.
                if (Login.get.Gourmet.isLeituraAutomaticaPinpad()) {
                    var cpf = TefBLL.getCampoAberto(true, false);
                    if (cpf.isNotEmpty()) {
                        vendaRapidaUi.selObject.Cli_For = Cli_ForBLL.createCliForByCpfTransaction(cpf, null);
                        vendaRapidaUi.principal.vendaRapidaView.informaCliente(vendaRapidaUi.principal.vendaRapidaView.selObject.Cli_For, true, true);
                    }
                    else
                        new InformaCpfUI(vendaRapidaUi.principal);
                } else if (Login.get.Gourmet.isLeituraAutomaticaPinpadTelefone()) {
                    // The phone variant reads only the phone field and builds the customer with an
                    // empty CPF and that phone. An empty read again falls back to the manual
                    // dialog.
                    var telefone = TefBLL.getCampoAberto(false, true);
                    if (telefone.isNotEmpty()) {
                        vendaRapidaUi.selObject.Cli_For = Cli_ForBLL.createCliForByCpfTransaction(string.Empty, telefone);
                        vendaRapidaUi.principal.vendaRapidaView.informaCliente(vendaRapidaUi.principal.vendaRapidaView.selObject.Cli_For, true, true);
                    }
                    else
                        new InformaCpfUI(vendaRapidaUi.principal);
                } else {
                    // Without either pinpad reading setting, the manual CPF dialog opens directly.
                    new InformaCpfUI(vendaRapidaUi.principal);
                }
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnTrocarOperacao_Click(object sender, RoutedEventArgs e) => callTrocarOperacao();

        /// <summary>
        /// Shared by the button and Alt+W. Changing the operation is refused by the validation for
        /// an effective or merged movement before the search dialog opens.
        /// </summary>
        void callTrocarOperacao() {
            try {
                MovimentoBLL.validMovimentoEfetivadoOuMesclado(vendaRapidaUi.movimentoOrDesmembrado, false);
                new InputView.OperacaoSearchUI(vendaRapidaUi.principal);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnComissao_Click(object sender, EventArgs e) => callComissao();

        /// <summary>
        /// Shared by the button, Ctrl+Alt+Y and the release dialog's events. The commission screen
        /// opens when an earlier LiberarPermissaoUI approval matches (validPermissao) or when the
        /// logged-in user has the permission directly.
        /// </summary>
        void callComissao() {
            try {
                vendaRapidaUi.validMovimentoEfetivadoOuMesclado();
                // Changing the commission is refused whenever a second seller is set on the
                // movement.
                if (vendaRapidaUi.movimentoOrDesmembrado.Vendedor2__Ide.isNotEmpty())
                    throw new Exception("Não é possível alterar comissão de um movimento com vendedor 2 atribuído");
                if (validPermissao(Tela.AlterarComissao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) || PermissionValidatorBLL.valPermissaoBool(Tela.AlterarComissao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    new InputView.ComissaoUI(vendaRapidaUi.principal);
                else {
                    // UsarSenhaBarras selects a modal password dialog whose blnValidado flag gates
                    // the commission screen. Otherwise a LiberarPermissaoUI is stored in
                    // liberaPermissao.
                    if (Login.get.Gourmet.UsarSenhaBarras) {
                        var ui = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenha(Tela.AlterarComissao, false, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                        ui.ShowDialog();
                        if (ui.blnValidado)
                            new InputView.ComissaoUI(vendaRapidaUi.principal);
                    } else {
                        liberaPermissao = new Gourmet.InputView.LiberarPermissaoUI(vendaRapidaUi.principal, this, $"Alterar comissão", Tela.AlterarComissao, 
                        (PermissionValidatorEnumerators.TipoPermissionEnumerator)PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false,
                        LiberarPermissaoUI.RETORNAR_PARA.OPCOES_VENDA_RAPIDA);
                        // Both events re-enter btnComissao_Click, so after approval callComissao
                        // runs again and validPermissao now returns true for AlterarComissao.
                        liberaPermissao.ButtonClick += new System.EventHandler(btnComissao_Click);
                        liberaPermissao.KeyPress += new System.EventHandler(btnComissao_Click);
                    }
                }
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnEncomendarProdutos_Click(object sender, RoutedEventArgs e) => callEncomendarProdutos();

        /// <summary>
        /// Unlike the Bool checks elsewhere, the result of valPermissao is not inspected here. Only
        /// an exception from it stops the order dialog from opening.
        /// </summary>
        void callEncomendarProdutos() {
            try {
                PermissionValidatorBLL.valPermissao(Tela.AcessarTelaDeEncomenda, default(PermissionValidatorEnumerators.TipoPermissionEnumerator), null);
                var ui = new SaidaUIEncomenda(vendaRapidaUi.selObject) {
                    Owner = vendaRapidaUi.principal
                };
                ui.ShowDialog();
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Returns true only when a release dialog exists, reports Permitido, and was opened for
        /// the same Tela and permission type. For example, an approval granted for a different Tela
        /// returns false.
        /// </summary>
        bool validPermissao(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator tipo) {
            bool permitido = false;
            if (liberaPermissao != null && liberaPermissao.Permitido && liberaPermissao.Tela.Equals(tela) && liberaPermissao.Tipo.Equals(tipo))
                permitido = true;
            return permitido;
        }



        private void btnFrete_Click(object sender, RoutedEventArgs e) => callFrente();

        /// <summary>
        /// Shared by the button and Alt+F. The freight dialog's movement is copied back and saved
        /// only when ShowDialog returns true. A false result leaves movimentoOrDesmembrado
        /// unchanged.
        /// </summary>
        void callFrente() {
            try {
                vendaRapidaUi.selMovMesa_Associada.validPermiteAbrirTelaComandaAssociada();
                SaidaUIFrete ui = new SaidaUIFrete(vendaRapidaUi.movimentoOrDesmembrado, false, false, false, null) {
                    Owner = vendaRapidaUi.principal
                };
                if (ui.ShowDialog().Value) {
                    vendaRapidaUi.movimentoOrDesmembrado = ui.movimento;
                    vendaRapidaUi.gravarMovimentoGourmetAndRefreshValues();
                }
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnEfetivar_Click(object sender, RoutedEventArgs e) => callEfetivar();

        /// <summary>
        /// Effectivates the movement. Financial operations complete the gourmet receipt, while
        /// other operations run the plain sale effectivation. Both paths pass the VerificarEstoque
        /// setting. Also bound to Ctrl+Alt+V.
        /// </summary>
        void callEfetivar() {
            try {
                bool trocoEmCredito = false;
                vendaRapidaUi.principal.clearResult();
                MovimentoBLL.isValidEfetivar(vendaRapidaUi.movimentoOrDesmembrado, Movimento_Financeiro.TIPO.CREDITO, true);
                if (vendaRapidaUi.movimentoOrDesmembrado.Operacao.Financeiro) {
                    // Change-as-credit is offered only when an active financial entry of type
                    // CREDITO exists and the TrocoEmCredito setting is on. Answering No, or
                    // failing either condition, leaves trocoEmCredito false.
                    var movTroco = vendaRapidaUi.movimentoOrDesmembrado.FinanceiroOnlyAtivos.FirstOrDefault(i => i.Tipo.Equals(Financeiro_Conta.TIPO.CREDITO.toStringDescription()));
                    if (movTroco != null && Login.get.Gourmet.TrocoEmCredito)
                        trocoEmCredito = MessageBox.Show("Deseja transformar o troco em crédito ?", "Confirmar troco", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes);

                    // movDesmembrado and selObject are passed by ref, so the transaction can
                    // replace the sale screen's fields directly.
                    MovimentoBLL.concluiRecebimentoGourmetTransaction(vendaRapidaUi.movimentoOrDesmembrado, ref vendaRapidaUi.movDesmembrado, ref vendaRapidaUi.selObject,
                        vendaRapidaUi.linhasADesmembrar, vendaRapidaUi.desmembramentoMesaAtivo, trocoEmCredito, Login.get.Gourmet.VerificarEstoque);
                } else
                    MovimentoBLL.efetivarSaidaTransaction(vendaRapidaUi.movimentoOrDesmembrado, Movimento_Financeiro.TIPO.VENDA, Login.get.Gourmet.VerificarEstoque, false);
                // These refreshes and the success message run only if the effectivation did not
                // throw; otherwise the catch reports the error.
                vendaRapidaUi.setColorForSangria();
                vendaRapidaUi.principal.setIconsFooter(vendaRapidaUi.movimentoOrDesmembrado);
                vendaRapidaUi.principal.bResult.Content = "Movimento efetivado com sucesso.";
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// F3, F4, F6 and Alt+C mark the event handled; the other shortcuts leave Handled false.
        /// Alt-only shortcuts read SystemKey and require exactly Alt, so Ctrl+Alt+C falls through
        /// to callCancelarCFe rather than callCancelarNFCe. The Ctrl+Alt shortcuts read Key and use
        /// HasFlag, so they also fire with Shift held.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.F3)) {
                e.Handled = true;
                callAplicarDescontoAcrescimo();
            } else if (e.Key.Equals(Key.F4)) {
                e.Handled = true;
                callPrintTicketConferencia();
            } else if (e.Key.Equals(Key.F6)) {
                e.Handled = true;
                callImprimirDAV();
            } else if (e.SystemKey.Equals(Key.C) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                e.Handled = true;
                callCancelarNFCe();
            } else if (e.SystemKey.Equals(Key.F) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callFrente();
            else if (e.SystemKey.Equals(Key.K) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callDesefetivar();
            else if (e.SystemKey.Equals(Key.N) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                vendaRapidaUi.emitirDfe(Movimento_NFe.MODELO.NFCe);
            else if (e.SystemKey.Equals(Key.W) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callTrocarOperacao();
            else if (e.SystemKey.Equals(Key.E) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callLiberarVenda();
            else if (e.Key.Equals(Key.M) && Keyboard.Modifiers.Equals(ModifierKeys.Control))
                vendaRapidaUi.validAndCallJuntarMesa();
            else if (e.Key.Equals(Key.C) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
                callCancelarCFe();
            else if (e.Key.Equals(Key.F) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
                callCancelaMesa();
            else if (e.Key.Equals(Key.N) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
                vendaRapidaUi.emitirDfe(Movimento_NFe.MODELO.CFe);
            else if (e.Key.Equals(Key.Q) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
                callCancelarConferencia();
            else if (e.Key.Equals(Key.X) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
                callCancelaComissao();
            else if(e.Key.Equals(Key.V) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
                callEfetivar();
            else if(e.Key.Equals(Key.Y) && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) & e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
                callComissao();
        }

        /// <summary>
        /// Opens customer contact linking only if the associated comanda state allows opening that
        /// screen.
        /// </summary>
        private void btnVincularContato_Click(object sender, RoutedEventArgs e) {
            try {
                vendaRapidaUi.selMovMesa_Associada.validPermiteAbrirTelaComandaAssociada();
                vendaRapidaUi.callClienteContato();
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnMensagemCozinha_Click(object sender, RoutedEventArgs e) => callMensagemCozinha();

        /// <summary>
        /// Opens the kitchen message input with the selected table's number.
        /// </summary>
        void callMensagemCozinha() {
            try {
                new InputView.MensagemCozinhaUI(vendaRapidaUi, vendaRapidaUi.selMesa.Numero);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Opens the comanda nickname dialog for the selected table.
        /// </summary>
        private void btnApelidoComanda_Click(object sender, RoutedEventArgs e) {
            try {
                new ApelidoComandaUI(vendaRapidaUi.principal, vendaRapidaUi.selMesa, false);
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnDAV_Click(object sender, RoutedEventArgs e) => callImprimirDAV();

        /// <summary>
        /// Requires a saved movement (non-empty Ide). It validates DAV print permissions for that
        /// movement as a one-item list, then opens the delivery label dialog modally. Shared by the
        /// button and F6.
        /// </summary>
        void callImprimirDAV() {
            try {
                if (vendaRapidaUi.selObject.Ide.isEmpty())
                    throw new ExceptionFP("Encontre ou grave uma sequência antes");
                EtiquetaBLL.validPermissoesPrintDav(vendaRapidaUi.selObject.singleItemAsList());
                SaidaUIEtiquetaEntrega ui = new SaidaUIEtiquetaEntrega(new List<Movimento> { vendaRapidaUi.selObject }, vendaRapidaUi.principal, false);
                ui.ShowDialog();
            } catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }

        private void btnImprimirItensMesa_Click(object sender, RoutedEventArgs e) {
            try {
                // With the reprint permission, selObject is replaced by a freshly loaded and
                // validated copy before printing to the configured AreasImpressao. Without it, the
                // credential prompt takes over and nothing is printed here.
                if (PermissionValidatorBLL.valPermissaoBool(Tela.ReimpressaoMesaCozinha, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User)) {
                    vendaRapidaUi.selObject = MovimentoBLL.getAndValidMovimento(vendaRapidaUi.selObject.Ide, true);
                    MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(vendaRapidaUi.selObject, Login.get.Gourmet.AreasImpressao, false, true, true);
                }
                else
                    vendaRapidaUi.principal.callInputUserAndPassword("Reimprimir mesa cozinha", Input_View.TIPO_INPUT.LiberarReimprimirMesa,
                                                            Tela.ReimpressaoMesaCozinha, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false);
            }
            catch (Exception ex) {
                vendaRapidaUi.principal.setResult(ex);
            }
        }
    }
}
