/*
 * Handles the service-order window's payment grid and fiscal documents: removing one or all
 * payment entries, refreshing the screen after financial settlement, choosing which fiscal
 * document or ticket to issue from the payment forms, the NFSe send, email, cancel, export and
 * print actions, and filling the custom fields from a vehicle-plate lookup. The shared movimento
 * field is read by every action and replaced by printNfse with the send dialog's result. NFSe
 * actions that need a saved movement first require lblSequencia's label to be non-empty, then set
 * the emission model to NFSe before opening a dialog. Several handlers catch exceptions and show
 * the message in bStatus instead of letting them escape.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Windows.Input;
using BLL;
using Entity.Enumerators;
using Entity.Models.View.ApiPlacasViewModels;
using Util;
using Util.Extensions;
using Util.Exceptions;
using System.Windows;
using BLL.ApiPlacas;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.LayoutControl;
using ApiPlacasEnumerators = Entity.Enumerators.ApiPlacasEnumerators;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class OrdemServicoUI : ThemedWindow
    {
        /// <summary>
        /// On Delete, removes the selected payment entry. The permission check runs first, so if it
        /// throws, nothing is removed and the message goes to bStatus.
        /// </summary>
        private void TableView_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                {
                    PermissionValidatorBLL.valPermissao(Tela.PermiteApagarFinanceiroLancadoMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null);

                    // Validates the selection before reading it, so getSelectedItem is not reached
                    // when no row is selected.
                    gridResumoFormaPagamento.validRegistroSelecionado();
                    Movimento_Financeiro item = gridResumoFormaPagamento.getSelectedItem<Movimento_Financeiro>();
                    // The entry is removed by its Ide through the processing helper, which works
                    // on the shared movimento and not only on the grid.
                    ProcessamentoModalUI.removeFinanceiro(this, movimento, item.Ide, null);
                    // The grid is rebound to the active-only list so the removed entry disappears,
                    // then RefreshData redraws it.
                    gridResumoFormaPagamento.ItemsSource = movimento.FinanceiroOnlyAtivos;
                    gridResumoFormaPagamento.RefreshData();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biLimparPagamentoLancado_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Once the financial part is settled, clearing is refused with an error instead of
                // being silently skipped.
                if (movimento.isEfetivadoFinanceiro()) throw new ExceptionFP("Movimento já efetivado.");
                // If there are no active entries, nothing happens and no permission is asked.
                if (movimento.isNotEfetivadoFinanceiro() && movimento.FinanceiroOnlyAtivos.isNotEmpty())
                {
                    PermissionValidatorBLL.valPermissao(Tela.PermiteApagarFinanceiroLancadoMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null);
                    ProcessamentoModalUI.removeAllFinanceiro(this, movimento, null);
                    // After removeAllFinanceiro, the in-memory list is emptied too, so
                    // FinanceiroOnlyAtivos returns nothing when the grid is rebound.
                    movimento.Financeiro.Clear();
                    gridResumoFormaPagamento.ItemsSource = movimento.FinanceiroOnlyAtivos;
                    gridResumoFormaPagamento.RefreshData();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Refreshes the window after settlement in a fixed order: icon, product list, imported
        /// movements, enabled state, then the payment entries.
        /// </summary>
        private void runAfterEfetivacaoFinanceiro()
        {
            fillIconEfetivado();
            fillListProdutos();
            clearListMovimentosImportados();
            setLayoutEnabled();
            fillFinanceiros();
            // Focus and the success message are queued at SystemIdle, the lowest dispatcher
            // priority, so they run after pending rendering and layout work from the calls above.
            Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
            {
                txtCodigo.selectAllAndFocus();
                bStatus.Content = "Movimento efetivado com sucesso.";
            }));
            // Drops the product grid's conditional formatting once the movement is settled.
            tableView1.FormatConditions.Clear();
        }

        /// <summary>
        /// Picks at most one automatic action from the active payment forms, in priority order
        /// NFCe, then CFe, then ticket. For example, with one NFCe form and one CFe form, only the
        /// NFCe path runs. A null Forma_Pagamento counts as false. If no form matches, nothing is
        /// issued.
        /// </summary>
        private void runDfeBasedOnFormaPagamento()
        {
            // NFCe, ao final da OS a nota será emitida automaticamente de acordo com as formas de pagamentos realizadas no Movimento_Financeiro
            if (movimento.FinanceiroOnlyAtivos.Exists(i => i.Forma_Pagamento?.SelfSendNfce ?? false)) enviarDocFiscal(configTela.AlterarNfceParaNfeCasoCnpj && movimento.Cli_For.isPessoaJuridica() ? Movimento_NFe.MODELO.NFe : Movimento_NFe.MODELO.NFCe, configTela.PrintChaveAcesso, false);
            // CFe, ao final da OS a nota será emitida automaticamente de acordo com as formas de pagamentos realizadas no Movimento_Financeiro
            else if (movimento.FinanceiroOnlyAtivos.Exists(i => i.Forma_Pagamento?.SelfSendCfe ?? false)) enviarDocFiscal(Movimento_NFe.MODELO.CFe, configTela.PrintChaveAcesso, false);
            else if (movimento.FinanceiroOnlyAtivos.Exists(i => i.Forma_Pagamento?.TicketAutomatico ?? false)) callImprimirTicketOS();
        }

        private void biEnviarNFSe_ItemClick(object sender, ItemClickEventArgs e)
        {
            sendNFSe();
        }

        /// <summary>
        /// Manual send passes false where the automatic path passes configTela.PrintChaveAcesso.
        /// </summary>
        private void sendNFSe() => enviarDocFiscal(Movimento_NFe.MODELO.NFSe, false, false);

        private void biEmailNFSe_ItemClick(object sender, ItemClickEventArgs e)
        {
            sendMailNFSe();
        }

        private void sendMailNFSe()
        {
            try
            {
                // An empty sequence label means the movement was never found or saved, so there is
                // nothing to email.
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    // The model is set to NFSe before Dados_NFe is read and before the email
                    // dialog receives the movement.
                    movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFSe;
                    // Status is compared as its description string, and only AUTORIZADA allows
                    // emailing.
                    if (movimento.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                    {
                        SaidaUI_Enviar_EmailNFe wd = new SaidaUI_Enviar_EmailNFe(movimento);
                        wd.ShowDialog();
                    }
                    else throw new ExceptionFP("Nota Fiscal deve estar Autorizada");
                }
                else throw new ExceptionFP("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biCancelarNFSe_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Cancellation goes through the shared helper with the NFSe model, its screen
            // permission and strCancelaNfse.
            cancelarDocFiscal(Movimento_NFe.MODELO.NFSe, Tela.CancelarNfse, strCancelaNfse);
        }

        private void exportNFSe()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFSe;
                    SaidaUI_ExportarNFe wd = new SaidaUI_ExportarNFe(movimento);
                    wd.ShowDialog();
                }
                else throw new ExceptionFP("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biPrintNFSe_ItemClick(object sender, ItemClickEventArgs e)
        {
            printNfse();
        }

        private void biAbrirObsProduto_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Movimento_Produto item = gridControl.getSelectedItemAndValidateRow<Movimento_Produto>();
                // The product is reloaded by Ide, so the observation shown comes from ProdutoBLL
                // and not from the grid row.
                Produto p = ProdutoBLL.getOnlyProduto(item.Produto.Ide);
                SaidaUI_Obs wd = new SaidaUI_Obs(p.Obs);
                wd.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biImportarPlaca_ItemClick(object sender, ItemClickEventArgs e)
        {
            importarPlaca();
        }

        private void importarPlaca()
        {
            try
            {
                // The inner catch reports lookup errors in bStatus. The outer finally hides the
                // splash screen in every case, including when the lookup throws.
                try
                {
                    string placa = string.Empty;
                    // The first of Campo1 through Campo10 whose ApiPlacasTipo is Placa supplies
                    // the plate. If none is configured, placa stays empty and the lookup still
                    // runs with it.
                    if (osConfig.Campo1.ApiPlacasTipo.Equals(ApiPlacasEnumerators.ApiPlacasEnumerator.Placa.toInt())) placa = txtCampo1.getStringValue();
                    else if (osConfig.Campo2.ApiPlacasTipo.Equals(ApiPlacasEnumerators.ApiPlacasEnumerator.Placa.toInt())) placa = txtCampo2.getStringValue();
                    else if (osConfig.Campo3.ApiPlacasTipo.Equals(ApiPlacasEnumerators.ApiPlacasEnumerator.Placa.toInt())) placa = txtCampo3.getStringValue();
                    else if (osConfig.Campo4.ApiPlacasTipo.Equals(ApiPlacasEnumerators.ApiPlacasEnumerator.Placa.toInt())) placa = txtCampo4.getStringValue();
                    else if (osConfig.Campo5.ApiPlacasTipo.Equals(ApiPlacasEnumerators.ApiPlacasEnumerator.Placa.toInt())) placa = txtCampo5.getStringValue();
                    else if (osConfig.Campo6.ApiPlacasTipo.Equals(ApiPlacasEnumerators.ApiPlacasEnumerator.Placa.toInt())) placa = txtCampo6.getStringValue();
                    else if (osConfig.Campo7.ApiPlacasTipo.Equals(ApiPlacasEnumerators.ApiPlacasEnumerator.Placa.toInt())) placa = txtCampo7.getStringValue();
                    else if (osConfig.Campo8.ApiPlacasTipo.Equals(ApiPlacasEnumerators.ApiPlacasEnumerator.Placa.toInt())) placa = txtCampo8.getStringValue();
                    else if (osConfig.Campo9.ApiPlacasTipo.Equals(ApiPlacasEnumerators.ApiPlacasEnumerator.Placa.toInt())) placa = txtCampo9.getStringValue();
                    else if (osConfig.Campo10.ApiPlacasTipo.Equals(ApiPlacasEnumerators.ApiPlacasEnumerator.Placa.toInt())) placa = txtCampo10.getStringValue();

                    // The splash screen opens only after the plate is read, so the finally block
                    // may hide a splash that was never shown.
                    App.initializeSplashScreen("Buscando informações do veículo pela placa, aguarde...");

                    // The lookup uses the logged-in branch's token.
                    ApiPlacasViewModel apiPlacasViewModel = ApiPlacasBLL.GetDadosPlaca(placa, Login.get.Filial.TokenApiPlacas);
                    // A null result leaves all fields untouched.
                    if (apiPlacasViewModel != null)
                    {
                        // Every field is passed with its own config, and setValorCampoApiPlacas
                        // decides what each one receives, so the plate field itself may be
                        // rewritten.
                        ApiPlacasBLL.setValorCampoApiPlacas(txtCampo1, osConfig.Campo1, apiPlacasViewModel);
                        ApiPlacasBLL.setValorCampoApiPlacas(txtCampo2, osConfig.Campo2, apiPlacasViewModel);
                        ApiPlacasBLL.setValorCampoApiPlacas(txtCampo3, osConfig.Campo3, apiPlacasViewModel);
                        ApiPlacasBLL.setValorCampoApiPlacas(txtCampo4, osConfig.Campo4, apiPlacasViewModel);
                        ApiPlacasBLL.setValorCampoApiPlacas(txtCampo5, osConfig.Campo5, apiPlacasViewModel);
                        ApiPlacasBLL.setValorCampoApiPlacas(txtCampo6, osConfig.Campo6, apiPlacasViewModel);
                        ApiPlacasBLL.setValorCampoApiPlacas(txtCampo7, osConfig.Campo7, apiPlacasViewModel);
                        ApiPlacasBLL.setValorCampoApiPlacas(txtCampo8, osConfig.Campo8, apiPlacasViewModel);
                        ApiPlacasBLL.setValorCampoApiPlacas(txtCampo9, osConfig.Campo9, apiPlacasViewModel);
                        ApiPlacasBLL.setValorCampoApiPlacas(txtCampo10, osConfig.Campo10, apiPlacasViewModel);
                    }
                }
                catch (Exception ex)
                {
                    bStatus.Content = ex.getExceptionMessage();
                }
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Chooses between sending and printing based on the NFSe status. An empty or PENDENTE
        /// status opens the send dialog. AUTORIZADA or cancelled opens printing. Any other status
        /// is reported as an error.
        /// </summary>
        private void printNfse()
        {
            try
            {
                if (lblSequencia.Label.ToString().isNotEmpty())
                {
                    movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFSe;
                    if (movimento.Dados_NFe.NFe_Situacao.isEmpty() || movimento.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.PENDENTE.toStringDescription()))
                    {
                        // The second argument is true here, and the dialog works on the same
                        // movement.
                        SaidaUIEnviarNFSe wd = new SaidaUIEnviarNFSe(movimento, true);
                        wd.ShowDialog();
                        // The window's movimento is replaced with the dialog's object after it
                        // closes, and the fiscal document list is refilled so later actions see
                        // the updated state.
                        movimento = wd.selObject;
                        fillDocFiscais();
                    }
                    else if (movimento.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()) || movimento.Dados_NFe.isCancelada())
                    {
                        // A cancelled note can still be printed, not only an authorised one.
                        NFe_Print wd = new NFe_Print(movimento);
                        wd.ShowDialog();
                    }
                    else throw new ExceptionFP("Nota Fiscal deve estar Autorizada para impressão");
                }
                else throw new ExceptionFP("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
