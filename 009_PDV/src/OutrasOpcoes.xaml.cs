/*
 * Shows a secondary window of extra sale actions on top of the Venda_RapidaUI passed to the
 * constructor, reachable through four paged tile groups, a long list of keyboard shortcuts, or a
 * text search over ButtonItem descriptions. Most action methods close this window first and then
 * forward to the matching method on that sale screen, so the window holds no sale data of its own
 * beyond the page being shown and one flag for grid navigation. Paging goes through setPagina,
 * which collapses every tile group, shows one, and records it in paginaExib for callProximo,
 * callVoltar and setVisibleBotoes to read. Typing in the search box hides the pages and fills
 * gridBotoes with matching ButtonItems, and Enter or a double-click there runs the chosen action
 * by looking up a public method of this class whose name is the item's DescricaoFuncao.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using static Entity.Extensions;
using static Util.Extensions.IntExtension;
using static Util.Extensions.StringExtension;

using Key = System.Windows.Input.Key;

namespace PDV {

    /// <summary>
    /// Interaction logic for OutrasOpcoes.xaml
    /// </summary>
    public partial class OutrasOpcoes : DXWindow, IDisposable {

        /// <summary>
        /// The sale screen every forwarded action goes to; set once in the constructor, and also
        /// read by selectButtonLiberar for the state of v.selObject, so it must be assigned before
        /// that method runs.
        /// </summary>
        private Venda_RapidaUI v;

        // lista com todos os botoes pra popular o grid de busca por descricao
        private List<ButtonItem> listAllButtonItem = ButtonItem.ButtonItemsOrderByDescricao
                                                        .Where(i => i.DescricaoFuncao.isNotEmpty()).ToList();
        // pra ver a pagina que esta exibida no momento
        private enum PAGINA { PAG1 = 1, PAG2 = 2, PAG3 = 3, Pag4 = 4 }
        /// <summary>
        /// Page whose tile group is visible; only the constructor and setPagina write it, and
        /// callProximo, callVoltar and setVisibleBotoes read it to decide where to go or what to
        /// restore.
        /// </summary>
        private PAGINA paginaExib;
        /// <summary>
        /// Arms a two-step exit from the search grid: the first Up key-up seen on row 0 sets it,
        /// and only a second one moves focus back to the search box.
        /// </summary>
        private bool firstRow = false; // pra saber se e a primeira linha do grid de botoes

        // CONSTRUTOR E METODOS

        public OutrasOpcoes(Venda_RapidaUI venda) {
            // Must run first, because every following step touches controls declared in the XAML
            // (buttons, tile groups, the search box).
            InitializeComponent();
            // Starting on PAG1 is what the callVoltar call below relies on: with PAG1 it goes to
            // setPagina(PAG1), which collapses all groups and shows only tileGroup1.
            this.paginaExib = PAGINA.PAG1;
            // Assigned before selectButtonLiberar, which dereferences v.selObject and would fail
            // on a null v.
            this.v = venda;
            configBotoes();
            // Decides which of the two release buttons is shown for the current movement before
            // the window appears.
            selectButtonLiberar();
            // Used here only for its side effect: from PAG1 it calls setPagina(PAG1), so the
            // window opens showing just the first tile group whatever the XAML defaults are.
            callVoltar();
            // Sets the main screen's result to an empty string on opening, the same call callClose
            // makes before closing.
            v.principal.setResult(string.Empty);
        }

        /// <summary>
        /// Empty body, so disposing this window releases nothing; it declares the IDisposable
        /// member with the new modifier instead of override.
        /// </summary>
        public new void Dispose() {
        }

        /// <summary>
        /// Each button's Content is a ButtonItem object, not a string, so how a tile reads depends
        /// on how ButtonItem is displayed; the search grid draws from the ButtonItem catalog as
        /// well.
        /// </summary>
        private void configBotoes() {
            this.btnSair.Content = ButtonItem.Sair;
            this.btnFechar.Content = ButtonItem.Fechar;
            this.btnBuscarSequencia.Content = ButtonItem.BuscaSequencia;
            this.btnJuntarMesa.Content = ButtonItem.JuntarMesa;
            this.btnListarMesas.Content = ButtonItem.ListarMesa;
            this.btnLiberaVenda.Content = ButtonItem.LiberarVenda;
            this.btnConsultaProduto.Content = ButtonItem.ConsultarProduto;
            this.btnTotem.Content = ButtonItem.Totem;
            this.btnDescAcrItem.Content = ButtonItem.DescontoAcrescimoItem;
            this.btnAbrirGaveta.Content = ButtonItem.AbrirGaveta;
            this.btnQuantidade.Content = ButtonItem.QtdeValor;
            this.btnTicket.Content = ButtonItem.Ticket;
            this.btnNFCe.Content = ButtonItem.Nfce;
            this.btnNFCe_Exportar.Content = ButtonItem.NfceExportar;
            this.btnNFCe_Cancela.Content = ButtonItem.NfceCancelar;
            this.btnNFCeContingencia.Content = ButtonItem.NotasContingencia;
            this.btnCfe.Content = ButtonItem.Cfe;
            this.btnCfe_Exportar.Content = ButtonItem.CfeExportar;
            this.btnCfe_Cancela.Content = ButtonItem.CfeCancelar;
            this.btnLeituraQRCode.Content = ButtonItem.LerQrCode;
            this.btnTroca.Content = ButtonItem.TrocaSimplificada;
            this.btnCarne.Content = ButtonItem.CarneRapido;
            this.btnDescAcrVenda.Content = ButtonItem.DescontoAcrescimoVenda;
            this.btnRelatorio.Content = ButtonItem.ResumoCaixa;
            this.btnRetirada.Content = ButtonItem.RetiradaCaixa;
            this.btnCreditar.Content = ButtonItem.EntradaCaixa;
            this.btnAlteraComposicao.Content = ButtonItem.AlterarComposicao;
            this.btnVendedor.Content = ButtonItem.InformarVendedor;
            this.btnTabela.Content = ButtonItem.TrocarTabela;
            this.btnRelatoriosGerenciais.Content = ButtonItem.RelatorioGerenciais;
            this.btnTrocaOperacao.Content = ButtonItem.TrocaOperacao;
            this.btnTransformaOrcamentoVenda.Content = ButtonItem.TransformaOrcamentoVenda;
            this.btnTransformaReservaVenda.Content = ButtonItem.TransformaReservaVenda;
            this.btnVoltar.Content = ButtonItem.Voltar;
            this.btnCalcPromocao.Content = ButtonItem.CalcularPromoAtacarejo;
            this.btnDesefetivar.Content = ButtonItem.Desefetivar;
            this.btnLiberar.Content = ButtonItem.LiberarMovimento;
            this.btnCancelarLiberar.Content = ButtonItem.CancelarLiberacao;
            this.btnMenuAdministrativo.Content = ButtonItem.TefMenuAdministrativo;
            this.btnContingencia.Content = ButtonItem.AtivarModoContingencia;
            this.btnLimpar.Content = ButtonItem.Limpar;
            this.btnGravar.Content = ButtonItem.Gravar;
            this.btnProximo.Content = ButtonItem.Proximo;
            this.btnObservacao.Content = ButtonItem.InformarDetalhes;
            this.btnSearchMovimentos.Content = ButtonItem.BuscaMovimento;
            this.btnMovimentoAnterior.Content = ButtonItem.MovimentoAnterior;
            this.btnProximoMovimento.Content = ButtonItem.MovimentoProximo;
            this.btnConferenciaMesa_Cancela.Content = ButtonItem.CancelaConferenciaMesa;
            this.btnAssociarComanda.Content = ButtonItem.AssociarComanda;
            this.btnReimprimirTef.Content = ButtonItem.TefReimprimir;
            this.btnOutrasFormas.Content = ButtonItem.OutrasFormas;
            this.btnCancelarItem.Content = ButtonItem.CancelarItem;
            this.btnBuscaCliente.Content = ButtonItem.BuscaCliente;
            this.btnOutrasOpcoes.Content = ButtonItem.OutrasOpcoes;
            this.btnImportarProdutosMovimento.Content = ButtonItem.ImportarProdutosMovimento;
            this.btnGerenciarDelivery.Content = ButtonItem.GerenciarDelivery;
            this.btnDelivery.Content = ButtonItem.Delivery;
            this.btnNfseImprimir.Content = ButtonItem.NfsePrint;
            this.btnNfseCancelar.Content = ButtonItem.NfseCancela;
            this.btnCancelarComissao.Content = ButtonItem.CancelarComissao;
            this.btnAlterarComissao.Content = ButtonItem.AlterarComissao;
            this.btnFrete.Content = ButtonItem.Frete;
            this.btnCancelarMesa.Content = ButtonItem.CancelarMesa;
            this.btnEfetivar.Content = ButtonItem.Efetivar;
            this.btnImprimirCarne.Content = ButtonItem.ImprimirCarne;
            this.btnSelecionarContato.Content = ButtonItem.SelecionarContato;
            this.btnRecalcularImpostos.Content = ButtonItem.RecalcularImpostos;
            this.btnEncomenda.Content = ButtonItem.EncomendarProdutos;
            this.btnBuscarEncomendas.Content = ButtonItem.BuscarEncomendas;
            this.btnEnviarEmail.Content = ButtonItem.EnviarEmail;
            this.btnImprimirDav.Content = ButtonItem.ImprimirDav;
            this.btnClonarMovimento.Content = ButtonItem.ClonarMovimento;
            this.btnFotoMovimento.Content = ButtonItem.FotoMovimento;
            this.btnInformarVendedor2.Content = ButtonItem.InformarVendedor2;
            this.btnInformarClienteComissionado.Content = ButtonItem.InformarClienteComissionado;
            this.btnInformarClienteComissionado2.Content = ButtonItem.InformarClienteComissionado2;
            this.btnNFe.Content = ButtonItem.Nfe;
            this.btnNFeCancela.Content = ButtonItem.NfeCancelar;
            this.btnNFeExportar.Content = ButtonItem.NfeExportar;
            this.btnVoltarAutoatendimento.Content = ButtonItem.VoltarAutoatendimento;
            this.btnAnaliseDeLucratividade.Content = ButtonItem.AnaliseDeLucratividade;
            this.btnObsProduto.Content = ButtonItem.ObservacoesProduto;
            this.btnSorteio.Content = ButtonItem.BuscaSorteio;
            this.btnImprimirDavNfse.Content = ButtonItem.ImprimirDavNfse;
            this.btnAcertoDataEmprestimo.Content = ButtonItem.AcertoDataEmprestimo;
            this.btnPagina1.Content = ButtonItem.Pagina1;
            this.btnPagina2.Content = ButtonItem.Pagina2;
            this.btnPagina3.Content = ButtonItem.Pagina3;
            this.btnPagina4.Content = ButtonItem.Pagina4;
            // Puts the cursor in the search box with its text selected, so typing right away
            // filters the button grid instead of pressing a tile.
            txtBuscarBotao.selectAllAndFocus();
        }

        /// <summary>
        /// One else-if chain, so only the first matching branch runs and branch order settles
        /// overlaps. Alt-only branches read e.SystemKey, because WPF reports an Alt-modified key as
        /// Key.System and puts the real key in SystemKey, and they require Modifiers to equal Alt
        /// exactly, so Ctrl+Alt combinations skip them and reach the Ctrl+Alt branches further
        /// down. Keys not listed do nothing here.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e) {
            // Escape is marked handled and goes through callClose, which also resets the main
            // screen's result; it does not leave the sale the way Alt+O does.
            if (e.Key.Equals(Key.Escape)) {
                e.Handled = true;
                callClose();
            }
            else if (e.Key.Equals(Key.F2)) {
                // F2 closes this window and asks the sale screen to save with callGravar(true).
                callGravar();
            }
            else if (e.Key.Equals(Key.F5))
                callLimpar();
            else if (e.Key.Equals(Key.D8) && Keyboard.Modifiers == ModifierKeys.Shift || e.Key.Equals(Key.Multiply)) {
                // && binds tighter than ||, so the test is (D8 with exactly Shift) or Multiply;
                // Shift+8 and the numpad * both open the quantity entry, and numpad * does so
                // under any modifiers.
                callQtde();
            }
            else if (e.SystemKey.Equals(Key.A) && Keyboard.Modifiers == ModifierKeys.Alt) {
                // Alt+A opens the cash drawer on behalf of the logged-in user (Login.get.User).
                callAbreGaveta();
            }
            else if (e.SystemKey.Equals(Key.B) && Keyboard.Modifiers == ModifierKeys.Alt) {
                // Alt+B is marked handled so no later handler on the route reacts to this key-up;
                // the QR reading is then enabled with false.
                e.Handled = true;
                callHabilitaLeituraQRCode();
            }
            else if (e.SystemKey.Equals(Key.C) && Keyboard.Modifiers == ModifierKeys.Alt) {
                // Alt+C cancels an NFCe; Ctrl+Alt+C, checked later, cancels a CFe instead.
                callCancelaNFCe();
            }
            else if (e.SystemKey.Equals(Key.D) && Keyboard.Modifiers == ModifierKeys.Alt) {
                callDescontoAcrescimo();
            }
            else if (e.SystemKey.Equals(Key.E) && Keyboard.Modifiers == ModifierKeys.Alt) {
                // Alt+E opens the quick carne; Ctrl+Alt+Z further down prints a carne.
                callCarneRapido();
            }
            else if (e.SystemKey.Equals(Key.F) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+F sets freight; Ctrl+F and Ctrl+Alt+F go to sequence search and table
                // cancellation.
                callFrete();
            }
            else if (e.SystemKey.Equals(Key.G) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+G turns on contingency mode through callModoContingencia, which calls the
                // sale screen before closing this window.
                callModoContingencia();
            }
            else if (e.SystemKey.Equals(Key.H) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+H reaches the product search of the sale screen (v.callSearchProduto).
                callConsultaProduto();
            }
            else if (e.SystemKey.Equals(Key.I) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Same action as Alt+D but with descontoNoItem true, so the discount or surcharge
                // applies to an item.
                callDescontoAcrescimo(true);
            }
            else if (e.SystemKey.Equals(Key.J) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+J lists contingency notes (v.callContingencia), not the contingency mode of
                // Alt+G.
                callContingencia();
            }
            else if (e.SystemKey.Equals(Key.K) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+K undoes effecting through v.callDesefetivaWithConfirm, so the sale screen
                // asks for confirmation.
                callDesefetivar();
            }
            else if (e.SystemKey.Equals(Key.L) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+L releases the sale (v.callLiberaVenda), distinct from the movement release
                // on Ctrl+Alt+A.
                callLiberaVenda();
            }
            else if (e.SystemKey.Equals(Key.M) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+M lists tables; Ctrl+M joins tables and Ctrl+Alt+M searches movements.
                callListarMesas();
            }
            else if (e.SystemKey.Equals(Key.N) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+N issues an NFCe; Ctrl+Alt+N issues a CFe and Ctrl+Shift+N an NFe.
                callNFCe();
            }
            else if (e.SystemKey.Equals(Key.O) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+O leaves the sale through saiDaVenda, which closes this window and then runs
                // the sale screen's escape.
                saiDaVenda();
            }
            else if (e.SystemKey.Equals(Key.P) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                callAlteraComposicao();
            }
            else if (e.SystemKey.Equals(Key.Q) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+Q turns a quote into a sale; Ctrl+Alt+E does the same for a reservation.
                callTransformaOrcamentoVenda();
            }
            else if (e.SystemKey.Equals(Key.R) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+R shows the open cash report; Alt+T the management reports.
                callRelatorioCaixaAberto();
            }
            else if (e.SystemKey.Equals(Key.S) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+S prints a ticket via v.callTicket(true).
                callTicket();
            }
            else if (e.SystemKey.Equals(Key.T) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                callRelatoriosGerenciais();
            }
            else if (e.SystemKey.Equals(Key.U) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                callTrocaTabela();
            }
            else if (e.SystemKey.Equals(Key.V) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+V sets the seller; Ctrl+Shift+V sets the second seller.
                callInformaVendedor();
            }
            else if (e.SystemKey.Equals(Key.X) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                callCalcPromocao();
            }
            else if (e.SystemKey.Equals(Key.Y) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                callTefMenuAdministrativo();
            }
            else if (e.SystemKey.Equals(Key.W) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+W changes the operation of the current movement on the sale screen.
                this.callTrocaOperacao();
            }
            else if (e.SystemKey.Equals(Key.Z) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                callTroca();
            }
            else if ((e.SystemKey.Equals(Key.NumPad1) || e.SystemKey.Equals(Key.D1)) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+1 to Alt+4, on either the top row or the numpad, switch pages without
                // closing the window.
                setPagina(PAGINA.PAG1);
            }
            else if ((e.SystemKey.Equals(Key.NumPad2) || e.SystemKey.Equals(Key.D2)) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                setPagina(PAGINA.PAG2);
            }
            else if ((e.SystemKey.Equals(Key.NumPad3) || e.SystemKey.Equals(Key.D3)) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                setPagina(PAGINA.PAG3);
            }
            else if ((e.SystemKey.Equals(Key.NumPad4) || e.SystemKey.Equals(Key.D4)) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                setPagina(PAGINA.Pag4);
            }
            else if (e.SystemKey.Equals(Key.Left) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt+Left and Alt+Right close the window and load the previous or next movement
                // on the sale screen.
                callMovimentoAnterior();
            }
            else if (e.SystemKey.Equals(Key.Right) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                callProximoMovimento();
            }
            else if ((e.SystemKey.Equals(Key.OemPlus) || e.SystemKey.Equals(Key.Add)) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                // Alt with the main-row plus or numpad plus records a cash entry; Alt with either
                // minus records a withdrawal, both for the logged-in user.
                callEntradaCaixa();
            }
            else if ((e.SystemKey.Equals(Key.OemMinus) || e.SystemKey.Equals(Key.Subtract)) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) {
                callRetiradaCaixa();
            }
            else if (e.SystemKey.Equals(Key.Oem6) || (Keyboard.Modifiers.Equals(ModifierKeys.Alt | ModifierKeys.Control) && e.Key.Equals(Key.Oem6))) { callVoltar(); }
            else if (e.SystemKey.Equals(Key.Oem5) || (Keyboard.Modifiers.Equals(ModifierKeys.Alt | ModifierKeys.Control) && e.Key.Equals(Key.Oem5))) { callProximo(); }
            else if (e.Key.Equals(Key.E) && Keyboard.Modifiers.Equals(ModifierKeys.Control)) {
                // Ctrl+E is marked handled, like the Ctrl shortcuts below it.
                e.Handled = true;
                // Modifiers must equal Control exactly, so Ctrl+Alt+E does not stop here and
                // reaches callTransformaReservaVenda further down.
                callEnviarEmail();
            }
            else if (e.Key.Equals(Key.F) && Keyboard.Modifiers.Equals(ModifierKeys.Control)) {
                e.Handled = true;
                // Ctrl+F searches by sequence; Ctrl+Alt+F is the separate table-cancel branch
                // below.
                callSearchSeq();
            }
            else if (e.Key.Equals(Key.I) && Keyboard.Modifiers.Equals(ModifierKeys.Control)) {
                e.Handled = true;
                callFotoMovimento();
            }
            else if (e.Key.Equals(Key.L) && Keyboard.Modifiers.Equals(ModifierKeys.Control)) {
                e.Handled = true;
                // Ctrl+L cancels the movement release; callCancelarLiberacao then recomputes the
                // release buttons.
                callCancelarLiberacao();
            }
            else if (e.Key.Equals(Key.M) && Keyboard.Modifiers.Equals(ModifierKeys.Control)) {
                e.Handled = true;
                // Ctrl+M joins tables by calling v.callJuntarMesa(false).
                callJuntarMesa();
            }
            else if (e.Key.Equals(Key.T) && Keyboard.Modifiers.Equals(ModifierKeys.Control)) {
                e.Handled = true;
                // Ctrl+T reprints the TEF receipt; being first in the chain, it takes every Ctrl+T
                // key-up.
                callReimprimirTef();
            }
            else if (e.Key.Equals(Key.J) && Keyboard.Modifiers.Equals(ModifierKeys.Control)) {
                e.Handled = true;
                // Ctrl+J selects a client contact on the sale screen.
                callClienteContato();
            }
            else if (e.Key.Equals(Key.K) && Keyboard.Modifiers.Equals(ModifierKeys.Control)) {
                e.Handled = true;
                // Ctrl+K clones the current movement through the sale screen.
                callClonarMovimento();
            }
            else if (e.Key.Equals(Key.T) && Keyboard.Modifiers.Equals(ModifierKeys.Control)) {
                e.Handled = true;
                callImprimirDav();
            }
            else if (e.SystemKey.Equals(Key.A) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                // Ctrl+Alt+A reads e.SystemKey while the other Ctrl+Alt branches read e.Key; the
                // masks require Alt and Control to be down but also accept Shift held with them.
                e.Handled = true;
                callLiberarMovimento();
            }
            else if (e.Key.Equals(Key.B) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                // Ctrl+Alt+B opens the detail entry through v.callSolicitaCpfUI(true).
                callObservacao();
            }
            else if (e.Key.Equals(Key.C) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callCancelaCfe();
            }
            else if (e.Key.Equals(Key.I) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callCancelarItem();
            }
            else if (e.Key.Equals(Key.L) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callBuscaCliente();
            }
            else if (e.Key.Equals(Key.M) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callSearchMovimentos();
            }
            else if (e.Key.Equals(Key.N) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callCfe();
            }
            else if (e.Key.Equals(Key.O) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                // Ctrl+Alt+O opens the other payment forms, which the sale screen handles in
                // callRecebimento.
                callOutrasFormas();
            }
            else if (e.Key.Equals(Key.P) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                // Ctrl+Alt+P closes this window and asks the sale screen to open its other-options
                // view again.
                callOutrasOpcoes();
            }
            else if (e.Key.Equals(Key.Q) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                // Ctrl+Alt+Q cancels table checking through v.callCancelaModoRecebimento.
                callCancelarConferenciaMesa();
            }
            else if (e.Key.Equals(Key.R) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callExportarCfe();
            }
            else if (e.Key.Equals(Key.U) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callExportarNFCe();
            }
            else if (e.Key.Equals(Key.S) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callAssociarComanda();
            }
            else if (e.Key.Equals(Key.E) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callTransformaReservaVenda();
            }
            else if (e.Key.Equals(Key.K) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                // Ctrl+Alt+K opens the delivery monitor; Ctrl+Alt+G starts a delivery.
                callMonitorDelivery();
            }
            else if (e.Key.Equals(Key.G) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callDelivery();
            }
            else if (e.Key.Equals(Key.T) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                // Ctrl+Alt+T prints an NFSe and Ctrl+Alt+J cancels one.
                callPrintNfse();
            }
            else if (e.Key.Equals(Key.J) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callCancelaNfse();
            }
            else if (e.Key.Equals(Key.X) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callCancelarComissao();
            }
            else if (e.Key.Equals(Key.Y) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callAlterarComissao();
            }
            else if (e.Key.Equals(Key.H) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callTotem();
            }
            else if (e.Key.Equals(Key.F) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callCancelarMesa();
            }
            else if (e.Key.Equals(Key.V) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                // Ctrl+Alt+V effects the movement; because it comes earlier in the chain,
                // Ctrl+Shift+Alt+V also ends here rather than at the Ctrl+Shift+V branch.
                callEfetivar();
            }
            else if (e.Key.Equals(Key.Z) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                callImprimirCarne();
            }
            else if (e.Key.Equals(Key.W) && (e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) {
                e.Handled = true;
                // Ctrl+Alt+W asks the sale screen to recalculate taxes.
                callRecalcularImpostos();
            }
            else if (e.Key.Equals(Key.V) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift)) {
                e.Handled = true;
                callInformarVendedor2();
            }
            else if (e.Key.Equals(Key.O) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals(ModifierKeys.Control | ModifierKeys.Shift)) {
                e.Handled = true;
                callInformarClienteComissionado();
            }
            else if (e.Key.Equals(Key.P) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals(ModifierKeys.Control | ModifierKeys.Shift)) {
                e.Handled = true;
                callInformarClienteComissionado2();
            }
            else if (e.Key.Equals(Key.N) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals(ModifierKeys.Control | ModifierKeys.Shift)) {
                e.Handled = true;
                // Ctrl+Shift+N issues an NFe through v.callNf with the NFe model; C cancels it and
                // U exports it.
                callNfe();
            }
            else if (e.Key.Equals(Key.C) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals(ModifierKeys.Control | ModifierKeys.Shift)) {
                e.Handled = true;
                callCancelaNfe();
            }
            else if (e.Key.Equals(Key.U) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals(ModifierKeys.Control | ModifierKeys.Shift)) {
                e.Handled = true;
                callExportarNfe();
            }
            else if (e.Key.Equals(Key.A) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals(ModifierKeys.Control | ModifierKeys.Shift)) {
                e.Handled = true;
                // Ctrl+Shift+A toggles self-service on the sale screen.
                callVoltarAutoatendimento();
            }
            else if (e.Key.Equals(Key.L) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals(ModifierKeys.Control | ModifierKeys.Shift)) {
                e.Handled = true;
                // Ctrl+Shift+L opens the profitability analysis.
                callAnaliseDeLucratividade();
            }
            else if (e.Key.Equals(Key.O) && Keyboard.Modifiers.Equals(ModifierKeys.Control)) {
                e.Handled = true;
                // Ctrl+O needs Modifiers equal to Control alone; Ctrl+Shift+O was already taken by
                // the commissioned-client branch above.
                callObsProduto();
            }
            else if (e.Key.Equals(Key.M) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)).Equals(ModifierKeys.Control | ModifierKeys.Shift)) {
                e.Handled = true;
                // Ctrl+Shift+M adjusts a loan date; Ctrl+M alone and Ctrl+Alt+M were matched
                // earlier to table joining and movement search.
                callAcertoDataEmprestimo();
            }

        }

        /// <summary>
        /// Button handlers from here on hold no logic of their own; each calls the same method as
        /// its keyboard shortcut, so behavior stays identical between click and key.
        /// </summary>
        private void btnSair_Click(object sender, EventArgs e) {
            saiDaVenda();
        }

        private void btnLiberaVenda_Click(object sender, EventArgs e) {
            callLiberaVenda();
        }

        private void btnDescAcr_Click(object sender, EventArgs e) {
            callDescontoAcrescimo();
        }

        private void btnDescAcrItem_Click(object sender, EventArgs e) {
            // The item-level variant: passes true where btnDescAcr passes nothing and gets the
            // sale-level default.
            callDescontoAcrescimo(true);
        }

        private void btnAbrirGaveta_Click(object sender, EventArgs e) {
            callAbreGaveta();
        }

        private void btnQuantidade_Click(object sender, EventArgs e) {
            callQtde();
        }

        private void btnTicket_Click(object sender, EventArgs e) {
            callTicket();
        }

        private void btnCarne_Click(object sender, EventArgs e) {
            callCarneRapido();
        }

        private void btnConsultaProduto_Click(object sender, EventArgs e) {
            callConsultaProduto();
        }

        /// <summary>
        /// Totem also has Ctrl+Alt+H as shortcut.
        /// </summary>
        private void btnTotem_Click(object sender, EventArgs e) => callTotem();

        private void btnNFCe_Click(object sender, EventArgs e) {
            callNFCe();
        }

        private void btnNFCe_Exportar_Click(object sender, EventArgs e) {
            callExportarNFCe();
        }

        private void btnNFCe_Cancela_Click(object sender, EventArgs e) {
            callCancelaNFCe();
        }

        private void btnNFCeContingencia_Click(object sender, EventArgs e) {
            // The NFCe contingency button lists contingency notes, the same call as Alt+J.
            callContingencia();
        }

        private void btnCfe_Click(object sender, EventArgs e) {
            callCfe();
        }

        private void btnCfe_Exportar_Click(object sender, EventArgs e) {
            callExportarCfe();
        }

        private void btnCfe_Cancela_Click(object sender, EventArgs e) {
            callCancelaCfe();
        }

        private void btnRelatorio_Click(object sender, EventArgs e) {
            callRelatorioCaixaAberto();
        }

        private void btnRetirada_Click(object sender, EventArgs e) {
            callRetiradaCaixa();
        }

        private void btnCreditar_Click(object sender, EventArgs e) {
            callEntradaCaixa();
        }

        private void btnAlteraComposicao_Click(object sender, EventArgs e) {
            callAlteraComposicao();
        }

        private void btnTroca_Click(object sender, EventArgs e) {
            callTroca();
        }

        private void btnVendedor_Click(object sender, EventArgs e) {
            callInformaVendedor();
        }

        private void btnTabela_Click(object sender, EventArgs e) {
            callTrocaTabela();
        }

        private void btnRelatoriosGerenciais_Click(object sender, EventArgs e) {
            callRelatoriosGerenciais();
        }

        private void btnBuscarSequencia_Click(object sender, EventArgs e) {
            callSearchSeq();
        }

        private void btnTrocaOperacao_Click(object sender, EventArgs e) {
            this.callTrocaOperacao();
        }

        private void btnTransformaOrcamentoVenda_Click(object sender, EventArgs e) {
            callTransformaOrcamentoVenda();
        }

        private void btnTransformaReservaVenda_Click(object sender, EventArgs e) => callTransformaReservaVenda();

        private void btnCalcPromocao_Click(object sender, EventArgs e) {
            callCalcPromocao();
        }

        private void btnDesefetivar_Click(object sender, EventArgs e) {
            callDesefetivar();
        }

        private void btnLiberar_Click(object sender, EventArgs e) {
            callLiberarMovimento();
        }

        private void btnCancelarLiberar_Click(object sender, EventArgs e) {
            callCancelarLiberacao();
        }

        private void btnJuntarMesa_Click(object sender, EventArgs e) {
            callJuntarMesa();
        }

        private void btnListarMesas_Click(object sender, EventArgs e) {
            callListarMesas();
        }

        private void btnMenuAdministrativo_Click(object sender, EventArgs e) {
            callTefMenuAdministrativo();
        }

        private void btnContingencia_Click(object sender, EventArgs e) {
            // Contingency-mode button; the called method runs the sale screen action before
            // closing, unlike most others here.
            callModoContingencia();
        }

        private void btnLeituraQRCode_Click(object sender, EventArgs e) {
            callHabilitaLeituraQRCode();
        }

        /// <summary>
        /// Paging buttons call the same navigation as the Oem5 and Oem6 shortcuts and keep the
        /// window open.
        /// </summary>
        private void btnProximo_Click(object sender, EventArgs e) => callProximo();

        private void btnVoltar_Click(object sender, EventArgs e) => callVoltar();

        private void btnLimpar_Click(object sender, EventArgs e) {
            callLimpar();
        }

        private void btnGravar_Click(object sender, EventArgs e) {
            callGravar();
        }

        /// <summary>
        /// Uses callClose, so closing by button resets the main screen's result just as Escape
        /// does.
        /// </summary>
        private void btnFechar_Click(object sender, EventArgs e) {
            callClose();
        }

        private void btnObservacao_Click(object sender, EventArgs e) {
            callObservacao();
        }

        private void btnSearchMovimentos_Click(object sender, EventArgs e) {
            callSearchMovimentos();
        }

        private void btnConferenciaMesa_Cancela_Click(object sender, EventArgs e) {
            callCancelarConferenciaMesa();
        }

        private void btnMovimentoAnterior_Click(object sender, EventArgs e) {
            callMovimentoAnterior();
        }

        private void btnProximoMovimento_Click(object sender, EventArgs e) {
            callProximoMovimento();
        }

        private void btnReimprimirTef_Click(object sender, EventArgs e) {
            callReimprimirTef();
        }

        /// <summary>
        /// Payment button opens the other payment forms via callOutrasFormas.
        /// </summary>
        private void BtnPagamento_Click(object sender, EventArgs e) {
            callOutrasFormas();
        }

        private void BtnCancelarItem_Click(object sender, EventArgs e) {
            callCancelarItem();
        }

        private void BtnBuscaCliente_Click(object sender, EventArgs e) {
            callBuscaCliente();
        }

        private void BtnOutrasOpcoes_Click(object sender, EventArgs e) {
            // Reopening through the sale screen happens after this instance is closed.
            callOutrasOpcoes();
        }

        /// <summary>
        /// Importing movement products has no keyboard shortcut; the button or the search grid
        /// reaches it.
        /// </summary>
        private void btnImportarProdutosMovimento_Click(object sender, EventArgs e) => callImportarProdutosMovimento();

        private void btnRecalcularImpostos_Click(object sender, EventArgs e) => callRecalcularImpostos();

        private void btnAssociarComanda_Click(object sender, EventArgs e) => callAssociarComanda();

        private void btnGerenciarDelivery_Click(object sender, EventArgs e) => callMonitorDelivery();

        private void btnDelivery_Click(object sender, EventArgs e) => callDelivery();

        private void btnNfseImprimir_Click(object sender, EventArgs e) => callPrintNfse();

        private void btnNfseCancelar_Click(object sender, EventArgs e) => callCancelaNfse();

        private void btnCancelarComissao_Click(object sender, EventArgs e) => callCancelarComissao();

        private void btnAlterarComissao_Click(object sender, EventArgs e) => callAlterarComissao();

        /// <summary>
        /// Direct page buttons go through setPagina, the single place that updates paginaExib.
        /// </summary>
        private void btnPagina1_Click(object sender, EventArgs e) => setPagina(PAGINA.PAG1);

        private void btnPagina2_Click(object sender, EventArgs e) => setPagina(PAGINA.PAG2);

        private void btnPagina3_Click(object sender, EventArgs e) => setPagina(PAGINA.PAG3);

        private void btnPagina4_Click(object sender, EventArgs e) => setPagina(PAGINA.Pag4);

        private void btnFrete_Click(object sender, EventArgs e) => callFrete();

        private void btnCancelarMesa_Click(object sender, EventArgs e) => callCancelarMesa();

        private void btnEfetivar_Click(object sender, EventArgs e) => callEfetivar();

        /// <summary>
        /// Wired as an ItemClick handler but forwards like the Click handlers around it.
        /// </summary>
        private void btnImprimirCarne_ItemClick(object sender, EventArgs e) => callImprimirCarne();

        private void btnSelecionarContato_Click(object sender, EventArgs e) => callClienteContato();
        /// <summary>
        /// Ordering products and searching orders have no shortcut in the key handler; only these
        /// buttons and the search grid reach them.
        /// </summary>
        private void btnEncomenda_Click(object sender, EventArgs e) => callEncomendarProdutos();
        private void btnBuscarEncomendas_Click(object sender, EventArgs e) => callBuscarEncomendas();
        private void btnEnviarEmail_Click(object sender, EventArgs e) => callEnviarEmail();

        private void btnClonarMovimento_Click(object sender, EventArgs e) => callClonarMovimento();

        private void btnFotoMovimento_Click(object sender, EventArgs e) => callFotoMovimento();

        private void btnImprimirDav_Click(object sender, EventArgs e) => callImprimirDav();

        private void btnInformarVendedor2_Click(object sender, EventArgs e) => callInformarVendedor2();

        private void btnInformarClienteComissionado_Click(object sender, EventArgs e) => callInformarClienteComissionado();

        private void btnInformarClienteComissionado2_Click(object sender, EventArgs e) => callInformarClienteComissionado2();

        private void btnNFe_Click(object sender, EventArgs e) => callNfe();

        private void btnNFeExportar_Click(object sender, EventArgs e) => callExportarNfe();

        private void btnNFeCancela_Click(object sender, EventArgs e) => callCancelaNfe();

        private void btnVoltarAutoatendimento_Click(object sender, EventArgs e) => callVoltarAutoatendimento();

        private void btnAnaliseDeLucratividade_Click(object sender, EventArgs e) => callAnaliseDeLucratividade();

        private void btnAcertoDataEmprestimo_Click(object sender, EventArgs e) => callAcertoDataEmprestimo();

        // funcoes sao selecionar Exibir Liberar ou Cancelar Liberar

        private void selectButtonLiberar() {
            // Both release buttons are collapsed first, so if the operation does not ask for
            // release or the movement is already effected, neither is shown.
            this.btnCancelarLiberar.Visibility = Visibility.Collapsed;
            this.btnLiberar.Visibility = Visibility.Collapsed;
            // Worked cases: Liberar_Movimento 0, 1 or 3 shows only btnLiberar; 2 shows only
            // btnCancelarLiberar; any other value leaves both hidden.
            if (v.selObject.Operacao.Solicita_Liberar_Movimento && !v.selObject.Efetivado &&
                (v.selObject.Liberar_Movimento.Equals(1) || v.selObject.Liberar_Movimento.Equals(3) || v.selObject.Liberar_Movimento.Equals(0))) {
                this.btnLiberar.Visibility = Visibility.Visible;
                this.btnCancelarLiberar.Visibility = Visibility.Collapsed;
            }
            else if (v.selObject.Operacao.Solicita_Liberar_Movimento && !v.selObject.Efetivado &&
                     (v.selObject.Liberar_Movimento.Equals(2))) {
                // The cancel-release button only appears under the same two conditions as the
                // release button, with the value exactly 2.
                this.btnCancelarLiberar.Visibility = Visibility.Visible;
                this.btnLiberar.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Like most forwarding methods below, closes this window before calling into v, so
        /// whatever the sale screen does next runs with this window gone.
        /// </summary>
        public void saiDaVenda() {
            this.Close();
            v.callEscape();
        }

        public void callSearchSeq() {
            this.Close();
            v.callSearchSeq();
        }

        public void callEntradaCaixa() {
            this.Close();
            // Cash entry, withdrawal and drawer opening pass the logged-in user to the sale
            // screen.
            v.callEntradaCaixa(Login.get.User);
        }

        public void callRetiradaCaixa() {
            this.Close();
            v.callRetiradaCaixa(Login.get.User);
        }

        public void callContingencia() {
            this.Close();
            v.callContingencia();
        }

        public void callRelatorioCaixaAberto() {
            this.Close();
            v.callRelatorioCaixaAberto();
        }

        public void callRelatoriosGerenciais() {
            this.Close();
            v.callRelatoriosGerenciais();
        }

        public void callAbreGaveta() {
            this.Close();
            v.callAbreGaveta(Login.get.User);
        }

        public void callLiberaVenda() {
            this.Close();
            v.callLiberaVenda();
        }

        public void callDescontoAcrescimo(bool descontoNoItem = false) {
            this.Close();
            v.callDescontoAcrescimo(descontoNoItem);
        }

        public void callQtde() {
            this.Close();
            v.callQtde();
        }

        public void callTicket() {
            this.Close();
            // Ticket printing is requested with true.
            v.callTicket(true);
        }

        public void callNFCe() {
            this.Close();
            // NFCe and NFe share v.callNf and differ only in the Movimento_NFe.MODELO passed.
            v.callNf(Movimento_NFe.MODELO.NFCe);
        }

        public void callExportarNFCe() {
            this.Close();
            v.callExportarNFCe();
        }

        public void callCancelaNFCe() {
            this.Close();
            v.callCancelaNFCe();
        }

        public void callCfe() {
            this.Close();
            // CFe issuing passes false to the sale screen.
            v.callCFe(false);
        }

        public void callExportarCfe() {
            this.Close();
            v.callExportarCfe();
        }

        public void callCancelaCfe() {
            this.Close();
            v.callCancelaCfe();
        }

        public void callTroca() {
            this.Close();
            v.callTroca();
        }

        public void callInformaVendedor() {
            this.Close();
            v.callInformaVendedor();
        }

        public void callTrocaTabela() {
            this.Close();
            v.callTrocaTabela();
        }

        public void callCarneRapido() {
            this.Close();
            v.callCarneRapido();
        }

        public void callCancelarLiberacao() {
            this.Close();
            // After the sale screen changes the release state, selectButtonLiberar rereads
            // v.selObject and resets the visibility of both release buttons.
            v.callCancelarLiberacao();
            selectButtonLiberar();
        }

        public void callLiberarMovimento() {
            this.Close();
            v.callLiberarMovimento();
            // Same recompute as callCancelarLiberacao, after the movement is released.
            selectButtonLiberar();
        }

        public void callConsultaProduto() {
            this.Close();
            // Product consultation maps to the sale screen's product search.
            v.callSearchProduto();
        }

        public void callTotem() {
            this.Close();
            v.callTotem();
        }

        public void callAlteraComposicao() {
            this.Close();
            v.callAlteraComposicao();
        }

        public void callTrocaOperacao() {
            this.Close();
            v.callTrocaOperacao();
        }

        public void callTransformaOrcamentoVenda() {
            this.Close();
            v.callTransformaOrcamentoVenda();
        }

        public void callTransformaReservaVenda() {
            this.Close();
            v.callTransformaReservaVenda();
        }

        public void callCalcPromocao() {
            this.Close();
            v.callCalcPromocao();
        }

        public void callDesefetivar() {
            this.Close();
            // Goes through the confirming variant on the sale screen, not a direct undo.
            v.callDesefetivaWithConfirm();
        }

        public void callJuntarMesa() {
            this.Close();
            // Joining tables is requested with false.
            v.callJuntarMesa(false);
        }

        public void callListarMesas() {
            this.Close();
            v.callListarMesas("");
        }

        public void callTefMenuAdministrativo() {
            this.Close();
            v.callTefMenuAdministrativo();
        }

        public void callModoContingencia() {
            // Reversed order: the sale screen turns on contingency mode while this window is still
            // open, and only then is the window closed.
            v.callModoContingencia();
            this.Close();
        }

        public void callHabilitaLeituraQRCode() {
            this.Close();
            v.callHabilitaLeituraQRCode(false);
        }

        public void callGravar() {
            this.Close();
            // Saving is requested with true.
            v.callGravar(true);
        }

        public void callClose() {
            // The only close path that resets the main screen's result; other actions close and
            // leave the result to the sale screen call that follows.
            v.principal.setResult(string.Empty);
            this.Close();
        }

        public void callLimpar() {
            this.Close();
            v.callLimpar();
        }

        public void callNfe() {
            this.Close();
            v.callNf(Movimento_NFe.MODELO.NFe);
        }

        public void callExportarNfe() {
            this.Close();
            v.callExportarNfe();
        }

        public void callCancelaNfe() {
            this.Close();
            v.callCancelaNfe();
        }

        public void callAnaliseDeLucratividade() {
            this.Close();
            v.callAnaliseDeLucratividade();
        }

        public void callAcertoDataEmprestimo() {
            this.Close();
            v.callAcertoDataEmprestimo();
        }

        /// <summary>
        /// Hides all four tile groups; setPagina uses it to ensure only one is shown, and
        /// setCollapsedBotoes uses it to clear the pages during a search.
        /// </summary>
        private void resetPaginas() {
            this.tileGroup1.Visibility = Visibility.Collapsed;
            this.tileGroup2.Visibility = Visibility.Collapsed;
            this.tileGroup3.Visibility = Visibility.Collapsed;
            this.tileGroup4.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Moves one page forward and stops at the last: PAG1 goes to PAG2, PAG2 to PAG3, and PAG3
        /// or Pag4 both end on Pag4.
        /// </summary>
        private void callProximo() {
            if (this.paginaExib.Equals(PAGINA.PAG1)) {
                setPagina(PAGINA.PAG2);
            }
            else if (this.paginaExib.Equals(PAGINA.PAG2)) {
                setPagina(PAGINA.PAG3);
            }
            else if (this.paginaExib.Equals(PAGINA.PAG3) || this.paginaExib.Equals(PAGINA.Pag4)) {
                setPagina(PAGINA.Pag4);
            }
        }

        /// <summary>
        /// Moves one page back and stops at the first: Pag4 goes to PAG3, PAG3 to PAG2, and PAG2 or
        /// PAG1 both end on PAG1.
        /// </summary>
        private void callVoltar() {
            if (this.paginaExib.Equals(PAGINA.PAG1) || this.paginaExib.Equals(PAGINA.PAG2)) {
                setPagina(PAGINA.PAG1);
            }
            else if (this.paginaExib.Equals(PAGINA.PAG3)) {
                setPagina(PAGINA.PAG2);
            }
            else if (this.paginaExib.Equals(PAGINA.Pag4)) {
                setPagina(PAGINA.PAG3);
            }
        }

        private void setPagina(PAGINA pagina) {
            // Collapsing first means the previous page never stays visible next to the new one.
            this.resetPaginas();
            // Each branch shows one group and records it; a value outside the four enum members
            // would leave all groups collapsed and paginaExib unchanged.
            if (pagina.Equals(PAGINA.PAG1)) {
                this.tileGroup1.Visibility = Visibility.Visible;
                this.paginaExib = PAGINA.PAG1;
            }
            else if (pagina.Equals(PAGINA.PAG2)) {
                this.tileGroup2.Visibility = Visibility.Visible;
                this.paginaExib = PAGINA.PAG2;
            }
            else if (pagina.Equals(PAGINA.PAG3)) {
                this.tileGroup3.Visibility = Visibility.Visible;
                this.paginaExib = PAGINA.PAG3;
            }
            else if (pagina.Equals(PAGINA.Pag4)) {
                this.tileGroup4.Visibility = Visibility.Visible;
                this.paginaExib = PAGINA.Pag4;
            }
        }

        public void callObservacao() {
            this.Close();
            // Observation entry goes to the sale screen's CPF request view, called with true.
            v.callSolicitaCpfUI(true);
        }

        public void callSearchMovimentos() {
            this.Close();
            v.callBuscaMovimento();
        }

        public void callOutrasFormas() {
            this.Close();
            v.callRecebimento();
        }

        public void callCancelarItem() {
            this.Close();
            // Item cancelling calls v.cancelaItem(true).
            v.cancelaItem(true);
        }

        public void callBuscaCliente() {
            this.Close();
            v.callBuscaCliente();
        }

        public void callOutrasOpcoes() {
            this.Close();
            // Closes this instance and asks the sale screen to open the other-options view again.
            v.callOutrasOpcoes();
        }

        public void callCancelarConferenciaMesa() {
            this.Close();
            // Cancelling table checking maps to v.callCancelaModoRecebimento.
            v.callCancelaModoRecebimento();
        }

        public void callMovimentoAnterior() {
            this.Close();
            // Previous and next movement load directly on the sale screen after this window
            // closes.
            v.loadMovimentoAnterior();
        }

        public void callProximoMovimento() {
            this.Close();
            v.loadProximoMovimento();
        }

        public void callReimprimirTef() {
            this.Close();
            v.callReimprimirTef();
        }

        public void callImportarProdutosMovimento() {
            this.Close();
            this.v.callImportarProdutosMovimento();
        }

        public void callRecalcularImpostos() {
            this.Close();
            this.v.callRecalcularImpostos();
        }

        public void callAssociarComanda() {
            this.Close();
            this.v.callAssociarComanda();
        }

        public void callMonitorDelivery() {
            this.Close();
            this.v.callMonitorDelivery();
        }

        public void callDelivery() {
            this.Close();
            this.v.callDelivery();
        }

        public void callPrintNfse() {
            this.Close();
            this.v.callPrintNfse();
        }

        public void callCancelaNfse() {
            this.Close();
            this.v.callCancelaNfse();
        }

        public void callAlterarComissao() {
            this.Close();
            this.v.callAlterarComissao();
        }

        public void callCancelarComissao() {
            this.Close();
            this.v.callCancelarComissao();
        }

        public void callFrete() {
            this.Close();
            this.v.callFrete();
        }

        public void callCancelarMesa() {
            this.Close();
            this.v.callCancelarMesa();
        }

        public void callEfetivar() {
            this.Close();
            this.v.callEfetivar();
        }

        public void callImprimirCarne() {
            this.Close();
            this.v.callImprimirCarne();
        }

        public void callClienteContato() {
            this.Close();
            this.v.callClienteContato();
        }

        public void callEncomendarProdutos() {
            this.Close();
            this.v.callEncomendarProdutos();
        }

        public void callBuscarEncomendas() {
            this.Close();
            this.v.callBuscarEncomendas();
        }

        public void callEnviarEmail() {
            this.Close();
            this.v.callEnviarEmail();
        }

        public void callClonarMovimento() {
            this.Close();
            this.v.callClonarMovimento();
        }

        public void callFotoMovimento() {
            this.Close();
            this.v.callFotoMovimento();
        }

        public void callImprimirDav() {
            this.Close();
            this.v.callImprimirDav();
        }

        public void callInformarVendedor2() {
            this.Close();
            this.v.callInformaVendedor2();
        }

        public void callInformarClienteComissionado() {
            this.Close();
            this.v.callInformarClienteComissionado();
        }

        public void callInformarClienteComissionado2() {
            this.Close();
            this.v.callInformarClienteComissionado2();
        }

        public void callVoltarAutoatendimento() {
            this.Close();
            // Returning to self-service toggles that mode on the sale screen, so the same call
            // also switches it the other way.
            this.v.toggleAutoatendimento();
        }

        public void callObsProduto() {
            this.Close();
            this.v.callObsProduto();
        }

        /// <summary>
        /// Reached only from btnSorteio and the search grid; there is no keyboard shortcut for it.
        /// </summary>
        public void callBuscaSorteio() {
            this.Close();
            this.v.callBuscaSorteio();
        }

        public void callImprimirDavNfse() {
            this.Close();
            // Prints the DAV with the named argument isNfse set to true, while callImprimirDav
            // uses the sale screen's default.
            this.v.callImprimirDav(isNfse: true);
        }

        /// <summary>
        ///     SETA OS PAINEIS PARA VISIBLE QUANDO A BUSCA E LIMPA
        /// </summary>
        private void setVisibleBotoes() {

            // PAGINA ATUAL VISIBLE
            if (this.paginaExib.Equals(PAGINA.PAG1))
                this.tileGroup1.Visibility = Visibility.Visible;

            else if (this.paginaExib.Equals(PAGINA.PAG2))
                this.tileGroup2.Visibility = Visibility.Visible;

            else if (this.paginaExib.Equals(PAGINA.PAG3))
                this.tileGroup3.Visibility = Visibility.Visible;

            else if (this.paginaExib.Equals(PAGINA.Pag4))
                this.tileGroup4.Visibility = Visibility.Visible;

            // BOTOES DE NAVEGACAO VISIBLE
            this.btnPagina1.Visibility = Visibility.Visible;
            // The navigation buttons come back together with the current page, undoing
            // setCollapsedBotoes after the search box is emptied.
            this.btnPagina2.Visibility = Visibility.Visible;
            this.btnPagina3.Visibility = Visibility.Visible;
            this.btnPagina4.Visibility = Visibility.Visible;
            this.btnProximo.Visibility = Visibility.Visible;
            this.btnVoltar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides every page and navigation button so only the search grid shows; paginaExib is left
        /// as is, which lets setVisibleBotoes return to the same page afterwards.
        /// </summary>
        private void setCollapsedBotoes() {
            resetPaginas();
            this.btnPagina1.Visibility = Visibility.Collapsed;
            this.btnPagina2.Visibility = Visibility.Collapsed;
            this.btnPagina3.Visibility = Visibility.Collapsed;
            this.btnPagina4.Visibility = Visibility.Collapsed;
            this.btnProximo.Visibility = Visibility.Collapsed;
            this.btnVoltar.Visibility = Visibility.Collapsed;
        }

        private void txtBuscarBotao_KeyUp(object sender, KeyEventArgs e) {
            // && binds tighter than ||, so the grid is shown whenever the box has text, or when
            // Return is pressed on an empty box; any other key on an empty box takes the else
            // branch.
            if (txtBuscarBotao.getStringValue().isNotEmpty() || e.Key.Equals(Key.Return) && txtBuscarBotao.getStringValue().isEmpty()) {
                // The pages are hidden before the grid appears so the two views never overlap.
                setCollapsedBotoes();
                this.gridBotoes.Visibility = Visibility.Visible;
                // Both the description and the typed text are lowercased and passed through
                // toNFeRemoveEspeciais before Contains, so matching ignores case and whatever that
                // helper strips; the filter runs on Descricao while the list itself only holds
                // items with a non-empty DescricaoFuncao.
                this.gridBotoes.ItemsSource = listAllButtonItem
                                                .Where(i => i.Descricao.ToLower().toNFeRemoveEspeciais()
                                                  .Contains(txtBuscarBotao.getStringValue().ToLower().toNFeRemoveEspeciais())).ToList();
            }
            else if (txtBuscarBotao.getStringValue().isEmpty()) {
                // An emptied box hides the grid and restores the page that was showing before the
                // search.
                this.gridBotoes.Visibility = Visibility.Collapsed;
                setVisibleBotoes();
            }
        }

        /// <summary>
        /// Handled in the preview event so the Down key moves into the grid before the text box can
        /// react to it.
        /// </summary>
        private void txtBuscarBotao_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (this.gridBotoes.Visibility.Equals(Visibility.Visible) && e.Key.Equals(Key.Down)) {
                // Down enters the grid on its first row and is marked handled.
                this.gridBotoes.selectFirstItem();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reacts only while the grid is visible; every key-up there is marked handled so it does
        /// not reach the window's shortcut handler.
        /// </summary>
        private void gridBotoes_KeyUp(object sender, KeyEventArgs e) {
            if (this.gridBotoes.Visibility.Equals(Visibility.Visible)) {
                e.Handled = true;
                // Enter runs the selected item's action through invokeFuncaoBotao, the same path
                // as a double-click.
                if (e.Key.Equals(Key.Return))
                    this.invokeFuncaoBotao(this.gridBotoes.getSelectedItem<ButtonItem>());

                else if (e.Key.Equals(Key.Up) && this.tableViewGridBotoes.FocusedRowHandle.isZero() && firstRow) {
                    firstRow = false;
                    txtBuscarBotao.focusAndSelectAll();
                }
                else if (e.Key.Equals(Key.Up) && this.tableViewGridBotoes.FocusedRowHandle.isZero()) {
                    firstRow = true;
                }
                else {
                    // Any other key clears the flag, so the next Up on row 0 starts the count
                    // again.
                    firstRow = false;
                }
            }
        }

        private void tableViewGridBotoes_RowDoubleClick(object sender, RowDoubleClickEventArgs e) {
            e.Handled = true;
            // Double-click runs the same action as pressing Enter on the row.
            this.invokeFuncaoBotao(this.gridBotoes.getSelectedItem<ButtonItem>());
        }

        /// <summary>
        ///     CHAMA (INVOCA) METODO SELECIONADO (DOUBLE CLICK ou ENTER)
        /// </summary>
        private void invokeFuncaoBotao(ButtonItem buttonItem) {
            // GetMethod(string) finds only public members, which is why the call* targets are
            // public; the link to ButtonItem is the method name as a string, so renaming such a
            // method requires the matching DescricaoFuncao to change too.
            MethodInfo method = typeof(OutrasOpcoes).GetMethod(buttonItem.DescricaoFuncao);

            // OS METODOS DE DESCONTO E ACRESCIMO ESTão COM O PARAMETRO OBRIGATORIO
            if (ButtonItem.DescontoAcrescimoItem.Codigo.Equals(buttonItem.Codigo))
                method.Invoke(this, new object[] { true });
            else if (ButtonItem.DescontoAcrescimoVenda.Codigo.Equals(buttonItem.Codigo))
                method.Invoke(this, new object[] { false });

            // DEMAIS METODOS INVOKE SEM PARAMETROS
            else
                method.Invoke(this, null);

        }

        private void btnObsProduto_Click(object sender, EventArgs e) => callObsProduto();

        /// <summary>
        /// The raffle button forwards to the sale screen's raffle search through callBuscaSorteio.
        /// </summary>
        private void btnSorteio_Click(object sender, EventArgs e) => callBuscaSorteio();

        /// <summary>
        /// Prints the DAV in its NFSe form via callImprimirDavNfse; no shortcut exists for it.
        /// </summary>
        private void btnImprimirDavNfse_Click(object sender, EventArgs e) => callImprimirDavNfse();

    }
}
