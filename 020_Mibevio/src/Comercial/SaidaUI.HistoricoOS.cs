using BLL;
using DevExpress.Data.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Comercial.AcertoEmprestimoUIs;
using MibeVio.Comercial.TransporteUIs.RomaneioUIs;
using MibeVio.CRM;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace MibeVio.Comercial
{
    public partial class SaidaUI
    {
        private void fillCampoPersonalizadoOS()
        {
            // All ten custom-field layout items are collapsed before the configuration is applied,
            // so a field that was visible for an earlier service order is not left showing when
            // the calls below leave it alone.
            llyCampo1.Visibility = Visibility.Collapsed;
            llyCampo2.Visibility = Visibility.Collapsed;
            llyCampo3.Visibility = Visibility.Collapsed;
            llyCampo4.Visibility = Visibility.Collapsed;
            llyCampo5.Visibility = Visibility.Collapsed;
            llyCampo6.Visibility = Visibility.Collapsed;
            llyCampo7.Visibility = Visibility.Collapsed;
            llyCampo8.Visibility = Visibility.Collapsed;
            llyCampo9.Visibility = Visibility.Collapsed;
            llyCampo10.Visibility = Visibility.Collapsed;

            // The OS configuration is read again on every call and kept in osConfig. Each call
            // below pairs a layout item and its editor with the matching configuration entry and
            // the current value from selObject.Movimento_OS, so Movimento_OS must already be set.
            osConfig = BLL.Configs.DadosOSConfigBLL.get();

            this.customizeControlePersonalizadoOS(llyCampo1, txtCampo1, osConfig.Campo1, selObject.Movimento_OS.Campo1);
            this.customizeControlePersonalizadoOS(llyCampo2, txtCampo2, osConfig.Campo2, selObject.Movimento_OS.Campo2);
            this.customizeControlePersonalizadoOS(llyCampo3, txtCampo3, osConfig.Campo3, selObject.Movimento_OS.Campo3);
            this.customizeControlePersonalizadoOS(llyCampo4, txtCampo4, osConfig.Campo4, selObject.Movimento_OS.Campo4);
            this.customizeControlePersonalizadoOS(llyCampo5, txtCampo5, osConfig.Campo5, selObject.Movimento_OS.Campo5);
            this.customizeControlePersonalizadoOS(llyCampo6, txtCampo6, osConfig.Campo6, selObject.Movimento_OS.Campo6);
            this.customizeControlePersonalizadoOS(llyCampo7, txtCampo7, osConfig.Campo7, selObject.Movimento_OS.Campo7);
            this.customizeControlePersonalizadoOS(llyCampo8, txtCampo8, osConfig.Campo8, selObject.Movimento_OS.Campo8);
            this.customizeControlePersonalizadoOS(llyCampo9, txtCampo9, osConfig.Campo9, selObject.Movimento_OS.Campo9);
            this.customizeControlePersonalizadoOS(llyCampo10, txtCampo10, osConfig.Campo10, selObject.Movimento_OS.Campo10);
        }

        /// <summary>
        /// Called by the InfiniteSource for every page the grid asks for. e.Skip is the offset and
        /// the user's Linhas setting is the page size. More rows are reported only when a full page
        /// came back: with Linhas 50, a page of 50 rows makes the grid ask again with Skip 50,
        /// while 37 rows ends the fetching. When the total is an exact multiple of the page size,
        /// one extra fetch returns no rows.
        /// </summary>
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            List<Movimento> list = BLL.Movimento_OSBLL.listHistoricoSQL(customOrderBy(e),
                e.Skip, Login.get.User.Linhas, clienteHistorico, idEquipamento);
            object[] rows = list.ToArray();
            return new FetchRowsResult(rows, list.Count == Login.get.User.Linhas);
        }

        /// <summary>
        /// Turns the grid's sort definitions into an ORDER BY list of SQL column names, mapping
        /// each grid property through MovimentoBLL.getCustomOrderByName and keeping the grid's
        /// priority order. For example, sorting by A ascending and then B descending gives "colA
        /// ASC, colB DESC". When the grid has no sort, it returns an empty string.
        /// </summary>
        private static string customOrderBy(FetchRowsEventArgs e)
        {
            if (e.SortOrder.Length > 0)
            {
                string orderByLinq = string.Empty;

                foreach (SortDefinition sortDefinition in e.SortOrder)
                {
                    string columnSQL = MovimentoBLL.getCustomOrderByName(sortDefinition.PropertyName);
                    // The first entry gets no separator; every later entry is prefixed with ", ".
                    string columnTemp = string.IsNullOrEmpty(orderByLinq) ? string.Empty : ", ";

                    orderByLinq += sortDefinition.Direction == ListSortDirection.Ascending ?
                        string.Format("{0}{1} ASC", columnTemp, columnSQL) : string.Format("{0}{1} DESC", columnTemp, columnSQL);
                }

                return orderByLinq;
            }

            return string.Empty;
        }

        /// <summary>
        /// The InfiniteSource currently bound to gridControl_OS. It stays null until the first
        /// history search.
        /// </summary>
        private InfiniteSource sourceOS;

        /// <summary>
        /// Every call creates a new InfiniteSource and disposes the one it replaces; one Unloaded
        /// handler, added on the first call, disposes the current source when the window unloads.
        /// </summary>
        private void updateGridOS()
        {
            // ElementType tells the source which row type the grid columns bind to; FetchRows
            // supplies Movimento rows.
            InfiniteSource source = new InfiniteSource()
            {
                ElementType = typeof(Movimento)
            };

            if (sourceOS == null)
                Unloaded += (o, e) => { sourceOS?.Dispose(); };

            // Runs for each page request and copies the rows and the more-rows flag from FetchRows
            // into the event arguments the grid reads.
            source.FetchRows += (o, e) =>
            {
                FetchRowsResult rowsResult = FetchRows(e);

                e.Result = rowsResult.Rows;
                e.HasMoreRows = rowsResult.HasMoreRows;
            };

            // The new source is bound first and the old one is disposed afterwards, so the grid is
            // never left bound to a disposed source. sourceOS is updated last, so the Unloaded
            // handler always sees the current one.
            gridControl_OS.ItemsSource = source;
            sourceOS?.Dispose();
            sourceOS = source;
        }

        /// <summary>
        /// Errors from building the source are shown in the status bar rather than thrown. The
        /// history tab is focused only when the grid was rebound without error.
        /// </summary>
        private void callBuscarHistorico()
        {
            try
            {
                updateGridOS();

                this.historicoTabFocus();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Disposes the data context that was passed in e.Tag once the grid releases its queryable.
        /// </summary>
        private void linq_DismissQueryable(object sender, GetQueryableEventArgs e)
        {
            ((ormDataContext)e.Tag).Dispose();
        }

        private void historicoTabFocus()
        {
            tabPrincipal.SelectedItem = taiDetalhesOS;
            tabDadosOS.SelectedItem = taiHistorico;
        }

        /// <summary>
        /// Clears both history filters so that the next search applies only the one filter its
        /// caller sets. The catch rethrows the exception unchanged.
        /// </summary>
        private void callHistoricoOS()
        {
            try
            {
                clienteHistorico = Guid.Empty;
                idEquipamento = string.Empty;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Filters the history by the Ide of the current customer. Guid.Empty means no customer is
        /// selected, so an ExceptionFP is raised before any search and the calling handler shows
        /// its message. The equipment filter stays empty after the reset.
        /// </summary>
        private void callHistoricoOSPorCliente()
        {
            try
            {
                this.callHistoricoOS();

                clienteHistorico = this.selObject.Cli_For.Ide;

                if (clienteHistorico.Equals(Guid.Empty))
                    throw new ExceptionFP("Não foi possível selecionar o cliente para pesquisa de histórico");

                this.callBuscarHistorico();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The equipment identifier is taken from the display text of custom field 1. An empty
        /// value stops the search with an ExceptionFP, and the customer filter stays Guid.Empty
        /// after the reset.
        /// </summary>
        private void callHistoricoOSPorEquipamento()
        {
            try
            {
                this.callHistoricoOS();

                idEquipamento = txtCampo1.DisplayText;

                if (string.IsNullOrEmpty(idEquipamento))
                    throw new ExceptionFP("Selecione uma orderm de serviço que informe um identificador de equipamento");

                this.callBuscarHistorico();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears the status bar first, so the bar shows only the message from this search or
        /// nothing.
        /// </summary>
        private void biHistCliente_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                this.callHistoricoOSPorCliente();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biHistEqpto_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                this.callHistoricoOSPorEquipamento();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Pairs with gridControl_AsyncOperationStarted: the loading panel shown when a fetch
        /// starts is hidden here, and the status bar reports when no rows are visible.
        /// </summary>
        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl_OS.ShowLoadingPanel = false;

            bStatus.Content = gridControl.VisibleRowCount.Equals(0) ? "Nenhum registro localizado" : string.Empty;
        }

        /// <summary>
        /// For the three OS date columns, a default date is shown as blank instead of a placeholder
        /// date. Null values are left as they are, and any non-null value is cast to DateTime.
        /// </summary>
        private void gridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName.Equals("MovimentoOS__DataCadastro") ||
                e.Column.FieldName.Equals("MovimentoOS__DataPrevisao") ||
                e.Column.FieldName.Equals("MovimentoOS__DataConclusao"))
            {
                if (e.Value != null)
                {
                    if (((DateTime)e.Value).isDefaultDate()) e.DisplayText = string.Empty;
                }
            }
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl_OS.ShowLoadingPanel = true;
        }

        private void tableView_OS_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            this.callEdit();
        }

        /// <summary>
        /// Checks that a row is selected and reads its Ide. It then reloads the full Movimento and
        /// opens it in a new non-modal SaidaUI, so this window stays usable. Any failure ends up in
        /// the status bar.
        /// </summary>
        private void callEdit()
        {
            bStatus.Content = string.Empty;

            try
            {
                this.validSelectedRowOS();

                Guid ide = gridControl_OS.getValueFromRow<Guid>(tableView_OS, "Ide");

                Movimento movimento = BLL.MovimentoBLL.get(ide);

                SaidaUI ui = new SaidaUI(movimento, false);
                ui.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnHistoricoPorEqpto_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                this.callHistoricoOSPorEquipamento();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biImprimirTicketOS_ItemClick(object sender, ItemClickEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                this.callImprimirOS();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds a movimento for a product invoice from the current service order, passing true as
        /// the third argument, and opens it in a modal SaidaUI. After the dialog closes, selObject
        /// is reloaded by Ide and the form is refilled, so changes made during invoicing show up
        /// here.
        /// </summary>
        private void callGerarNfProdutos()
        {
            bStatus.resetContent();

            try
            {
                Movimento movimento = MovimentoBLL.gerarMovimentoParaNF_OS(selObject, configTela.OperacaoPadraoNF, true);

                SaidaUI ui = new SaidaUI(movimento, false);
                ui.ShowDialog();

                this.selObject = MovimentoBLL.get(selObject.Ide);
                this.fillForm(selObject);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Same flow as callGerarNfProdutos, but it passes false as the third argument to
        /// gerarMovimentoParaNF_OS for the services invoice.
        /// </summary>
        private void callGerarNfServicos()
        {
            bStatus.resetContent();

            try
            {
                Movimento movimento = MovimentoBLL.gerarMovimentoParaNF_OS(selObject, configTela.OperacaoPadraoNF, false);

                SaidaUI ui = new SaidaUI(movimento, false);
                ui.ShowDialog();

                this.selObject = MovimentoBLL.get(selObject.Ide);
                this.fillForm(selObject);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The validation runs before printing, so an unsaved movimento or one that is not a
        /// service order never reaches the ticket printer. Exceptions propagate to the click
        /// handler.
        /// </summary>
        private void callImprimirOS()
        {
            try
            {
                this.validImprimirOS();

                this.printTicketTermica(Entity.LayoutImpressao.TIPO_IMPRESSAO_TICKET.OS);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// A Guid.Empty Ide means nothing has been found or saved yet; after that, the movimento
        /// must also be a service order.
        /// </summary>
        private void validImprimirOS()
        {
            if (this.selObject.Ide.Equals(Guid.Empty))
                throw new ExceptionFP("Encontre ou grave uma sequência antes");

            if (!this.selObject.isOrdemServico())
                throw new ExceptionFP("O movimento selecionado não é uma ordem de serviço");
        }

        private void biEnviarCFeSat_ItemClick(object sender, ItemClickEventArgs e) => this.callCfe();
        /// <summary>
        /// An empty lblSequencia label is taken to mean no movimento is loaded, and only a status
        /// message is shown. The operation must allow CF-e and the model is set to CFe before the
        /// send dialog opens. Afterwards selObject is replaced by the dialog's copy and the fiscal
        /// panel is refreshed. ExceptionFP goes to the status bar; any other exception is shown in
        /// a message box.
        /// </summary>
        private void callCfe()
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    this.validEnviaNFe();

                    if (!this.selObject.Operacao.PermiteEmitirCfe)
                        throw new ExceptionFP("Operação não permite a emissão de CF-e");

                    this.selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.CFe;

                    SaidaUI_EnviarNFe ui = new SaidaUI_EnviarNFe(this.selObject, false, true, this.configTela.PrintChaveAcesso, false, false, false, false, false, false);
                    ui.ShowDialog();

                    this.selObject = ui.selObject;

                    this.fillDocFiscais();
                }
                else
                    bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (ExceptionFP exFP)
            {
                bStatus.Content = exFP.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Cancelling needs a loaded movimento, a CF-e status code of 6000 and write permission on
        /// Tela.Cancelar_CFe, checked in that order before the dialog opens. The Cancelado flag is
        /// read from selObject after the dialog closes. If it is set, the action is logged, and the
        /// movimento is reversed here unless the login is a bridge server, in which case the user
        /// is told to do it on the terminal.
        /// </summary>
        private void biCancelarCFeSat_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    this.selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.CFe;

                    if (!this.selObject.Dados_NFe.Codigo_Status.Equals(6000))
                        throw new ExceptionFP("Cupom Fiscal Eletrônico deve estar Autorizado para ser cancelado");

                    PermissionValidatorBLL.valPermissao(Tela.Cancelar_CFe, TipoPermissionEnumerator.Gravar);

                    SaidaUI_CancelarNFe ui = new SaidaUI_CancelarNFe(this.selObject);
                    ui.ShowDialog();

                    if (this.selObject.Dados_NFe.Cancelado)
                    {
                        LogBLL.save(TipoPermissionEnumerator.Gravar, string.Format("Cancelou CF-e saída Filial {0} Ide {1}", this.selObject.Filial.Codigo.ToString(), this.selObject.Ide.ToString()), Tela.Cancelar_NFCe);

                        if (!Login.get.BridgeServer)
                            this.callDesefetivar();
                        else
                            MessageBox.Show("Desefetive o movimento no terminal");
                    }
                }
                else
                    bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Runs on every exit, including validation failures and a missing sequence, so the
                // fiscal panel always shows the current document state.
                this.fillDocFiscais();//Para exibir informações atualizadas.
            }
        }

        /// <summary>
        /// Copies the access key shown on the item to the clipboard. A failure only updates the
        /// status bar.
        /// </summary>
        private void biChaveCFe_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                CommonBLL.enviarClipboard(biChaveCFe.Content.ToString());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biChaveCancelamentoCFe_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                CommonBLL.enviarClipboard(biChaveCancelamentoCFe.Content.ToString());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Email is offered only when the CF-e situation equals the AUTORIZADA character as a
        /// string. The fiscal panel is refreshed only after the email dialog was shown, because the
        /// other path throws first.
        /// </summary>
        private void biEmailCFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    this.selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.CFe;

                    if (this.selObject.Dados_NFe.NFe_Situacao.Equals(((char)Entity.Movimento_NFe.SITUACAO.AUTORIZADA).ToString()))
                    {
                        SaidaUI_Enviar_EmailNFe ui = new SaidaUI_Enviar_EmailNFe(this.selObject);
                        ui.ShowDialog();
                    }
                    else
                        throw new ExceptionFP("Cupom Fiscal deve estar Autorizada");

                    this.fillDocFiscais();
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            }
            catch (ExceptionFP exFP)
            {
                bStatus.Content = exFP.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biPrintCFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.printCfe();
        }

        /// <summary>
        /// With no situation recorded yet, the send dialog is opened with the first flag true and
        /// the second false, the reverse of callCfe, and selObject is then taken from the dialog.
        /// An authorized or cancelled CF-e is passed to NFe_Print.checkPermissaoImpressaoNfceCfe.
        /// Any other situation raises an ExceptionFP.
        /// </summary>
        private void printCfe()
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    this.validEnviaNFe();

                    if (!this.selObject.Operacao.PermiteEmitirCfe)
                        throw new ExceptionFP("Operação não permite a emissão de CF-e");

                    this.selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.CFe;

                    if (string.IsNullOrEmpty(this.selObject.Dados_NFe.NFe_Situacao))
                    {
                        SaidaUI_EnviarNFe ui = new SaidaUI_EnviarNFe(this.selObject, true, false, this.configTela.PrintChaveAcesso, false, false, false, false, false, false);
                        ui.ShowDialog();

                        this.selObject = ui.selObject;

                        this.fillDocFiscais();
                    }
                    else
                    {
                        if (this.selObject.Dados_NFe.NFe_Situacao.Equals(Entity.Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription())
                            || this.selObject.Dados_NFe.NFe_Situacao.Equals(Entity.Movimento_NFe.SITUACAO.CANCELADA.toStringDescription()))
                            NFe_Print.checkPermissaoImpressaoNfceCfe(this.selObject);
                        else
                            throw new ExceptionFP("Cupom Fiscal Eletrônico deve estar autorizado para impressão");
                    }
                }
                else
                    bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (ExceptionFP exFP)
            {
                bStatus.Content = exFP.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Export is allowed only for a CF-e whose situation is authorized or cancelled, compared
        /// by the enum's character value. All exceptions, not only ExceptionFP, go to the status
        /// bar.
        /// </summary>
        private void biExportarCFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    this.selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.CFe;

                    if (this.selObject.Dados_NFe.NFe_Situacao.Equals(((char)Entity.Movimento_NFe.SITUACAO.AUTORIZADA).ToString()) ||
                        this.selObject.Dados_NFe.NFe_Situacao.Equals(((char)Entity.Movimento_NFe.SITUACAO.CANCELADA).ToString()))
                    {
                        SaidaUI_ExportarNFe ui = new SaidaUI_ExportarNFe(this.selObject);
                        ui.ShowDialog();
                    }
                    else
                        throw new ExceptionFP("Cupom Fiscal Eletrônico deve estar Autorizada ou Cancelada para ser exportada");
                }
                else
                    bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// MovimentoBLL.isSaveMovimento runs first, so any exception it raises stops the flow
        /// before the dialog. An existing romaneio, detected by a non-empty Ide, is reloaded with
        /// its related movimentos so the dialog shows the full set. fillRomaneio then refreshes the
        /// form from selObject.
        /// </summary>
        private void callRomaneio()
        {
            try
            {
                MovimentoBLL.isSaveMovimento(selObject);

                if (selObject.Romaneio.Ide.isNotEmpty())
                    selObject.Romaneio = BLL.RomaneioBLL.fillFullWithMovimentoRelacionado(selObject.Romaneio);

                RomaneioUI ui = new RomaneioUI(null, selObject);
                ui.ShowDialog();

                fillRomaneio();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BiRomaneio_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.callRomaneio();
        }

        /// <summary>
        /// The bridge-mode check runs before the customer window opens, so a blocked state is
        /// reported in the status bar instead.
        /// </summary>
        private void BtnContaEmAberto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.resetContent();

                CommonBLL.verifBlockedByModoBridge();

                new ClienteUI(
                    this.selObject.Cli_For,
                    false,
                    true,
                    true).ShowDialog();
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The button and its caption appear only when the screen's overdue-accounts setting is on
        /// and the customer qualifies. They stay visible while the total open amount (any type) or
        /// the overdue receivables total is non-zero. Overdue amounts take priority: with 150
        /// overdue and 400 open, the button turns red and its tooltip shows 150. If both totals are
        /// non-zero but neither is above zero, the button is shown with its previous background and
        /// tooltip.
        /// </summary>
        private void fillContasEmAberto()
        {
            try
            {
                this.bStatus.resetContent();

                if (this.configTela.VerificarContasVencidas && Financeiro_ContaBLL.isHabilitadoParaExibirContaAtrasoForSaida(this.selObject.Cli_For, this.ClientePadrao))
                {
                    decimal totalEmAberto = Financeiro_ContaBLL.getTotalDebitoServer(this.selObject.Cli_For, "");
                    decimal totalVencido = Financeiro_ContaBLL.getValorContasVencidasServer(this.selObject.Cli_For, Financeiro_Conta.TIPO.RECEBER);

                    if (totalEmAberto.isNotZero() || totalVencido.isNotZero())
                    {
                        btnContaEmAberto.Visibility = Visibility.Visible;
                        txtContaEmAberto.Visibility = Visibility.Visible;

                        if (totalVencido.isGreaterThanZero())
                        {
                            btnContaEmAberto.Background = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#f44336"));
                            btnContaEmAberto.ToolTip = "Total das contas vencidas: " + totalVencido.toCurrencyString();
                        }
                        else if (totalEmAberto.isGreaterThanZero())
                        {
                            btnContaEmAberto.Background = (Brush)new BrushConverter().ConvertFrom("#00821f");
                            btnContaEmAberto.ToolTip = "Total das prestações em aberto: " + totalEmAberto.toCurrencyString();
                        }
                    }
                    else
                    {
                        btnContaEmAberto.Visibility = Visibility.Collapsed;
                        txtContaEmAberto.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    btnContaEmAberto.Visibility = Visibility.Collapsed;
                    txtContaEmAberto.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The limit panel is collapsed first and reappears only when both credit-limit settings
        /// are on, the customer's Codigo is not 1, and the available limit is non-zero. A negative
        /// limit, such as -20, is shown in red; zero or above is shown in green.
        /// </summary>
        private void fillLimiteDisponivel()
        {
            try
            {
                this.bStatus.resetContent();

                this.llyLimite.Visibility = Visibility.Collapsed;

                if (this.configTela.VerificarLimiteCredito && this.configTela.IsExibirLimiteCredito() && !this.selObject.Cli_For.Codigo.Equals(1L))
                {
                    decimal valor = Financeiro_ContaBLL.getTotalLimiteCreditoDisponivel(this.selObject.Cli_For);

                    if (valor.isNotZero())
                    {
                        this.llyLimite.Visibility = Visibility.Visible;
                        this.llyLimite.ToolTip = "Limite de crédito disponível: " + valor.toCurrencyString();
                        this.lblLimite.Label = valor.toCurrencyString();
                        this.llyLimite.Background = valor.isGreaterThanEqualToZero() ? new SolidColorBrush(Colors.Green) : new SolidColorBrush(Colors.Red);
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }


        /// <summary>
        /// clienteHandler is false while the observation message is pending and set back to true
        /// once the box closes. BeginInvoke at SystemIdle delays the message until the dispatcher
        /// has no other work, so the current load finishes first.
        /// </summary>
        private void fillClienteObs()
        {
            if (Cli_ForBLL.isValidCallObsCliente(selObject, configTela.ExibirObsCliente, isWindowClosing, ClientePadrao))
            {
                clienteHandler = false;
                Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
                {
                    MessageBox.Show(selObject.Cli_For.Obs);
                    clienteHandler = true;
                }));
            }
        }

        /// <summary>
        /// The empty-date rule is checked on this.selObject before it is replaced by the dialog's
        /// object. A loan operation without a settlement date throws before the replacement and
        /// before the product list is refreshed.
        /// </summary>
        private void callDataAcertoEmprestimo()
        {
            AcertoEmprestimoUI_DataAcerto ui = new AcertoEmprestimoUI_DataAcerto(this.selObject);
            ui.ShowDialog();

            if (this.selObject.DataAcerto.isDefaultDate() && this.selObject.Operacao.isEmprestimo())
                throw new ExceptionFP("É necessário informar a data de acerto para operações do tipo empréstimo");

            this.selObject = ui.selObject;

            this.fillListProdutos();
        }

        private void biDataAcertoEmprestimo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.callDataAcertoEmprestimo();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biEnviarNFSe_ItemClick(object sender, ItemClickEventArgs e) => this.sendNFSe();
        /// <summary>
        /// Only ExceptionFP is caught here, so any other exception from validation or the dialog
        /// propagates out of the click handler.
        /// </summary>
        private void sendNFSe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    this.validEnviaNFe();

                    this.selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.NFSe;

                    SaidaUIEnviarNFSe ui = new SaidaUIEnviarNFSe(this.selObject, false);
                    ui.ShowDialog();

                    this.selObject = ui.selObject;

                    this.fillDocFiscais();
                }
                else
                    bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (ExceptionFP exFP)
            {
                bStatus.Content = exFP.getExceptionMessage();
            }
        }

        private void biEmailNFSe_ItemClick(object sender, ItemClickEventArgs e) => this.sendMailNFSe();
        /// <summary>
        /// Unlike sendNFSe, a missing sequence is raised as an ExceptionFP, which the catch turns
        /// into a status message. Email is allowed only for an authorized NFS-e.
        /// </summary>
        private void sendMailNFSe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    this.selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.NFSe;

                    if (this.selObject.Dados_NFe.NFe_Situacao.Equals(Entity.Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                    {
                        SaidaUI_Enviar_EmailNFe ui = new SaidaUI_Enviar_EmailNFe(this.selObject);
                        ui.ShowDialog();
                    }
                    else
                        throw new ExceptionFP("Nota Fiscal deve estar Autorizada");
                }
                else
                    throw new ExceptionFP("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biCancelarNFSe_ItemClick(object sender, ItemClickEventArgs e) => this.cancelNfse();
        /// <summary>
        /// Validation of the cancel request and the Tela.CancelarNfse permission check both run
        /// before the dialog opens. When the dialog leaves Dados_NFe.Cancelado set, the action is
        /// logged and the movimento is reversed here, with no bridge-server branch, unlike the CF-e
        /// cancel. The fiscal panel refresh runs only on the non-throwing path.
        /// </summary>
        private void cancelNfse()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    this.selObject.setTipo_NFe_Emissao = Entity.Movimento_NFe.MODELO.NFSe;

                    MovimentoBLL.validCancelarNf(this.selObject);

                    PermissionValidatorBLL.valPermissao(Tela.CancelarNfse, TipoPermissionEnumerator.Gravar);

                    SaidaUI_CancelarNFe ui = new SaidaUI_CancelarNFe(this.selObject);
                    ui.ShowDialog();

                    if (this.selObject.Dados_NFe.Cancelado)
                    {
                        LogBLL.save(TipoPermissionEnumerator.Gravar, string.Format("Cancelou NFS-e saída Filial {0} Ide {1}", this.selObject.Filial.Codigo, this.selObject.Ide), Tela.CancelarNfse);

                        this.callDesefetivar();
                    }

                    this.fillDocFiscais();
                }
                else
                    throw new ExceptionFP("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biExportarNFSe_ItemClick(object sender, ItemClickEventArgs e) => this.exportNFSe();
    }
}
