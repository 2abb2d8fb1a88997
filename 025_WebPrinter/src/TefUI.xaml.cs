/*
 * Runs one card payment for a TelriBex order from the query arguments App parsed. When the window
 * loads, it initializes TEF, checks for an open cash register, builds a movement with one
 * financial entry for the order and shows the TEF send window modally. A successful payment is
 * saved, confirmed to TelriBex, set active, saved again and printed; an unsuccessful one sends a
 * payment cancellation. Any exception goes to cancelaMovimento, which undoes as much as the flow
 * reached, and the application then shuts down. Every step is traced through App.logWebPrinter
 * under one correlation id per window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BLL;
using BLL.Configs;
using BLL.TelriBex;
using Entity;
using MibeVio.Comercial;
using Newtonsoft.Json;
using Util;
using Util.Exceptions;
using Util.Extensions;
using WpfKb.Controls;
using Window = System.Windows.Window;

namespace WebPrinter
{
    public partial class TefUI : Window
    {
        private Dictionary<string, string> queryArgs;
        private Entity.Configs.WebPrinterConfig config;
        /// <summary>
        /// A new GUID in hex without dashes, created per window, so all log lines of one payment
        /// can be grouped.
        /// </summary>
        private readonly string logCorrelationId = Guid.NewGuid().ToString("N");
        public TefUI(Dictionary<string, string> queryArgs, Entity.Configs.WebPrinterConfig config)
        {
            InitializeComponent();
            this.queryArgs = queryArgs;
            this.config = config;
            // The flow runs on Loaded, on the UI thread, after the window is shown; the
            // constructor only stores the inputs.
            this.Loaded += (o, e) => handleArgs(queryArgs);

        }
        /// <summary>
        /// executouComSucesso stays null until the TEF dialog returns, and the catch and finally
        /// read it to tell how far the flow got. movimento and financeiro start as empty objects,
        /// so logging and compensation have objects to work with even before generation.
        /// </summary>
        private void handleArgs(Dictionary<string, string> queryArgs)
        {
            bool? executouComSucesso = null;
            Entity.Movimento movimento = new Entity.Movimento();
            Entity.Movimento_Financeiro financeiro = new Entity.Movimento_Financeiro();
            // TryGetValue leaves codigoPedido null when the key is missing. valor, forma_pagamento
            // and parcela below use the indexer, which throws KeyNotFoundException into the catch.
            queryArgs.TryGetValue("codigo_pedido", out string codigoPedido);

            try
            {
                logInfo("Fluxo iniciado", $"Pedido={codigoPedido}; Filial={config.Filial}; OperacaoIde={config.Operacao__Ide}; Impressora={config.DefaultPrinter}");

                logInfo("Inicializando TEF");
                SaidaUI.inicializaTef();
                logInfo("TEF inicializado");

                // valor arrives in hundredths: "1550" becomes 1550 / 100 = 15.50, rounded to two
                // places.
                decimal valor = DecimalExtensions.getRound(ObjectExtension.toDecimal(queryArgs["valor"]) / 100, 2);
                string formaPagamento = queryArgs["forma_pagamento"];
                int parcela = ObjectExtension.toInt(queryArgs["parcela"]);
                logInfo("Argumentos processados", $"Pedido={codigoPedido}; Valor={valor}; FormaPagamento={formaPagamento}; Parcela={parcela}");

                logInfo("Configurando integração com TelriBex");
                // The session Bridge config feeds the TelriBex host and token. The session user
                // then becomes the configured TelriBex seller, and the open-register check below
                // uses that user.
                TelriBexBLL.configTelriBex = Login.get.Bridge;
                TelriBexBLL.fillHostAndToken(Login.get.Bridge);
                Login.get.User = TelriBexBLL.configTelriBex.VendedorTelriBex;

                // The Gourmet config is loaded only once per process and kept across later
                // requests.
                if (Login.get.Gourmet == null)
                {
                    logInfo("Carregando configuração Gourmet");
                    Login.get.Gourmet = Gourmet_ConfigBLL.get();
                }
                logInfo("Integração com TelriBex configurada", $"UsuarioIde={Login.get.User?.Ide}");

                logInfo("Validando caixa aberto");
                // Throws ExceptionFP when that user has no open register, before any movement or
                // payment exists.
                isValidCaixaAberto();
                logInfo("Caixa aberto validado", $"CaixaMovIde={Login.get.CaixaMov?.Ide}");

                logInfo("Consultando forma de pagamento", $"FormaPagamento={formaPagamento}");
                Entity.FormaPagamento fp = FormaPagamentoBLL.getCodigoIntegracao(formaPagamento);
                // Rejects a code with no match (empty Ide) or a payment method not flagged for
                // TEF.
                if (fp.Ide.isEmpty() || !fp.UtilizarTef)
                {
                    logWarning("Forma de pagamento inválida para TEF", $"FormaPagamento={formaPagamento}; FormaPagamentoIde={fp.Ide}; UtilizarTef={fp.UtilizarTef}");
                    throw new ExceptionFP($"Forma de pagamento não reconhecida ({formaPagamento})");
                }
                logInfo("Forma de pagamento validada", $"FormaPagamento={formaPagamento}; FormaPagamentoIde={fp.Ide}; UtilizarTef={fp.UtilizarTef}");

                logInfo("Gerando movimento para TEF", $"Pedido={codigoPedido}");
                movimento = MovimentoTelriBexBLL.genMovimentoForTef(codigoPedido, OperacaoBLL.get(config.Operacao__Ide));
                logInfo("Movimento gerado", getMovimentoLog(movimento));

                logInfo("Gerando financeiro para TEF", $"Valor={valor}; Parcela={parcela}");
                financeiro = Entity.Factory.MovimentoFinanceiroFactory.fromTefTelriBex(valor, fp, parcela);
                // The entry is attached before the send window opens, so the dialog and the later
                // saves and prints work on the same object.
                movimento.Financeiro.Add(financeiro);
                logInfo("Financeiro adicionado ao movimento", getFinanceiroLog(financeiro));

                logInfo("Criando janela de envio TEF");
                Window win = App.criaWindow(new SaidaUI_EnviarTEF(movimento, fp, valor, Movimento_Financeiro.TIPO.DEBITO, clienteAtraso: false, false, 0, false, false, financeiro, false), this);
                logInfo("Abrindo janela de envio TEF");
                // The payment is treated as successful only when this returns true; the branch
                // below reads .Value.
                executouComSucesso = win.ShowDialog();
                logInfo("Janela de envio TEF finalizada", $"ExecutouComSucesso={executouComSucesso}; {getFinanceiroLog(financeiro)}; {getTefLog(financeiro)}");

                if (executouComSucesso.Value)
                {
                    // The first save uses status APAGADO. ATIVO is set only after the TelriBex
                    // confirmation steps, followed by a second save.
                    movimento.Status = Util.Enumerators.Registro.Status.APAGADO.toInt();
                    logInfo("Movimento marcado temporariamente como apagado", getMovimentoLog(movimento));

                    logInfo("Salvando movimento da transação delivery", getMovimentoLog(movimento));
                    DeliveryBLL.saveMovimentoForDeliveryTransaction(movimento, movimento.Valor_Frete);
                    logInfo("Movimento da transação delivery salvo", getMovimentoLog(movimento));

                    logInfo("Enviando confirmação de pagamento ao TelriBex", $"Pedido={codigoPedido}; {getFinanceiroLog(financeiro)}");
                    MovimentoTelriBexBLL.sendConfirmacaoPagamento(codigoPedido, financeiro);
                    logInfo("Confirmação de pagamento enviada ao TelriBex", $"Pedido={codigoPedido}");

                    logInfo("Confirmando integração do pedido", $"Pedido={codigoPedido}");
                    PedidosBLL.confirmIntegracao(codigoPedido.toInt());
                    logInfo("Integração do pedido confirmada", $"Pedido={codigoPedido}");

                    logInfo("Validando confirmação do pagamento no TelriBex", $"Pedido={codigoPedido}; FormaPagamento={formaPagamento}");
                    bool pagamentoConfirmado = MovimentoTelriBexBLL.isPagamentoConfirmado(codigoPedido, formaPagamento);
                    logInfo("Validação da confirmação concluída", $"Pedido={codigoPedido}; PagamentoConfirmado={pagamentoConfirmado}");
                    // An unconfirmed payment does not stop the flow: it is logged, recorded and
                    // shown to the operator, and the movement is still set active and printed.
                    if (!pagamentoConfirmado)
                    {
                        logWarning("Pagamento não confirmado no TelriBex", $"Pedido={codigoPedido}; FormaPagamento={formaPagamento}");
                        CommonBLL.saveLog("WebPrinter", "Erro ao confirmar pagamento TelriBex. Pedido: " + codigoPedido + " Pagamento: " + formaPagamento);
                        MessageBox.Show("Confirme o pedido no caixa", "Erro ao confirmar pedido", MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    movimento.Status = Util.Enumerators.Registro.Status.ATIVO.toInt();
                    logInfo("Salvando movimento ativo", getMovimentoLog(movimento));
                    MovimentoBLL.save(movimento, abreCadMovimento: false, ignoreExceptionEmProdutoController: false);
                    logInfo("Movimento ativo salvo", getMovimentoLog(movimento));

                    // Print failures are caught here, so after a saved payment a printer problem
                    // only shows a message and does not trigger compensation.
                    try
                    {
                        logInfo("Imprimindo ticket", $"MovimentoIde={movimento.Ide}; Impressora={config.DefaultPrinter}");
                        TicketBLL.printTermica_Ticket(movimento, config.DefaultPrinter);
                        logInfo("Ticket impresso", $"MovimentoIde={movimento.Ide}; Impressora={config.DefaultPrinter}");

                        logInfo("Imprimindo comprovante TEF", $"MovimentoIde={movimento.Ide}; Impressora={config.DefaultPrinter}; {getTefLog(financeiro)}");
                        BLL.Tef.PrintTefBLL.printTEF(movimento, false, config.DefaultPrinter);
                        logInfo("Comprovante TEF impresso", $"MovimentoIde={movimento.Ide}; Impressora={config.DefaultPrinter}");
                    }
                    catch (Exception ex)
                    {
                        logException("Falha na impressão", ex, $"MovimentoIde={movimento.Ide}; Impressora={config.DefaultPrinter}");
                        CommonVr.hideSplashScreen();
                        MessageBox.Show(ex.getExceptionMessage(), "Erro ao imprimir", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    logInfo("Pagamento TEF não concluído; enviando cancelamento ao TelriBex", $"Pedido={codigoPedido}; {getFinanceiroLog(financeiro)}");
                    MovimentoTelriBexBLL.sendCancelamentoPagamento(codigoPedido, financeiro);
                    logInfo("Cancelamento enviado ao TelriBex", $"Pedido={codigoPedido}");
                }
                logInfo("Encerrando janela do fluxo TEF");
                // Reached on both the success and the non-success path. On an exception the app is
                // shut down instead.
                this.Close();
            }
            catch (Exception ex)
            {
                // Logs, compensates using the recorded progress, shows the message, then shuts
                // down the whole application, including the main window and the pipe listener.
                logException("Falha no fluxo TEF", ex, $"Pedido={codigoPedido}; ExecutouComSucesso={executouComSucesso}; {getMovimentoLog(movimento)}; {getFinanceiroLog(financeiro)}; {getTefLog(financeiro)}");
                App.logError(ex);
                cancelaMovimento(executouComSucesso, movimento, financeiro, codigoPedido);
                MessageBox.Show(ex.getExceptionMessage(), "ERRO", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
            }
            finally
            {
                logInfo("Ocultando splash do TEF");
                // Runs on every path, so the TEF splash never stays on screen.
                CommonVr.hideSplashScreen();
                logInfo("Fluxo TEF finalizado", $"Pedido={codigoPedido}; ExecutouComSucesso={executouComSucesso}; {getMovimentoLog(movimento)}");
            }

        }

        /// <summary>
        /// Picks the undo by progress. If the TEF dialog returned true, it checks whether the
        /// movement is efetivado in the database: if so it is desefetivado, otherwise the card
        /// transaction is reversed. If the dialog never returned true, it only sends the TelriBex
        /// cancellation. Its own failures are logged and not rethrown, so the caller still shows
        /// the error and shuts down.
        /// </summary>
        private void cancelaMovimento(bool? executouComSucesso, Entity.Movimento movimento, Entity.Movimento_Financeiro financeiro, string codigoPedido)
        {
            try
            {
                logInfo("Iniciando compensação do movimento", $"Pedido={codigoPedido}; ExecutouComSucesso={executouComSucesso}; {getMovimentoLog(movimento)}; {getFinanceiroLog(financeiro)}");
                // GetValueOrDefault treats null, meaning the failure came before the dialog
                // returned, the same as false.
                if (executouComSucesso.GetValueOrDefault())
                {
                    logInfo("Consultando efetivação do movimento", $"MovimentoIde={movimento.Ide}");
                    bool isEfetivado = MovimentoBLL.isEfetivadoDb(movimento.Ide);
                    logInfo("Consulta de efetivação concluída", $"MovimentoIde={movimento.Ide}; Efetivado={isEfetivado}");
                    if (isEfetivado)
                    {
                        logInfo("Desefetivando movimento", $"MovimentoIde={movimento.Ide}");
                        MovimentoBLL.desefetivarSaidaTransaction(movimento, new Tela() { Nome = "WebPrinter" });
                        logInfo("Movimento desefetivado", $"MovimentoIde={movimento.Ide}");
                    }
                    else
                    {
                        estornaTef(movimento, financeiro, codigoPedido);
                    }
                }
                else
                {
                    logInfo("Enviando cancelamento ao TelriBex durante compensação", $"Pedido={codigoPedido}; {getFinanceiroLog(financeiro)}");
                    MovimentoTelriBexBLL.sendCancelamentoPagamento(codigoPedido, financeiro);
                    logInfo("Cancelamento da compensação enviado ao TelriBex", $"Pedido={codigoPedido}");
                }
                logInfo("Compensação do movimento finalizada", $"Pedido={codigoPedido}; MovimentoIde={movimento.Ide}");
            }
            catch (Exception ex)
            {
                logException("Falha ao compensar movimento", ex, $"Pedido={codigoPedido}; {getMovimentoLog(movimento)}; {getFinanceiroLog(financeiro)}; {getTefLog(financeiro)}");
                App.logError(ex);
            }
        }

        /// <summary>
        /// Reverses the card transaction, prints the cancelled receipt, notifies TelriBex and
        /// updates the splash text. Only the print step is guarded. A failure in cancelarTEF or in
        /// the cancellation send skips the later steps and reaches the catch in cancelaMovimento.
        /// </summary>
        private void estornaTef(Entity.Movimento movimento, Entity.Movimento_Financeiro financeiro, string codigoPedido)
        {
            logInfo("Cancelando transação TEF", $"Pedido={codigoPedido}; {getFinanceiroLog(financeiro)}; {getTefLog(financeiro)}");
            BLL.Tef.CancelamentoVendaTefBLL.cancelarTEF(financeiro, false);
            logInfo("Transação TEF cancelada", $"Pedido={codigoPedido}; {getTefLog(financeiro)}");

            logInfo("Imprimindo comprovante TEF cancelado", $"MovimentoIde={movimento.Ide}; Impressora={config.DefaultPrinter}");
            try
            {
                BLL.Tef.PrintTefBLL.printTEF(movimento, true, config.DefaultPrinter);
                logInfo("Comprovante TEF cancelado impresso", $"MovimentoIde={movimento.Ide}; Impressora={config.DefaultPrinter}");
            }
            catch (Exception ex)
            {
                logException("Falha ao imprimir comprovante TEF cancelado", ex, $"MovimentoIde={movimento.Ide}; Impressora={config.DefaultPrinter}");
            }

            logInfo("Enviando cancelamento do estorno ao TelriBex", $"Pedido={codigoPedido}");
            MovimentoTelriBexBLL.sendCancelamentoPagamento(codigoPedido, financeiro);
            logInfo("Cancelamento do estorno enviado ao TelriBex", $"Pedido={codigoPedido}");

            CommonVr.setTefSplashScreenState("Pedido cancelado e estornado");
            logInfo("Estorno TEF finalizado", $"Pedido={codigoPedido}; MovimentoIde={movimento.Ide}");
        }

        private void isValidCaixaAberto()
        {
            if (Financeiro_Caixa_MovBLL.hasNotCaixaMovAbertoByUsuario(Login.get.User))
                throw new ExceptionFP("Caixa é obrigatório, chame o atendente");
        }

        /// <summary>
        /// INFO and WARN lines share this window's correlation id, so one payment's steps can be
        /// followed in the daily file.
        /// </summary>
        private void logInfo(string step, string details = "") => App.logWebPrinter(logCorrelationId, "INFO", step, details);

        private void logWarning(string step, string details = "") => App.logWebPrinter(logCorrelationId, "WARN", step, details);

        /// <summary>
        /// The ERROR line appends the exception type, full message and stack trace, each flattened
        /// to a single line.
        /// </summary>
        private void logException(string step, Exception ex, string details = "")
        {
            string exceptionDetails = details + "; ExceptionType=" + ex.GetType().FullName +
                                      "; Message=" + formatLogValue(ex.getCompleteExceptionMessage()) +
                                      "; StackTrace=" + formatLogValue(ex.StackTrace);
            App.logWebPrinter(logCorrelationId, "ERROR", step, exceptionDetails);
        }

        /// <summary>
        /// CRLF is replaced before lone CR and LF, so a Windows line break becomes one " | " rather
        /// than two. A null value becomes empty.
        /// </summary>
        private string formatLogValue(string value) => value?.Replace("\r\n", " | ").Replace("\r", " | ").Replace("\n", " | ") ?? string.Empty;

        /// <summary>
        /// Null-safe summaries used in log details. They print the current field values, which may
        /// still be defaults before generation or saving.
        /// </summary>
        private string getMovimentoLog(Entity.Movimento movimento)
            => movimento == null ? "Movimento=null" : $"MovimentoIde={movimento.Ide}; MovimentoStatus={movimento.Status}; NroPedidoTelriBex={movimento.NroPedidoTelriBex}; TotalFinal={movimento.Total_Final}";

        private string getFinanceiroLog(Entity.Movimento_Financeiro financeiro)
            => financeiro == null ? "Financeiro=null" : $"FinanceiroIde={financeiro.Ide}; MovimentoIde={financeiro.Movimento__Ide}; Valor={financeiro.Valor}; Tipo={financeiro.Tipo}; Parcelas={financeiro.Cartao_Qtde}; FinanceiroStatus={financeiro.Status}";

        private string getTefLog(Entity.Movimento_Financeiro financeiro)
        {
            // The TEF record may be absent before or after a failed dialog; the summary then reads
            // "Tef=null".
            Entity.Movimento_TEF tef = financeiro?.Movimento_TEF;
            return tef == null ? "Tef=null" : $"TefIde={tef.Ide}; TefStatus={tef.Status_TEF}; ModeloTef={tef.ModeloTEF}; RedeAdquirente={tef.Rede_Adquirente}; Nsu={tef.NSU}; CodigoAutorizacao={tef.Codigo_Autorizacao}";
        }
    }
}
