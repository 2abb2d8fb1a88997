/*
 * Drives a window that builds and manages one adjustment or complementary NF-e movement, either
 * inbound or outbound, chosen when the window is constructed. That direction fixes the title
 * suffix, the allowed operation types, the product movement type, the document type of new
 * movements and which desefetivar and financial routines run. Every handler reads and mutates the
 * shared selMovimento, and the fill methods copy its state onto the controls. Products enter
 * through XML import, either from a picked file or from another movement's authorized model 55
 * invoice. The usual sequence is to save through MovimentoBLL.saveTransaction, then effectuate,
 * then run the NF-e actions; most NF-e actions require a sequence to be shown first. Most failures
 * are shown as text in bStatus instead of being rethrown.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BLL;
using BLL.Configs;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Models.Input.PedidoInputModels;
using MibeVio.CRM;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.Configuracoes.SaidasUIs;
using MibeVio.Estoque.EntradaUIs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Util.Exceptions;
using Util.Extensions;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

#endregion

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class NotaAjusteComplementarUI : ThemedWindow
    {
        /// <summary>
        /// Direction set once by the constructor. It decides the title, the operation type filter,
        /// the product movement type, the Tipo and document type of new movements, the desefetivar
        /// branch and which financial dialog opens.
        /// </summary>
        private Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator
            tipoEntradaSaida;

        /// <summary>
        /// Passed to the XML import dialog so imported items are recorded as entry or exit lines to
        /// match the window's direction.
        /// </summary>
        private Movimento_Produto.TIPO tipoMovimentoProduto;
        /// <summary>
        /// Starts as an empty Movimento so the fill methods have an object to read before clearForm
        /// or fillForm runs. clearForm, the sequence search, saving and the NF-e send dialogs each
        /// replace it with a new instance.
        /// </summary>
        private Movimento selMovimento = new Movimento();
        /// <summary>
        /// Operation types allowed in this window, computed from the direction; callSearchOperacao
        /// passes the list to the operation search dialog to restrict its results.
        /// </summary>
        private List<string> listTipoOperacaoParaFiltro = new List<string>();

        /// <summary>
        /// Kept between searches: it is handed to BuscarMovimentoUI as its starting state and
        /// replaced by whatever movement the user picks there.
        /// </summary>
        private BuscaMovimentoViewModel movimentoViewNFeToImportXML =
            new BuscaMovimentoViewModel();

        /// <summary>
        /// Opens the window for a new movement. Direction-dependent fields are set before
        /// clearForm, because clearForm reads tipoEntradaSaida to build the blank movement's Tipo
        /// and document type.
        /// </summary>
        public NotaAjusteComplementarUI(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
            .OperacaoTipoEntradaSaidaEnumerator tipoOperacaoSaidaouEntrada)
        {
            InitializeComponent();

            // Permission to open this screen is checked before any state is prepared.
            PermissionValidatorBLL.valPermissao(Tela.AjusteComplementar,
                Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator
                    .Permitir);

            tipoEntradaSaida = tipoOperacaoSaidaouEntrada;
            // Appends "entrada" or "saída" to the designer title, so the window title shows which
            // direction it edits.
            this.Title += tipoEntradaSaida
                .Equals(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                    .OperacaoTipoEntradaSaidaEnumerator.Entrada)
                ? "entrada"
                : "saída";
            listTipoOperacaoParaFiltro = tipoEntradaSaida
                .Equals(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                    .OperacaoTipoEntradaSaidaEnumerator.Entrada)
                ? Operacao.getTipoNFeAjusteComplementarEntrada()
                : Operacao.getTipoNFeAjusteComplementarSaida();

            tipoMovimentoProduto = tipoEntradaSaida
                .Equals(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                    .OperacaoTipoEntradaSaidaEnumerator.Entrada)
                ? Movimento_Produto.TIPO.Entrada
                : Movimento_Produto.TIPO.Saida;

            // Builds a blank movement for the current branch and resets every control; this must
            // come after tipoEntradaSaida is assigned.
            clearForm();
        }

        /// <summary>
        /// Opens the window on an existing movement. Unlike the other constructor it does not call
        /// clearForm, so branch and freight defaults are not applied; the movement is shown as it
        /// was given.
        /// </summary>
        public NotaAjusteComplementarUI(Movimento movimento,
            Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                .OperacaoTipoEntradaSaidaEnumerator tipoOperacaoSaidaouEntrada)
        {
            InitializeComponent();

            PermissionValidatorBLL.valPermissao(Tela.AjusteComplementar,
                Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator
                    .Permitir);

            // Assigned before fillForm because the fill methods read selMovimento, not fillForm's
            // parameter.
            selMovimento = movimento;
            tipoEntradaSaida = tipoOperacaoSaidaouEntrada;

            this.Title += tipoEntradaSaida
                .Equals(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                    .OperacaoTipoEntradaSaidaEnumerator.Entrada)
                ? "entrada"
                : "saída";

            listTipoOperacaoParaFiltro = tipoEntradaSaida
                .Equals(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                    .OperacaoTipoEntradaSaidaEnumerator.Entrada)
                ? Operacao.getTipoNFeAjusteComplementarEntrada()
                : Operacao.getTipoNFeAjusteComplementarSaida();

            tipoMovimentoProduto = tipoEntradaSaida
                .Equals(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                    .OperacaoTipoEntradaSaidaEnumerator.Entrada)
                ? Movimento_Produto.TIPO.Entrada
                : Movimento_Produto.TIPO.Saida;

            // Shows sequence, Ide, save machine data and date from the movement, then refreshes
            // the operation, client, vendor, products, status icons and NF-e panel.
            fillForm(movimento);
        }

        #region Produtos

        #region Import Xml

        /// <summary>
        /// Ribbon command that starts an import with no preloaded XML, so the import dialog starts
        /// empty.
        /// </summary>
        private void biImportProdutosXML_ItemClick(object sender, ItemClickEventArgs e)
        {
            importarProdutosXML();
        }

        /// <summary>
        /// Imports products into the current movement. An empty xml opens the dialog blank, and
        /// carregarXMLFromMovimento passes a full invoice XML instead. The movement is first
        /// checked for room for another referenced note. On OK, the reference, items, grid, totals
        /// and observation are updated in that order.
        /// </summary>
        private void importarProdutosXML(string xml = "")
        {
            try
            {
                bStatus.Content = string.Empty;

                #region validacoes

                // Throws when no more referenced notes may be added, so the import dialog never
                // opens in that case.
                MovimentoBLL.isValidAdicionarMaisNotasReferenciadas(selMovimento);

                #endregion
 
                // The trailing true and the direction-specific product movement type configure the
                // dialog for this adjustment/complement window.
                using (var ui = new SaidaUI_ImportXML(selMovimento, tipoMovimentoProduto, xml, true))
                {
                    ui.ShowDialog();

                    if (ui.DialogResult.Value)
                    {
                        #region DocumentoReferenciado

                        // Only the first referenced document returned by the dialog is registered,
                        // even when there are several.
                        if (ui.selObj.DocumentosReferenciados.isNotEmpty())
                            MovimentoBLL.addDocumentoReferenciado(selMovimento,
                                ui.selObj.DocumentosReferenciados.FirstOrDefault());

                        #endregion

                        // Items are copied into the movement before the grid refresh so the
                        // refreshed list and totals include them.
                        selMovimento.copyItensXml(ui.selObj);

                        fillListProdutos();

                        // The observation text is rebuilt after the items and reference are in
                        // place.
                        MovimentoBLL.criarObservacaoNFeAjusteEComplementar(selMovimento);
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        /// <summary>
        /// Rebinds the grid to the movement's adjustment/complement product list and refreshes it.
        /// It then selects the last row, which puts newly imported items in view, and recalculates
        /// totals. Called after every change to products or effectuation state.
        /// </summary>
        private void fillListProdutos()
        {
            gridControl.ItemsSource =
                selMovimento.ProdutosOnlyEntradaSaidaAjusteComplementar;
            gridControl.RefreshData();
            gridControl.View.MoveLastRow();
            calcTotalNota();
        }

        /// <summary>
        /// Recalculates the movement's totals and shows Total_Final with the "n" format, for
        /// example 1234.5 shown as "1,234.50" under an en-US culture.
        /// </summary>
        private void calcTotalNota()
        {
            selMovimento.calcTotais();

            lblTotal_Final.Label = selMovimento.Total_Final.ToString("n");

            // Counts the full Produtos collection, not the filtered grid list, so any product on
            // the movement locks the operation field.
            txtOperacao.IsEnabled =
                selMovimento.Produtos.Count.isZero(); //se não tem produtos, habilita, caso contrário, inverte
        }

        #endregion

        #endregion

        #region Cliente

        //lookup clientes
        private void editCliente_Click(object sender, RoutedEventArgs e)
        {
            // Opens the edit dialog for the client already chosen on the movement.
            callEditCliente();
        }

        /// <summary>
        /// Requires a client to be selected. After the edit dialog closes, the client is reloaded
        /// and re-applied to the movement, the access is logged and the fields are refreshed.
        /// </summary>
        private void callEditCliente()
        {
            try
            {
                #region validacoes

                // An empty client Ide means no client was chosen, so the dialog is not opened.
                if (selMovimento.Cli_For.Ide.isEmpty()) throw new ExceptionFP("Selecione um cliente");

                #endregion

                // The dialog receives a fresh copy of the client loaded by Ide, not the instance
                // held by the movement.
                using (var ui = new ClienteUI(Cli_ForBLL.get(selMovimento.Cli_For.Ide, false)))
                    ui.ShowDialog();

                #region atualiza dados cliente

                // Reloaded after the dialog closes, whatever its result, so edits saved inside the
                // dialog reach the movement.
                var objCliente = Cli_ForBLL.get(selMovimento.Cli_For.Ide, false);
                // The four false flags are passed unchanged to the client change logic; only the
                // client reference and its derived data are updated here.
                MovimentoBLL.changeClienteMovimento(selMovimento, objCliente, false, false,
                    false, false);

                lblCliente__Nome.Label = selMovimento.Cli_For.Nome;

                #endregion

                // The access is logged under the Saida screen with the user's nickname, the client
                // Ide and the movement Ide.
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator
                        .Gravar,
                    $"Funcionário {Login.get.copyUser.Apelido} acessou a tela de edição dos dados do cliente: {selMovimento.Cli_For.Ide} no movimento: {selMovimento.Ide}",
                    Tela.Saida, selMovimento.Ide);

                fillCliente();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the client dialog in creation mode, then places its selectedObject on the
        /// movement. This happens whether or not the dialog was confirmed.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var ui = new ClienteUI(true))
                {
                    ui.ShowDialog()
                        ;

                    var cliente = ui.selectedObject;
                    MovimentoBLL.changeClienteMovimento(selMovimento, cliente, false, false,
                        false,
                        false);
                    fillCliente();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            // Opens the client search prefilled with whatever text the field currently holds.
            callClienteSearch(txtCliente.getStringValue());
        }

        private void txtCliente_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Down arrow opens the client search, using the typed text as the starting filter.
            if (e.Key.Equals(Key.Down)) callClienteSearch(txtCliente.getStringValue());
        }

        /// <summary>
        /// Loads the client by the numeric code typed in the field and shows it; this handler has
        /// no try/catch, so a lookup failure is not routed to bStatus.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            selMovimento.Cli_For = Cli_ForBLL.get(txtCliente.getLongValue());
            fillCliente();
        }

        /// <summary>
        /// Client search restricted to the client type and the exits search configuration. The
        /// result is assigned unconditionally, so closing the dialog puts its selectedObject on the
        /// movement.
        /// </summary>
        private void callClienteSearch(string startFiltro)
        {
            using (var ui = new Cliente_SearchUI(startFiltro, Cli_For.TIPO.Cliente,
                Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, null, true))
            {
                // Owner is set so the search dialog opens centred on and above this window.
                ui.Owner = this;
                ui.ShowDialog();
                selMovimento.Cli_For = ui.selectedObject;
                fillCliente();
            }
        }

        /// <summary>
        /// emptyIfZero leaves the code box blank when the client code is 0, as on a new movement.
        /// </summary>
        private void fillCliente()
        {
            txtCliente.EditValue = selMovimento.Cli_For.Codigo.emptyIfZero();
            lblCliente__Nome.Label = selMovimento.Cli_For.Nome;
        }

        #endregion

        #region Operacao

        //lookup operacao
        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            // Opens the operation search prefilled with the typed code.
            callSearchOperacao(txtOperacao.getStringValue());
        }

        /// <summary>
        /// Operation search limited to the window's direction and to the adjustment/complement
        /// types in listTipoOperacaoParaFiltro. The selected object replaces the movement's
        /// operation without a dialog result check.
        /// </summary>
        private void callSearchOperacao(string filtro)
        {
            try
            {
                using (var ui = new OperacaoSearchUI(filtro,
                    tipoEntradaSaida.toStringDescription(),
                    "", false, listTipoOperacaoParaFiltro))
                {
                    ui.ShowDialog();

                    selMovimento.Operacao = ui.selectedObject;
                    fillOperacao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows the operation code, blank when zero, and its name.
        /// </summary>
        private void fillOperacao()
        {
            txtOperacao.EditValue = selMovimento.Operacao.Codigo.emptyIfZero();
            lblOperacao__Nome.Label = selMovimento.Operacao.Nome;
        }

        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down arrow opens the operation search with the typed text as filter.
            if (e.Key.Equals(Key.Down)) callSearchOperacao(txtOperacao.getStringValue());
        }

        /// <summary>
        /// Resolves a typed operation code when the field loses focus. A nonzero code that differs
        /// from the current one is checked against the user's allowed operations and loaded only
        /// among adjustment/complement types. Zero clears the operation, and an unchanged code does
        /// nothing, which avoids re-validating.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtOperacao.getIntValue().isNotZero())
                {
                    if (!txtOperacao.getIntValue().Equals(selMovimento.Operacao__Codigo))
                    {
                        // Rejects operations the logged user may not use before the movement is
                        // changed.
                        FuncionarioBLL.validOperacao(Login.get.User, txtOperacao.getIntValue());

                        // The type list is recomputed from the direction here; it matches the one
                        // held in listTipoOperacaoParaFiltro.
                        selMovimento.Operacao = OperacaoBLL.getByListTipo(
                            txtOperacao.getIntValue(),
                            Entity.Enumerators.ConfiguracaoEnumerators
                                .OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator
                                .Entrada.Equals(tipoEntradaSaida)
                                ? Operacao.getTipoNFeAjusteComplementarEntrada()
                                : Operacao.getTipoNFeAjusteComplementarSaida());
                        fillOperacao();
                    }
                }
                else
                {
                    // A blank or zero code resets the operation to an empty Operacao, so the label
                    // clears too.
                    selMovimento.Operacao = new Operacao();
                    fillOperacao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        /// <summary>
        /// Same Down-arrow search as the KeyUp handler, wired to the key-down event.
        /// </summary>
        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callClienteSearch(txtCliente.getStringValue());
        }

        private void biEmailNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            enviarEmailNFe();
        }

        /// <summary>
        /// Emails the NF-e only when a sequence is shown and the invoice is authorized; otherwise
        /// it reports why in bStatus. The NF-e panel is refreshed after the dialog closes.
        /// </summary>
        private void enviarEmailNFe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    #region validacoes

                    //seta o tipo de emissao NFE ou NFCE
                    selMovimento.setTipo_NFe_Emissao =
                        Movimento_NFe.MODELO.NFe;
                    // Only an authorized invoice can be emailed; any other situation becomes an
                    // ExceptionFP shown in bStatus.
                    if (selMovimento.Dados_NFe.isAutorizada())
                    {
                        var ui = new SaidaUI_Enviar_EmailNFe(selMovimento);
                        ui.ShowDialog();
                    }
                    else throw new ExceptionFP("Nota Fiscal deve estar Autorizada");

                    #endregion

                    fillDocFiscais();
                }
                else
                {
                    // An empty sequence label means the movement was never saved or loaded, so no
                    // NF-e action can run.
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                    return;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biPrintNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            printNFe();
        }

        /// <summary>
        /// Sends or prints depending on the invoice situation. The movement is validated,
        /// effectuated if needed, then either sent (no situation or pending) or printed (authorized
        /// or cancelled). Any other situation is reported as an error.
        /// </summary>
        private void printNFe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    #region validacoes

                    // Validated both before and after the model is set to NFe, so the second check
                    // sees the chosen model.
                    MovimentoBLL.validEnviaNFe(selMovimento);

                    //seta o tipo de emissao NFE ou NFCE
                    selMovimento.setTipo_NFe_Emissao =
                        Movimento_NFe.MODELO.NFe;
                    MovimentoBLL.validEnviaNFe(selMovimento);

                    #endregion

                    // efetivarMovimento reports its own errors in bStatus instead of throwing, so
                    // the second check is how a failed effectuation stops the flow.
                    if (selMovimento.isNotEfetivado()) efetivarMovimento();
                    if (selMovimento.isNotEfetivado()) return;

                    // An empty or pending situation opens the send dialog; otherwise the
                    // invoice is printed, which needs it authorized or cancelled.
                    if (selMovimento.Dados_NFe.NFe_Situacao.isEmpty() ||
                        selMovimento.Dados_NFe.isPendente())
                    {
                        #region enviar NFe 

                        // The send dialog works on the movement and hands back an updated one.
                        var ui = new SaidaUI_EnviarNFe(selMovimento, false);
                        ui.ShowDialog();
                        // Replaces the shared movement with the dialog's result so later actions
                        // see the new NF-e situation, number and key.
                        selMovimento = ui.selObject;
                        fillDocFiscais();

                        #endregion
                    }
                    else
                    {
                        #region Print

                        // Printing is allowed only for authorized or cancelled invoices; denied or
                        // voided numbers fall to the exception.
                        if (selMovimento.Dados_NFe.isAutorizada() ||
                            selMovimento.Dados_NFe.isCancelada())
                        {
                            var ui = new NFe_Print(selMovimento);
                            ui.ShowDialog();
                        }
                        else throw new ExceptionFP(
                            "Nota Fiscal deve estar Autorizada ou Cancelada para impressão");

                        #endregion
                    }
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                    return;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biEnviarNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            autorizarNFe();
        }

        /// <summary>
        /// Opens the send dialog directly, without checking the current situation, after validating
        /// and effectuating. The extra true argument is the only difference from the send call in
        /// printNFe.
        /// </summary>
        private void autorizarNFe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    #region validacoes

                    MovimentoBLL.validEnviaNFe(selMovimento);

                    //seta o tipo de emissao NFE ou NFCE
                    selMovimento.setTipo_NFe_Emissao =
                        Movimento_NFe.MODELO.NFe;

                    // Same effectuate-then-recheck pattern as printNFe: a failure leaves the
                    // movement not effectuated and the method returns silently after the status
                    // message.
                    if (selMovimento.isNotEfetivado()) efetivarMovimento();
                    if (selMovimento.isNotEfetivado()) return;

                    #endregion

                    var ui = new SaidaUI_EnviarNFe(selMovimento, false, true);
                    ui.ShowDialog();
                    // Takes the updated movement from the dialog before refreshing the NF-e panel.
                    selMovimento = ui.selObject;
                    fillDocFiscais();
                }
                else bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biPreVisualizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            preVisualizarNFe();
        }

        /// <summary>
        /// Opens the print preview after validation, without effectuating and without checking the
        /// invoice situation.
        /// </summary>
        private void preVisualizarNFe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    #region validacoes

                    MovimentoBLL.validEnviaNFe(selMovimento);

                    //seta o tipo de emissao NFE ou NFCE
                    selMovimento.setTipo_NFe_Emissao =
                        Movimento_NFe.MODELO.NFe;

                    #endregion

                    var ui = new NFe_Print(selMovimento);
                    ui.ShowDialog();
                }
                else bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #region Menu

        private void grbSequencia_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callSearchSequencia();
        }

        /// <summary>
        /// Loads a saved movement by sequence. The picked movement must be an adjustment or
        /// complement, checked before it replaces selMovimento. The sequence dialog's recalculation
        /// option comes from the exits configuration.
        /// </summary>
        public void callSearchSequencia()
        {
            bStatus.Content = string.Empty;

            try
            {
                var ui = new Venda_RapidaUI_Sequencia(
                    Venda_RapidaUI_Sequencia.TIPO_BUSCA_SEQUENCIA.MIBEVIO, null,
                    Saida_ConfigBLL.get().Recalcular_Produtos_Movimento) { Owner = this };
                // ShowDialog returns a nullable bool; only an explicit true loads the movement.
                if (ui.ShowDialog().Value)
                {
                    // Throws for movements of other kinds, leaving the current one untouched.
                    MovimentoBLL.isValidCarregarMovimentoTipoAjusteOuComplementar(ui.movimento);

                    selMovimento = ui.movimento;
                    fillForm(selMovimento);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Closes any splash screen still active, whether the load succeeded or threw.
                if (DXSplashScreen.IsActive) DXSplashScreen.Close();
            }
        }

        /// <summary>
        /// Copies header values from the parameter, but the fill methods it calls read
        /// selMovimento; callers must assign selMovimento to the same movement first. It ends by
        /// locking client and vendor when the movement cannot be edited.
        /// </summary>
        private void fillForm(Movimento movimento)
        {
            lblSequencia.Label = movimento.Sequencia.ToString();

            // Shows the record info group with Ide and the machine name and MAC it was saved from.
            InfoReg.IsVisible = true;
            biIde.Content = movimento.Ide.ToString();
            biMicro.Content = movimento.Save_Machine_Name;
            biMac.Content = movimento.Save_Machine_Mac;

            lblData.Label = movimento.Data.ToShortDateString();

            fillOperacao();
            fillCliente();
            fillVendedor();
            fillListProdutos();

            fillIconEfetivado();

            fillDocFiscais();

            fillIconEfetivado();

            bloqueiaCamposParaMovimentosNaoEditaveis();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e)
        {
            // Opens the vendor search prefilled with the typed code.
            callSearchFuncionario(txtVendedor.getStringValue());
        }

        /// <summary>
        /// Vendor search dialog; its selectedObject is put on the movement without checking the
        /// dialog result.
        /// </summary>
        private void callSearchFuncionario(string start_filtro)
        {
            try
            {
                using (var ui = new FuncionarioUI_Search(start_filtro, true,
                    FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO, false))
                {
                    ui.ShowDialog();

                    selMovimento.Vendedor = ui.selectedObject;
                    fillVendedor();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows vendor code, blank when zero, and name.
        /// </summary>
        private void fillVendedor()
        {
            txtVendedor.Text = selMovimento.Vendedor.Codigo.emptyIfZero();
            lblVendedor__Nome.Label = selMovimento.Vendedor.Nome;
        }

        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
        {
            // Validates the typed vendor when the field loses focus.
            verificaVendedor();
        }

        /// <summary>
        /// Loads the vendor by the typed code. An inactive vendor is replaced with an empty
        /// Funcionario and an error is raised so the message appears. The catch refreshes the
        /// fields again, so the textbox always ends up matching the movement.
        /// </summary>
        private void verificaVendedor()
        {
            try
            {
                selMovimento.Vendedor = FuncionarioBLL.get(txtVendedor.getIntValue());

                if (selMovimento.Vendedor.Inativo)
                {
                    selMovimento.Vendedor = new Funcionario();
                    fillVendedor();
                    throw new ExceptionFP("Funcionário informado está inativo");
                }

                fillVendedor();
            }
            catch (Exception ex)
            {
                fillVendedor();
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtVendedor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down arrow opens the vendor search.
            if (e.Key.Equals(Key.Down)) callSearchFuncionario(txtVendedor.getStringValue());
        }

        private void biGravar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Ribbon save; F2 runs the same saveForm.
            saveForm();
        }

        /// <summary>
        /// Saves the movement in one transaction after checking write permission, the referenced
        /// document and that the movement is not effectuated or merged. It then copies the
        /// operation type onto the movement and sets freight. The returned movement replaces
        /// selMovimento, the save is logged and the header, grid and icons are refreshed.
        /// </summary>
        private void saveForm()
        {
            try
            {
                bStatus.Content = "Aguarde, salvando...";
                // Lets the UI repaint so "Aguarde, salvando..." is visible before the blocking
                // save starts.
                App.DoEvents();

                #region permissoes

                //usuario pode Inserir ou Editar?
                PermissionValidatorBLL.valPermissao(Tela.AjusteComplementar,
                    Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator
                        .Gravar);

                #endregion

                #region Validacoes

                // An adjustment/complement must carry a valid referenced document before it can be
                // saved.
                MovimentoBLL.validDocumentoReferenciado(selMovimento);
                // Saving is refused once the movement is effectuated or merged.
                MovimentoBLL.validMovimentoEfetivadoOuMesclado(selMovimento, false);

                // Tipo_Operacao is taken from the chosen operation at each save, so changing the
                // operation changes it too.
                selMovimento.Tipo_Operacao = selMovimento.Operacao.Tipo;

                #endregion

                MovimentoBLL.setFreteCliente(selMovimento);
                
                // The saved movement, with its generated Ide and sequence, replaces the in-memory
                // one.
                selMovimento = MovimentoBLL.saveTransaction(selMovimento);

                // Log key: the sequence when assigned, otherwise the Ide; a movement with
                // Sequencia 0 logs its Ide, one with Sequencia 1532 logs "1532".
                var req = selMovimento.Sequencia.isZero()
                    ? selMovimento.Ide.ToString()
                    : selMovimento.Sequencia.ToString();
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator
                    .Gravar, Tela.Saida.logGravou(req), Tela.Saida);

                lblSequencia.Label = selMovimento.Sequencia.ToString();

                InfoReg.IsVisible = true;
                biIde.Content = selMovimento.Ide.ToString();
                biMicro.Content = selMovimento.Save_Machine_Name;
                biMac.Content = selMovimento.Save_Machine_Mac;

                fillListProdutos();
                fillIconEfetivado();

                // Runs after fillIconEfetivado, so this value overrides the one set there.
                biDesefetivar.IsVisible = !selMovimento.Desefetivado;
                bStatus.Content = "Gravado com sucesso!";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Recomputes both effectuation icons from scratch: they are hidden first, then shown
        /// according to the desefetivado flag, the product list and the stock and financial flags.
        /// It also sets which of the efetivar and desefetivar commands are visible.
        /// </summary>
        private void fillIconEfetivado()
        {
            imgEfetivado_Estoque.Visibility = Visibility.Hidden;
            imgEfetivado_Financ.Visibility = Visibility.Hidden;

            // A desefetivado movement shows different icons, stamps both tooltips with the
            // desefetivar date and hides the desefetivar command, since it cannot be reversed
            // twice.
            if (selMovimento.Desefetivado)
            {
                // The stock icon needs at least one product line as well as the stock flag.
                if (selMovimento.ProdutosOnlyEntradaSaidaAjusteComplementar.Any() &&
                    selMovimento.EfetivadoEstoque)
                {
                    imgEfetivado_Estoque.Visibility = Visibility.Visible;
                    imgEfetivado_Estoque.Source = WpfSvgRenderer.CreateImageSource(
                        DXImageHelper.GetImageUri(@"SvgImages\Business Objects\BO_Price_Item.svg"));
                    imgEfetivado_Estoque.ToolTip =
                        "Desefetivado Estoque em " +
                        selMovimento.Desefetivado_Data.toStringDateTimeOrEmpty();
                }

                if (selMovimento.EfetivadoFinanceiro)
                {
                    imgEfetivado_Financ.Visibility = Visibility.Visible;
                    imgEfetivado_Financ.Source = WpfSvgRenderer.CreateImageSource(
                        DXImageHelper.GetImageUri(@"SvgImages\Outlook Inspired\BuyNow.svg"));
                    imgEfetivado_Financ.ToolTip =
                        "Desefetivado Financeiro em " +
                        selMovimento.Desefetivado_Data.toStringDateTimeOrEmpty();
                }

                biDesefetivar.IsVisible = false;
            }
            else
            {
                // Stock icon only with products present; its tooltip shows the latest stock
                // effectuation date among the product lines.
                if (selMovimento.ProdutosOnlyEntradaSaidaAjusteComplementar.Any() &&
                    selMovimento.EfetivadoEstoque)
                {
                    imgEfetivado_Estoque.Visibility = Visibility.Visible;
                    imgEfetivado_Estoque.Source = WpfSvgRenderer.CreateImageSource(
                        DXImageHelper.GetImageUri(@"SvgImages\Business Objects\BO_Security_Permission_Type.svg"));
                    imgEfetivado_Estoque.ToolTip = "Efetivado Estoque em " +
                                                   selMovimento
                                                       .ProdutosOnlyEntradaSaidaAjusteComplementar
                                                       .Max(i => i.Efetivado_Estoque_Data)
                                                       .toStringDateTimeOrEmpty();
                }

                if (selMovimento.EfetivadoFinanceiro)
                {
                    imgEfetivado_Financ.Visibility = Visibility.Visible;
                    imgEfetivado_Financ.Source = WpfSvgRenderer.CreateImageSource(
                        DXImageHelper.GetImageUri(@"SvgImages\Icon Builder\Travel_CurrencyExchange.svg"));
                    imgEfetivado_Financ.ToolTip = "Efetivado Financeiro em " +
                                                  selMovimento.EfetivadoFinanceiroData
                                                      .toStringDateTimeOrEmpty();
                }

                // Effectuated or not-yet-effectuated movements that were never reversed keep
                // desefetivar available.
                biDesefetivar.IsVisible = true;
            }

            // Efetivar appears only for saved movements, with a non-empty Ide, whose operation
            // lowers stock when effectuated.
            biEfetivar.IsVisible = selMovimento.Ide.isNotEmpty() &&
                                   selMovimento.Operacao
                                       .isBaixaEstoqueAoEfetivar();

            // Forces a repaint so the icon changes appear before any following long operation.
            App.DoEvents();
         }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Starts a new, blank movement; F5 does the same.
            clearForm();
        }

        private void biEfetivar_ItemClick(object sender, ItemClickEventArgs e)
        {
            efetivarMovimento();
        }

        /// <summary>
        /// Effectuates the movement, with the adjustment/complement financial type, through the
        /// exits routine for both directions. It then relocks fields and refreshes products and
        /// icons. Errors go to bStatus with the complete message and are not rethrown, so callers
        /// recheck the movement's state afterwards.
        /// </summary>
        private void efetivarMovimento()
        {
            try
            {
                MovimentoBLL.efetivarSaidaTransaction(selMovimento,
                    Movimento_Financeiro.TIPO.AjusteEComplementar, false, true);
                bloqueiaCamposParaMovimentosNaoEditaveis();
                fillListProdutos();
                fillIconEfetivado();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Client and vendor editors are disabled when the movement is not editable; the operation
        /// field is governed separately by calcTotalNota.
        /// </summary>
        private void bloqueiaCamposParaMovimentosNaoEditaveis()
        {
            txtCliente.IsEnabled = txtVendedor.IsEnabled = !selMovimento.isNotEditable;
        }

        private void biIde_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Copies the movement Ide shown in the ribbon to the clipboard.
                CommonBLL.enviarClipboard(biIde.Content.ToString());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Resets the window to a new movement for the current branch. Grid edits are cancelled,
        /// header fields cleared, a blank movement created with direction-based Tipo and document
        /// type and the logged branch, and freight applied. Every panel is then refreshed and focus
        /// goes to the operation field.
        /// </summary>
        private void clearForm()
        {
            tableView1
                .CancelRowChanges(); //se não tiver linha é impossível ocorrer erro devido este método também
            // limpa a linha de inserção
            lblSequencia.Label = string.Empty;

            InfoReg.IsVisible = false;
            biIde.Content = string.Empty;
            biMicro.Content = string.Empty;
            biMac.Content = string.Empty;

            lblData.Label = DateTime.Now.ToShortDateString();

            // Replaced before the fill calls below, which read selMovimento.
            selMovimento = new Movimento();

            selMovimento.Tipo = tipoEntradaSaida.Equals(Entity.Enumerators.ConfiguracaoEnumerators
                .OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Entrada)
                ? Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()
                : Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription();
            // The NF-e document type follows the window direction: entry or exit, stored as its
            // integer value.
            selMovimento.Dados_NFe.Tipo_Documento = tipoEntradaSaida.Equals(Entity.Enumerators
                .ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator
                .Entrada)
                ? Movimento_NFe.TIPO_DOCUMENTO.Entrada.toInt()
                : Movimento_NFe.TIPO_DOCUMENTO.Saida.toInt();
            // New movements belong to the logged-in branch.
            selMovimento.Filial = Login.get.copyFilial;

            MovimentoBLL.setFreteCliente(selMovimento);

            fillListProdutos();
            fillDocFiscais();

            // Efetivar stays hidden until the movement has been saved.
            biEfetivar.IsVisible = false;

            imgEfetivado_Estoque.Visibility = Visibility.Hidden;
            imgEfetivado_Financ.Visibility = Visibility.Hidden;

            bloqueiaCamposParaMovimentosNaoEditaveis();

            fillOperacao();
            fillVendedor();
            fillCliente();

            // Focus starts on the operation, which must be picked before products lock it.
            txtOperacao.Focus();

            fillIconEfetivado();

            bStatus.Content = string.Empty;
        }

        /// <summary>
        /// Shows or hides the NF-e panel. An empty NFe_Identifier means no invoice exists yet.
        /// Otherwise the number, a colour per situation and the ribbon details (number, situation,
        /// access key, protocol) are filled.
        /// </summary>
        private void fillDocFiscais()
        {
            if (selMovimento.NFe_Identificador.Equals(Guid.Empty))
            {
                lycNFe.Visibility =
                    Visibility
                        .Collapsed; //ocultamos esse campo ao invés de deixar VISIBILITY = hidden, por causa das colunas de multi groups
                rpgDadosNFe.IsVisible = false;
            }
            else
            {
                lycNFe.Visibility = Visibility.Visible;
                // The "###,###,###" format groups thousands and prints nothing for zero: 1234
                // becomes "1,234" under an en-US culture, 0 becomes an empty string.
                txtNumNFe.Text =
                    selMovimento.NFe.Numero_Nota.ToString("###,###,###");

                #region Visual

                // Default brush, kept when the situation matches none of the cases below.
                var brush = new LinearGradientBrush();

                if (selMovimento.NFe.isAutorizada())
                {
                    // Authorized invoices get a green gradient; the gradient runs from the
                    // vertical middle to the bottom of each control.
                    brush = new LinearGradientBrush(Color.FromRgb(44, 79, 37),
                        Color.FromRgb(69, 112, 63),
                        new Point(0.5d, 0.5d), new Point(0.5d, 1d));
                }
                else if (selMovimento.NFe.isPendente())
                {
                    // Pending invoices get an orange gradient.
                    brush = new LinearGradientBrush(Color.FromRgb(255, 175, 75),
                        Color.FromRgb(255, 146, 10),
                        new Point(0.5d, 0.5d), new Point(0.5d, 1d));
                }
                else if (selMovimento.NFe.isCancelada())
                {
                    // Cancelled invoices get a red gradient.
                    brush = new LinearGradientBrush(Color.FromRgb(242, 0, 0),
                        Color.FromRgb(201, 0, 0),
                        new Point(0.5d, 0.5d), new Point(0.5d, 1d));
                }
                else if (selMovimento.NFe.isInutilizada())
                {
                    // Voided numbers (inutilizada) get a grey-to-black gradient.
                    brush = new LinearGradientBrush(Color.FromRgb(69, 72, 77),
                        Color.FromRgb(0, 0, 0),
                        new Point(0.5d, 0.5d), new Point(0.5d, 1d));
                }
                else if (selMovimento.NFe.isDenegada())
                {
                    // Denied invoices get a blue gradient.
                    brush = new LinearGradientBrush(Color.FromRgb(0, 0, 200),
                        Color.FromRgb(0, 0, 255),
                        new Point(0.5d, 0.5d), new Point(0.5d, 1d));
                }

                // One brush instance colours both borders and both text backgrounds.
                borderNFe.BorderBrush = borderNumNFe.BorderBrush = txtNFe.Background =
                    txtNumNFe.Background = brush;

                #endregion

                rpgDadosNFe.IsVisible = true;
                biNumeroNFe.Content = selMovimento.NFe.Numero_Nota;
                biStatusNFe.Content = selMovimento.NFe.getNFe_Situacao;
                biChaveNFe.Content = selMovimento.NFe.Chave_Acesso;
                biProtocoloNFe.Content = selMovimento.NFe.Protocolo_Autorizacao;
            }
        }

        private void biChaveNFe_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Double-click copies the NF-e access key to the clipboard.
                CommonBLL.enviarClipboard(biChaveNFe.Content.ToString());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reverses effectuation after confirmation. Bridge-operation validation runs first, so a
        /// failing movement never shows the prompt. The prompt states the action cannot be undone,
        /// and a sequence must be shown.
        /// </summary>
        private void biDesefetivar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                MovimentoBLL.isValidOperacoesBridge(selMovimento, false);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
                return;
            }

            if (WinUIMessageBox.Show(Window.GetWindow(this),
                    "Deseja DESEFETIVAR o movimento?" +
                    "\n\nEssa operação não poderá ser revertida.",
                    "Desefetivar movimento", MessageBoxButton.YesNo, MessageBoxImage.None,
                    MessageBoxResult.None,
                    MessageBoxOptions.None).Equals(MessageBoxResult.Yes))
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                    callDesefetivar();
                else bStatus.Content = "Encontre ou grave uma sequência antes";
            }
        }

        /// <summary>
        /// Validates the reversal, then requires delete permission on the reversal screen. When a
        /// cancellation reason is mandatory, a registered reason must exist and one must be picked.
        /// Its Ide and code are stored on the movement before the entry or exit reversal runs. No
        /// confirmation prompt is shown here.
        /// </summary>
        private void callDesefetivar()
        {
            try
            {
                MovimentoBLL.isValidDesefetivar(selMovimento);

                PermissionValidatorBLL.valPermissao(Tela.DesafetivarAjusteComplementar,
                    Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator
                        .Apagar);

                if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(
                        Tela.MotivoCancelamentoMovimento,
                        Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator
                            .Apagar))
                {
                    // Fails early when reasons are mandatory but none of the effectuated-movement
                    // type are registered, since the picker would be empty.
                    if (!MotivoCancelamentoBLL.existsByTipo(
                        MotivoCancelamento.TIPO_CANCELAMENTO.MovimentoEfetivado.toInt()))
                        throw new ExceptionFP(
                            "Obrigatório motivo para cancelar movimento mas não há motivos cadastrados. Faça o cadastro dos motivos.");

                    using (var ui = new CancelarMovimentoSearch(MotivoCancelamento.TIPO_CANCELAMENTO
                        .MovimentoEfetivado))
                    {
                        // A cancelled or closed picker (false or null) aborts the reversal with a
                        // message.
                        if (!(ui.ShowDialog() ?? false)) throw new ExceptionFP("Selecione um motivo de cancelamento!");
                        // Reason Ide and code go onto the movement before the reversal so the
                        // reversal routine receives them with it.
                        selMovimento.MotivoCancelamento__Ide =
                            ui.selectedObject.Ide;
                        selMovimento.MotivoCancelamento__Codigo =
                            ui.selectedObject.Codigo;

                        if (tipoEntradaSaida.Equals(
                            Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                                .OperacaoTipoEntradaSaidaEnumerator.Entrada))
                            desefetivarMovimentoEntrada();
                        else
                            desefetivarMovimentoSaida();
                    }
                }
                else
                {
                    if (tipoEntradaSaida.Equals(
                        Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                            .OperacaoTipoEntradaSaidaEnumerator.Entrada))
                        desefetivarMovimentoEntrada();
                    else
                        desefetivarMovimentoSaida();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Exit reversal runs through the processing modal with this window as owner, then icons
        /// and products are refreshed.
        /// </summary>
        private void desefetivarMovimentoSaida()
        {
            ProcessamentoModalUI.desefetivarSaidaTransaction(this, selMovimento,
                Tela.Desefetivar_Saida, null, true);
            fillIconEfetivado();
            fillListProdutos();
            bStatus.Content = "Movimento desefetivado com sucesso.";
        }

        /// <summary>
        /// Entry reversal calls the BLL transaction directly, without the processing modal.
        /// </summary>
        private void desefetivarMovimentoEntrada()
        {
            MovimentoBLL.desefetivarEntradaTransaction(selMovimento);
            fillIconEfetivado();
            fillListProdutos();
            bStatus.Content = "Movimento desefetivado com sucesso.";
        }

        private void biNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            enviarNfe();
        }

        /// <summary>
        /// Sends or prints depending on the situation, like printNFe. Here validation runs only
        /// after the model is set. The Efetivado flag is checked instead of isNotEfetivado, and
        /// effectuation happens only on the send branch.
        /// </summary>
        private void enviarNfe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    #region validacoes

                    //seta o tipo de emissao NFE ou NFCE
                    selMovimento.setTipo_NFe_Emissao =
                        Movimento_NFe.MODELO.NFe;
                    MovimentoBLL.validEnviaNFe(selMovimento);

                    if (selMovimento.Dados_NFe.NFe_Situacao.isEmpty() ||
                        selMovimento.Dados_NFe.isPendente())
                    {
                        // Effectuates before sending; the recheck stops the send when effectuation
                        // failed, since efetivarMovimento does not throw.
                        if (!selMovimento.Efetivado) efetivarMovimento();
                        if (!selMovimento.Efetivado) return;

                        var ui = new SaidaUI_EnviarNFe(selMovimento, false);
                        ui.ShowDialog();
                        // Adopts the movement returned by the send dialog so the panel reflects
                        // the new situation.
                        selMovimento = ui.selObject;
                        fillDocFiscais();
                    }
                    else
                    {
                        // Outside the send branch, only authorized or cancelled invoices may be
                        // printed.
                        if (selMovimento.Dados_NFe.isAutorizada() ||
                            selMovimento.Dados_NFe.isCancelada())
                        {
                            var ui = new NFe_Print(selMovimento);
                            ui.ShowDialog();
                        }
                        else throw new ExceptionFP(
                            "Nota Fiscal deve estar Autorizada ou Cancelada para impressão");
                    }

                    #endregion
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                    return;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biCancelarNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            cancelarNfe();
        }

        /// <summary>
        /// Cancels the NF-e through its dialog after validation and delete permission on the cancel
        /// screen. When the movement then reports the invoice cancelled, the cancellation is logged
        /// and the movement is reversed through callDesefetivar, without the confirmation prompt of
        /// the ribbon command.
        /// </summary>
        private void cancelarNfe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    #region validacoes

                    //seta o tipo de emissao NFE ou NFCE
                    selMovimento.setTipo_NFe_Emissao =
                        Movimento_NFe.MODELO.NFe;
                    MovimentoBLL.isValidCancelarNFe(selMovimento);
                    PermissionValidatorBLL.valPermissao(Tela.Cancelar_NFe,
                        Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator
                            .Apagar);

                    #endregion

                    var ui = new SaidaUI_CancelarNFe(selMovimento);
                    ui.ShowDialog();

                    // Read from selMovimento, which is not reassigned from the dialog here.
                    if (selMovimento.Dados_NFe.Cancelado)
                    {
                        LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators
                                .TipoPermissionEnumerator.Apagar,
                            $"Cancelou NF-e Ajuste/Complementar Filial: {selMovimento.Filial.Codigo}, Ide: {selMovimento.Ide}",
                            Tela.Cancelar_NFe);
                        // Reversal may still ask for a cancellation reason when one is mandatory.
                        callDesefetivar();
                    }

                    // Refreshed whether or not the cancellation went through.
                    fillDocFiscais();
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                    return;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biExportarNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            exportarNfe();
        }

        /// <summary>
        /// Opens the export dialog for the shown movement's NF-e with no validation beyond the
        /// sequence check.
        /// </summary>
        private void exportarNfe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    #region validacoes

                    //seta o tipo de emissao NFE ou NFCE
                    selMovimento.setTipo_NFe_Emissao =
                        Movimento_NFe.MODELO.NFe;

                    #endregion

                    var ui = new SaidaUI_ExportarNFe(selMovimento);
                    ui.ShowDialog();
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                    return;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biInutilizarNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            inutilizarNFe();
        }

        /// <summary>
        /// Voids an NF-e number range after delete permission on the voiding screen, logging that
        /// the screen was opened. The NF-e panel is refreshed after the dialog closes.
        /// </summary>
        private void inutilizarNFe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    #region validacoes

                    //seta o tipo de emissao NFE ou NFCE
                    selMovimento.setTipo_NFe_Emissao =
                        Movimento_NFe.MODELO.NFe;
                    // Clears any older message before the permission check may write a new one.
                    bStatus.Content = string.Empty;
                    PermissionValidatorBLL.valPermissao(Tela.InutilizarNF,
                        Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator
                            .Apagar);
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators
                            .TipoPermissionEnumerator.Permitir, Tela.InutilizarNF.logAcessou(),
                        Tela.InutilizarNF);

                    #endregion

                    var ui = new SaidaUI_InutilizacaoNFe(selMovimento, true);
                    ui.ShowDialog();

                    fillDocFiscais();
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                    return;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biCartaCorrecaoNFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            enviarCartaCorrecaoNFe();
        }

        /// <summary>
        /// Opens the correction letter dialog once the movement passes the correction-letter
        /// validation, then refreshes the NF-e panel.
        /// </summary>
        private void enviarCartaCorrecaoNFe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    #region validacoes

                    //seta o tipo de emissao NFE ou NFCE
                    selMovimento.setTipo_NFe_Emissao =
                        Movimento_NFe.MODELO.NFe;
                    MovimentoBLL.validCartaCorrecao(selMovimento);

                    #endregion

                    var ui = new SaidaUI_CartaCorrecaoNFe(selMovimento);
                    ui.ShowDialog();

                    fillDocFiscais();
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                    return;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens the help page in the system's default handler.
            Process.Start("https://docs.example/publico/post?id=ce3813a2-a371-43bc-8e58-219a8d0629ef");
        }

        /// <summary>
        /// Keyboard shortcuts on key release: F2 saves, F3 effectuates and F5 clears the form
        /// without asking, losing unsaved changes.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2)) saveForm();
            else if (e.Key.Equals(Key.F3)) efetivarMovimento();
            else if (e.Key.Equals(Key.F5)) clearForm();
        }

        private void biObservacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            abrirObservacao();
        }

        /// <summary>
        /// Opens the observation dialog on the shared movement.
        /// </summary>
        private void abrirObservacao()
        {
            try
            {
                var ui = new SaidaUI_Obs(selMovimento);
                ui.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Calls the entry payment or exit receipt flow by direction; the cast to Action gives the
        /// conditional expression a delegate type.
        /// </summary>
        private void biFinanceiro_ItemClick(object sender, ItemClickEventArgs e)
        {
            (tipoEntradaSaida.Equals(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                .OperacaoTipoEntradaSaidaEnumerator.Entrada)
                ? (Action)callFinanceiroEntrada
                : callFinanceiroSaida).Invoke();
        }

        /// <summary>
        /// Opens the receipt dialog for an exit movement after its financial validation. Users
        /// blocked by the no-receipt permission are refused, unless they can delete that
        /// restriction (see the note below). Icons and products are refreshed only when the dialog
        /// returns true.
        /// </summary>
        private void callFinanceiroSaida()
        {
            bStatus.Content = string.Empty;

            try
            {
                #region validacoes

                // Throws when the movement is not ready for financial handling as an
                // adjustment/complement.
                MovimentoBLL.validFinanceiroNFeAjusteComplementar(selMovimento);

                PermissionValidatorBLL.valPermissaoNegativa(Tela.Nao_Permite_Recebimento,
                    Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator
                        .Apagar); //ou puder excluir o permite recebimento e abrir modal de recebimento tembem

                #endregion

                //USUARIO POSSUI CAIXA PADRÃO?
                //ENTÃO PASSA ELE COMO CAIXA DO FINANCEIRO
                if (Login.get.User.CaixaPadrao.Codigo.isGreaterThanZero() &&
                    selMovimento.isNotEfetivado())
                    selMovimento.Caixa = Login.get.User.CaixaPadrao;

                // The receipt dialog receives a fresh default Saida_Config, not the stored exits
                // configuration.
                using (var ui = new SaidaUI_Recebimento(selMovimento, false, false, false, false,
                           new Saida_Config()))
                    if (ui.ShowDialog().Value)
                    {
                        fillIconEfetivado();
                        fillListProdutos();
                    }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the payment dialog for an entry movement after the same financial validation.
        /// Icons are refreshed whatever the dialog result; products are not.
        /// </summary>
        private void callFinanceiroEntrada()
        {
            try
            {
                MovimentoBLL.validFinanceiroNFeAjusteComplementar(selMovimento);

                using (var ui = new EntradaUI_Pagamento(selMovimento,
                           Movimento_Financeiro.FINALIDADE.Normal, false, false))
                {
                    ui.ShowDialog();
                    // Refreshed unconditionally because the dialog result is not checked.
                    fillIconEfetivado();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Imports items from another movement's NF-e. The current movement must not be effectuated
        /// or merged. The search is fixed to exit movements whatever this window's direction, and
        /// on OK the picked movement's XML is loaded.
        /// </summary>
        private void biBuscarMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                MovimentoBLL.validMovimentoEfetivadoOuMesclado(selMovimento, false);
                var ui = new BuscarMovimentoUI(movimentoViewNFeToImportXML, false,
                    Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators
                        .OperacaoTipoEntradaSaidaEnumerator.Saida.toString());

                if (ui.ShowDialog().Value)
                {
                    // Remembered so the next search reopens from the same selection.
                    movimentoViewNFeToImportXML = ui.selMovimento;
                    carregarXMLFromMovimento(movimentoViewNFeToImportXML);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Loads the model 55 NF-e of the selected movement and requires it to be authorized. The
        /// full XML is then passed to importarProdutosXML, which opens the import dialog with it
        /// preloaded.
        /// </summary>
        private void carregarXMLFromMovimento(BuscaMovimentoViewModel movimentoSelecionado)
        {
            try
            {
                var nfeModelo55 =
                    Movimento_NFeBLL.getMovimentoNFeModelo55ByIdeMovimento(
                        movimentoSelecionado.Ide);
                // Throws when the invoice is missing or not authorized, so nothing is imported.
                Movimento_NFeBLL.isValidModeloNFeAutorizada(nfeModelo55);
                importarProdutosXML(nfeModelo55.getXML_Full);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion
    }
}
