/*
 * Drives card sales, reversals, a document-number capture and an admin reversal menu through a
 * native payment library over P/Invoke, and turns the results into Movimento_TEF records. A
 * transaction starts with startTransaction, then loops on continueTransaction while the code is
 * NotFinished. capturaValores answers each request, either with a preset value or by opening a
 * dialog through the static TefInput and polling until the user closes it. finishTransaction then
 * confirms with 0 or reverts with 9. All native calls write into the same static result and output
 * buffers, and each wrapper parses them right after its own call. For sales, clearing
 * Login.get.Executando_TEF cancels the running transaction through execTransaction's helper tasks.
 */
using Entity;
using Entity.Configs;
using Entity.Parameter;
using Entity.Tef.Destaxa;
using Entity.Tef.SoftwareExpress;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Entity.Tef;
using Util;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;
using DestaxaEnumerators = Entity.Enumerators.TefEnumerators.DestaxaEnumerators;
using SiTefInputTipoEnumerator = Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators.SiTefInputTipoEnumerator;

namespace BLL.Tef.DestaxaDll
{
    public class DestaxaCoreBLL
    {
        #region attributes and const 

        /// <summary>
        /// Two-byte result code written by every native call; each wrapper refills it with ASCII
        /// '0' first, so the previous call's code is not carried over.
        /// </summary>
        private static byte[] result = new byte[2];
        /// <summary>
        /// Response buffer for the start and continue calls, zeroed before each one;
        /// OutputParamSize mirrors its length.
        /// </summary>
        private static byte[] output = new byte[99000];
        private const int OutputParamSize = 99000;
        /// <summary>
        /// True only while processTransaction is inside its continue loop; awaitTef reads it to
        /// decide whether a cancellation must be sent to the native side.
        /// </summary>
        private static bool isTransactionInProgress = false;
        private static bool cancellationRequested = false;
        /// <summary>
        /// Folder under the application base directory, used as the native client's working
        /// directory and for the daily transaction logs; it is created on demand before use.
        /// </summary>
        private static readonly string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "Destaxa");

        #endregion

        #region entry points

        /// <summary>
        /// Initializes the native client with an ASCII config string; only a result code comes
        /// back, written into resultado.
        /// </summary>
        [DllImport("libdll-integracao-tef", CharSet = CharSet.Ansi)]
        public static extern void iniciaClientDestaxa(byte[] resultado, byte[] entrada, int tamanhoEntrada);

        /// <summary>
        /// Starts the operation named by operacao (this class uses "CRT", "PIX", "EST" and "CPF")
        /// with the parameter text entrada; the result code goes to resultado and the response data
        /// to saida.
        /// </summary>
        [DllImport("libdll-integracao-tef", CharSet = CharSet.Ansi)]
        public static extern void iniciaTransacaoDestaxa(byte[] resultado, byte[] operacao, byte[] entrada, int tamanhoEntrada,
          byte[] saida, out int tamanhoSaida);

        /// <summary>
        /// Sends the answer to the pending request, or empty text, and receives the next request or
        /// the final result in the same buffers as the start call.
        /// </summary>
        [DllImport("libdll-integracao-tef", CharSet = CharSet.Ansi)]
        public static extern void continuaTransacaoDestaxa(byte[] resultado, byte[] entrada, int tamanhoEntrada,
          byte[] saida, out int tamanhoSaida);

        /// <summary>
        /// Closes the current transaction; this class passes 0 to confirm and 9 to revert or
        /// cancel.
        /// </summary>
        [DllImport("libdll-integracao-tef", CharSet = CharSet.Ansi)]
        public static extern void finalizaTransacaoDestaxa(byte[] resultado, int confirmacao);

        #endregion

        #region methods

        /// <summary>
        /// Returns the init result. When the client reports a pending transaction, that transaction
        /// is reverted first. Because revertTransaction reuses the static result buffer, the
        /// returned code is then the one written by the finish call, not PendingTransaction.
        /// </summary>
        public static DestaxaResult startClient(DestaxaConfig config)
        {
            byte[] input = Encoding.ASCII.GetBytes(string.Join(";", config.getInputConfigs()));
            result.fill((byte)'0');
            iniciaClientDestaxa(result, input, input.Length);
            if (new DestaxaResult(result).Code.Equals(DestaxaEnumerators.ResultEnumerator.PendingTransaction.toStringDescription()))
                revertTransaction();
            return new DestaxaResult(result);
        }

        public static DestaxaResult startTransaction(string transactionCode, string inputParams)
        {
            // Both shared buffers are reset so that the parsed result carries only this call's
            // code and data.
            result.fill((byte)'0');
            output.fill(00);
            byte[] transactionParam = Encoding.ASCII.GetBytes(transactionCode.ToString());
            byte[] paramsInput = Encoding.ASCII.GetBytes(inputParams);
            int saidaSize = OutputParamSize;
            iniciaTransacaoDestaxa(result, transactionParam, paramsInput, paramsInput.Length, output, out saidaSize);
            return new DestaxaResult(result, output);
        }

        public static DestaxaResult continueTransaction(string inputParams)
        {
            result.fill((byte)'0');
            byte[] paramsInput = Encoding.ASCII.GetBytes(inputParams);
            output.fill(00);
            int saidaSize = OutputParamSize;
            // Waits 100 ms before each continue call; processTransaction makes one such call per
            // client request, so each round trip costs at least that delay.
            Thread.Sleep(100);
            continuaTransacaoDestaxa(result, paramsInput, paramsInput.Length, output, out saidaSize);
            return new DestaxaResult(result, output);
        }
        public static DestaxaResult finishTransaction(int code)
        {
            result.fill((byte)'0');
            // Waits 300 ms before closing; cancelTransacaoEmAndamento may follow this with up to
            // two continue calls.
            Thread.Sleep(300);
            finalizaTransacaoDestaxa(result, code);
            return new DestaxaResult(result);
        }

        /// <summary>
        /// Runs a sale for financeiro. The "PIX" code is used when the card administrator is marked
        /// Pix, otherwise "CRT". getTefValues then stores the mapped record on
        /// financeiro.Movimento_TEF.
        /// </summary>
        internal static void efetuarTefDestaxaDll(Movimento_Financeiro financeiro, TefProgressoParameter progressoParameter)
        {
            // Must be true before the transaction starts, because execTransaction's monitor
            // cancels as soon as it finds the flag false.
            Login.get.Executando_TEF = true;

            string transaction = financeiro.AdministradoraCartao.Pix ? "PIX" : "CRT";
            DestaxaResult result = efetuaOperacaoCartao(progressoParameter, financeiro, transaction);
            Movimento_TEF tef = getTefValues(result, financeiro);
        }

        #region methods - client

        /// <summary>
        /// Inicia a comunicação com o client da destaxa
        /// </summary>
        public static void startClient()
        {
            // The working directory must exist before the client is started with it as its log
            // location.
            Tool.createDirectory(logPath);

            var config = new DestaxaConfig();
            config.Inputs.Add("versao", "37.35.531");
            config.Inputs.Add("aplicacao", "MibeVio");
            config.Inputs.Add("diretorio_trabalho", logPath);
            config.Inputs.Add("nome_arquivo_log", "destaxa-dll.txt");
            config.Inputs.Add("nivel_log", "1");

            // The terminal comes from the PDV configuration, else from Gourmet; with neither, no
            // terminal key is sent. Example: TerminalPinpad "01" is sent as "T01".
            string terminalPinpad = Login.get.PDV?.TerminalPinpad ?? Login.get.Gourmet?.TerminalPinpad ?? string.Empty;
            if (terminalPinpad.isNotEmpty())
                config.Inputs.Add("terminal", "T" + terminalPinpad);

            startClient(config);
        }

        #endregion

        #region methods - operação

        /// <summary>
        /// Maps a successful result's Params into a new Movimento_TEF and attaches it to
        /// financeiro. transacao_rede, transacao_nsu and transacao_data are read by indexer, so a
        /// result lacking any of them throws KeyNotFoundException; the other keys fall back to
        /// defaults.
        /// </summary>
        private static Movimento_TEF getTefValues(DestaxaResult result, Movimento_Financeiro financeiro)
        {
            var tef = new Movimento_TEF();
            tef.Ide = Guid.NewGuid();
            tef.ModeloTEF = Login.get.Filial.ModeloTEF;
            tef.Movimento_Financeiro__Ide = financeiro.Ide;
            tef.Status_TEF = "1";

            tef.Rede_Adquirente = result.Params["transacao_rede"];
            tef.Qtd_Parcelas = result.Params.TryGetValue("transacao_parcela", out string transacao_parcela) ? transacao_parcela.toInt() : default;
            tef.NSU = tef.NSU_Original = result.Params["transacao_nsu"];
            // The authorization code falls back to the NSU when it is missing or empty. Example:
            // NSU "123456" with no authorization stores "123456" in both fields.
            tef.Codigo_Autorizacao = result.Params.TryGetValue("transacao_autorizacao", out string transacao_autorizacao) && transacao_autorizacao.isNotEmpty() ? transacao_autorizacao : tef.NSU;
            tef.Codigo_Controle = result.Params.TryGetValue("transacao_codigo_vspague", out string transacao_codigo_vspague) ? transacao_codigo_vspague : string.Empty;
            tef.Data_Rede_Original = tef.Data_Pre_Datado = tef.Data_Comprovante = result.Params["transacao_data"].toDateTime();
            // The full parameter set is kept as JSON; carregarComprovanteDestaxaDll later rebuilds
            // the receipts from it.
            tef.Arq_Confirmacao_Venda = result.Params.toJson();
            tef.Versao_MibeVio = Login.get.AppVersion;
            tef.Via_Unica_Comprovante = null;
            tef.Via_Reduzida_Comprovante = null;
            // Receipt text is split on CR or LF with empty entries removed, so "A\r\nB" gives
            // ["A","B"] and blank lines vanish; a missing key yields an empty list.
            tef.Via_Estabelecimento_Comprovante = result.Params.TryGetValue("transacao_comprovante_1via", out string via) ? via.Split(new[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>();
            tef.Via_Cliente_Comprovante = result.Params.TryGetValue("transacao_comprovante_2via", out string via2) ? via2.Split(new[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>();

            financeiro.Movimento_TEF = tef;

            if (financeiro.isCartao())
            {
                // The administrator is looked up by "administradora | produto | bandeira", built
                // from three required keys; the current administrator is kept when the lookup
                // returns an empty Ide.
                AdministradoraCartao administradoraCartao = AdministradoraCartaoBLL.getAdministradoraCartaoByIdentificadorTef(result.Params["transacao_administradora"] + " | " + result.Params["transacao_produto"] + " | " + result.Params["codigo_bandeira"], true);
                financeiro.AdministradoraCartao = GuidExtension.isEmpty(administradoraCartao.Ide) ? financeiro.AdministradoraCartao : administradoraCartao;
            }

            return tef;
        }

        /// <summary>
        /// Builds the sale parameters, runs the transaction, then confirms it with finish code 0.
        /// Confirmation is reached only when no exception escapes: processTransaction throws on any
        /// non-success code, and .Result rethrows that exception wrapped in an AggregateException.
        /// </summary>
        public static DestaxaResult efetuaOperacaoCartao(TefProgressoParameter progressoParameter, Movimento_Financeiro financeiro, string transaction)
        {
            var config = new DestaxaConfig();
            string cardType = financeiro.isCartaoCredito() ? "Credito" : "Debito";

            // Payment mode: a debit administrator flagged DebitoPreDatado sends "Pre-datado".
            // Otherwise more than one installment sends "Parcelado" and one sends "A vista".
            // Example: Cartao_Qtde 3 on credit gives "Parcelado".
            if (financeiro.AdministradoraCartao.isDebito() && financeiro.AdministradoraCartao.DebitoPreDatado)
                config.AddParamTransacaoPagamento("Pre-datado");
            else
                config.AddParamTransacaoPagamento(financeiro.Cartao_Qtde.atLeastOne() > 1 ? "Parcelado" : "A vista");

            // For a payment that is not a card, only the payment mode and the value are sent.
            if (financeiro.isCartao())
            {
                config.AddParamTransacaoTipoCartao(cardType);
                config.addParamTransacaoQtdeParcelas(financeiro.Cartao_Qtde);
            }

            config.AddParamTransacaoValor(financeiro.Valor);
            DestaxaResult result = verificaTransacaoPendenteAndRunAgain(progressoParameter, config, financeiro, transaction);

            confirmTransaction();
            return result;
        }

        /// <summary>
        /// Runs the transaction once more when it succeeds without transacao_nsu. The first
        /// transaction is reverted with code 9 and the whole sequence repeats. The retry happens at
        /// most once, and its result is returned as is, with or without an NSU.
        /// </summary>
        public static DestaxaResult verificaTransacaoPendenteAndRunAgain(TefProgressoParameter progressoParameter, DestaxaConfig config, Movimento_Financeiro financeiro, string transaction)
        {
            // .Result blocks the caller until the transaction and its helper tasks have ended.
            DestaxaResult result = execTransaction(transaction, config, progressoParameter, financeiro).Result;

            if (result.Code.Equals(DestaxaEnumerators.ResultEnumerator.Success.toStringDescription()) && !result.Params.ContainsKey("transacao_nsu"))
            {
                revertTransaction();
                result = execTransaction(transaction, config, progressoParameter, financeiro).Result;
            }

            return result;
        }
        /// <summary>
        /// Runs processTransaction alongside two helper tasks that share one
        /// CancellationTokenSource. The monitor polls Login.get.Executando_TEF every 100 ms and
        /// cancels the token when the flag turns false. awaitTef reacts to that token by cancelling
        /// the native transaction. The finally block cancels the token so the monitor loop ends,
        /// then awaits the monitor before returning.
        /// </summary>
        private static async Task<DestaxaResult> execTransaction(string transaction, DestaxaConfig config,
            TefProgressoParameter parameter, Movimento_Financeiro financeiro)
        {
            using (var cts = new CancellationTokenSource())
            {
                var monitorTask = Task.Run(async () =>
                {
                    while (Login.get.Executando_TEF && !cts.IsCancellationRequested)
                        await Task.Delay(100);

                    // Cancels only when the loop ended because the flag dropped; an exit caused by
                    // the token itself needs nothing more.
                    if (!Login.get.Executando_TEF)
                        cts.Cancel();
                }); // task para verificar a cada 100ms se precisa fechar o terminal pelo usuário

                var execTefTask = Task.Run(() => processTransaction(transaction, config, parameter, financeiro, cts.Token));
                var awaitCancelPixTask = Task.Run(() => awaitTef(execTefTask, cts.Token)); // task que aguarda o resultado do pix e dispara a notificação de fechar o terminal de pagamento
                try
                {
                    // An exception from processTransaction surfaces here and skips the return,
                    // after the finally block has stopped the monitor.
                    await Task.WhenAll(execTefTask, awaitCancelPixTask);
                }
                finally
                {
                    cts.Cancel();
                    await monitorTask;
                }

                // Both awaited tasks have finished at this point, so Result does not block.
                return execTefTask.Result;
            }
        }

        /// <summary>
        /// Waits until the transaction task completes or the token is cancelled. If the task
        /// completes first, the method returns without touching the native side. After a
        /// cancellation, a transaction still inside its continue loop is ended through
        /// cancelTransacaoEmAndamento, and the flag is cleared.
        /// </summary>
        private static async Task awaitTef(Task<DestaxaResult> taskPix, CancellationToken cancellationToken = default)
        {
            while (!cancellationToken.IsCancellationRequested && !taskPix.IsCompleted)
                await Task.Delay(100);

            if (taskPix.IsCompleted && !cancellationToken.IsCancellationRequested)
                return;

            if (isTransactionInProgress)
            {
                cancelTransacaoEmAndamento();
                isTransactionInProgress = false;
            }
        }
        /// <summary>
        /// Runs one native transaction end to end and returns its final result. It throws
        /// ExceptionFP on cancellation or on any final code other than Success. Each step is
        /// appended to a per-day log file named processTransaction- plus the current yyyyMMdd.
        /// </summary>
        private static async Task<DestaxaResult> processTransaction(string transaction, DestaxaConfig config, TefProgressoParameter parameter, Movimento_Financeiro financeiro, CancellationToken cancellationToken = default)
        {
            // Cleared up front, so that awaitTef does not cancel a transaction that has not yet
            // entered the continue loop.
            isTransactionInProgress = false;
            Tool.createDirectory(logPath);
            string logFilePath = Path.Combine(logPath, $"processTransaction-{DateTime.Now:yyyyMMdd}.txt");

            // A cancellation that arrived before the start sends nothing to the native side.
            if (cancellationToken.IsCancellationRequested)
                throw new ExceptionFP("Operação cancelada");

            string inputConfigs = config.getInputConfigs();
            DestaxaResult result = startTransaction(transaction, inputConfigs);
            File.AppendAllText(logFilePath, $"{DateTime.Now} - startTransaction - transaction: {transaction} - inputConfigs: {inputConfigs} - code: {getLogValue(result.Code)} - data: {getLogValue(result.Data)} - params: {getParamsLog(result)}{Environment.NewLine}");

            // If the cancellation arrived during the start call, the just-started transaction is
            // ended with the cancel sequence before throwing.
            if (cancellationToken.IsCancellationRequested)
            {
                result = cancelTransacaoEmAndamento();
                File.AppendAllText(logFilePath, $"{DateTime.Now} - cancelTransaction - code: {getLogValue(result.Code)} - data: {getLogValue(result.Data)} - params: {getParamsLog(result)}{Environment.NewLine}");
                throw new ExceptionFP("Operação cancelada");
            }

            // From here until the loop ends, a cancellation is handled by awaitTef rather than by
            // this method.
            isTransactionInProgress = true;
            // Each NotFinished result is a request from the client. capturaValores produces the
            // answer text ("informacao=..." or empty), and continueTransaction sends it and
            // returns the next request or the final result.
            while (result.Code.Equals(DestaxaEnumerators.ResultEnumerator.NotFinished.toStringDescription()))
            {
                string dados = capturaValores(result.Params, parameter, financeiro);
                // Values typed for a confidential request are logged as "***" instead of their
                // text.
                string dadosLog = isColetaConfidencial(result.Params) ? "***" : getLogValue(dados);
                File.AppendAllText(logFilePath, $"{DateTime.Now} - while - receivedParams: {getParamsLog(result)} - dados: {dadosLog}{Environment.NewLine}");
                result = continueTransaction(dados);
                File.AppendAllText(logFilePath, $"{DateTime.Now} - continueTransaction - code: {getLogValue(result.Code)} - data: {getLogValue(result.Data)} - params: {getParamsLog(result)}{Environment.NewLine}");
            }

            isTransactionInProgress = false;
            File.AppendAllText(logFilePath, $"{DateTime.Now} - finalResult - code: {getLogValue(result.Code)} - data: {getLogValue(result.Data)} - params: {getParamsLog(result)}{Environment.NewLine}");
            // The message combines the code and trataMsgError's text. Example: a failure whose
            // mensagem is "Cartao recusado" throws "<code> - Cartao recusado".
            if (result.Code.isNotEquals(DestaxaEnumerators.ResultEnumerator.Success.toStringDescription()))
                throw new ExceptionFP(result.Code + " - " + trataMsgError(result));

            return result;
        }

        /// <summary>
        /// Returns true only when the request's "tipo" parses to Confidencial; a missing, empty or
        /// unparsable tipo counts as not confidential.
        /// </summary>
        private static bool isColetaConfidencial(SortedDictionary<string, string> keyValues)
        {
            if (!keyValues.TryGetValue("tipo", out string tipo) || tipo.isEmpty())
                return false;

            try
            {
                return DestaxaEnumerators.TipoColetaDestaxaEnumerator.Confidencial.Equals(tipo.toEnumValue<DestaxaEnumerators.TipoColetaDestaxaEnumerator>());
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Renders Params as JSON for the log lines, with NUL characters stripped from keys and
        /// values.
        /// </summary>
        private static string getParamsLog(DestaxaResult result) => result.Params.ToDictionary(i => getLogValue(i.Key), i => getLogValue(i.Value)).toJson();

        /// <summary>
        /// Null becomes empty, and embedded NUL characters are removed so that they do not end up
        /// in the log text.
        /// </summary>
        private static string getLogValue(string value) => (value ?? string.Empty).Replace("\0", string.Empty);

        /// <summary>
        /// Cancels the running transaction: it finishes with 9; if the client still reports
        /// NotFinished, it sends an empty answer; if the result is still NotFinished, it answers
        /// "informacao=Sim". The last result is returned whatever its code.
        /// </summary>
        private static DestaxaResult cancelTransacaoEmAndamento()
        {
            DestaxaResult result;
            result = finishTransaction(9);
            if (result.Code.Equals(DestaxaEnumerators.ResultEnumerator.NotFinished.toStringDescription()))
            {
                result = continueTransaction(string.Empty);
                if (result.Code.Equals(DestaxaEnumerators.ResultEnumerator.NotFinished.toStringDescription()))
                {
                    string sim = $"informacao=Sim";
                    result = continueTransaction(sim);
                }
            }

            return result;
        }

        /// <summary>
        /// Communication errors get a fixed message; any other code uses Params["mensagem"], read
        /// by indexer.
        /// </summary>
        private static string trataMsgError(DestaxaResult result)
        {
            if (result.Code.Equals(DestaxaEnumerators.ResultEnumerator.ErrorCommunicating.toStringDescription()))
                return "Erro ao comunicar com o client do Destaxa";
            else
                return result.Params["mensagem"];
        }

        #region capturar opções

        /// <summary>
        /// Answers one client request. Requests with "tipo" are answered by fixed rules or by a
        /// user dialog through the static TefInput, and the answer is returned as
        /// "informacao=&lt;value&gt;". Requests with "automacao_coleta_mensagem_tipo" carry a QR
        /// code, and all others carry a message to display. An empty return means no data, and the
        /// caller sends it as is.
        /// </summary>
        private static string capturaValores(SortedDictionary<string, string> keyValues, TefProgressoParameter parameter, Movimento_Financeiro financeiro)
        {
            // Trata coleta de dados de mensagens/QR Code de PIX
            bool isMensagemOuPix = keyValues.ContainsKey("automacao_coleta_mensagem_tipo");
            // mensagem is null when the request has no such key.
            keyValues.TryGetValue("mensagem", out var mensagem);

            // Trata coleta de dados da Destaxa utilizando as tags "Tipo" e "Mascara"
            if (keyValues.ContainsKey("tipo"))
            {
                try
                {
                    // Pega tipo e máscara para identificar se o que está sendo coletado é o mesmo que as regras mapeadas
                    keyValues.TryGetValue("tipo", out string tipo);
                    keyValues.TryGetValue("mascara", out string mascara);
                    // Called for validation only: an empty, unknown or None tipo throws
                    // ExceptionFP before any answer is built, which ends processTransaction with
                    // that exception.
                    getTipoColeta(tipo, mascara);

                    // Installment requests are answered directly with the sale's count from
                    // atLeastOne(). Example: 3 installments sends "informacao=3".
                    if (keyValues.TryGetValue("chave", out var chave) && chave.Equals("transacao_parcela"))
                        return "informacao=" + financeiro.Cartao_Qtde.atLeastOne();

                    // The chain tests, in order: payment mode, financing and product choices (each
                    // preselected from the options, else shown to the user); a message containing
                    // "cancelamento", answered "informacao=Sim"; a message equal to "Bom para"
                    // ignoring case and accents, answered with today plus DiasDemaisParcelas days,
                    // so 30 gives the date 30 days ahead; a first-installment due date, answered
                    // with today plus Dias; then any other request with options as a choice list,
                    // or else a typed field.
                    if (keyValues.TryGetValue("chave", out string chavePagamento) && chavePagamento.Equals("transacao_pagamento"))
                    {
                        // Options arrive '|'-separated. A single installment picks the first
                        // option containing "Vista", more installments pick the first containing
                        // "Loja". With no match, the options are shown to the user.
                        var informacoes = keyValues["opcao"].Split('|');

                        if (financeiro.Cartao_Qtde.atLeastOne().Equals(1))
                            Entity.Tef.SoftwareExpress.TefInput.Retorno = informacoes.FirstOrDefault(i => i.Contains("Vista")) ?? string.Empty;
                        else
                            Entity.Tef.SoftwareExpress.TefInput.Retorno = informacoes.FirstOrDefault(i => i.Contains("Loja")) ?? string.Empty;

                        if (Entity.Tef.SoftwareExpress.TefInput.Retorno.isEmpty())
                            showOpcoes(keyValues, parameter, mensagem);
                    }
                    else if (keyValues.TryGetValue("chave", out string chaveFinanciado) && chaveFinanciado.Equals("transacao_financiado"))
                    {
                        var informacoes = keyValues["opcao"].Split('|');
                        // Picks the first option containing "Estabelecimento"; otherwise the user
                        // chooses.
                        Entity.Tef.SoftwareExpress.TefInput.Retorno = informacoes.FirstOrDefault(i => i.Contains("Estabelecimento")) ?? string.Empty;

                        if (Entity.Tef.SoftwareExpress.TefInput.Retorno.isEmpty())
                            showOpcoes(keyValues, parameter, mensagem);
                    }
                    else if (keyValues.TryGetValue("chave", out string chaveProdutoVenda) && chaveProdutoVenda.Equals("transacao_produto"))
                    {
                        var informacoes = keyValues["opcao"].Split('|');

                        // Only credit sales preselect the option matched by the literal below;
                        // other sales, or no match, fall through to the user's choice.
                        if (financeiro.isCartaoCredito())
                            Entity.Tef.SoftwareExpress.TefInput.Retorno = informacoes.FirstOrDefault(i => i.Contains("Credito-Userede")) ?? string.Empty;

                        if (Entity.Tef.SoftwareExpress.TefInput.Retorno.isEmpty())
                            showOpcoes(keyValues, parameter, mensagem);
                    }
                    else if (mensagem?.Contains("cancelamento") == true)// Estorno
                        return "informacao=Sim";
                    else if (mensagem.equalsIgnoreCaseAccents("Bom para"))
                    {
                        // pré datado -> bom para: +X dias (informado na administradora)
                        return $"informacao={DateTime.Now.Date.AddDays(financeiro.AdministradoraCartao.DiasDemaisParcelas).toStringFormat()}";
                    }
                    else if (keyValues.TryGetValue("chave", out string chaveBomPara) && chaveBomPara.Equals("transacao_parcela_vencimento"))
                    {
                        // pré datado -> a primeira parcela: +X dias (informado na administradora)
                        return $"informacao={DateTime.Now.Date.AddDays(financeiro.AdministradoraCartao.Dias).toStringFormat()}";
                    }
                    else if (keyValues.ContainsKey("opcao"))
                        showOpcoes(keyValues, parameter, mensagem);
                    else
                        showInputDigitado(keyValues, parameter, mensagem);

                    // A selected option wins over typed or preselected text; when both are empty,
                    // the method falls through and returns empty text.
                    string informacao = Entity.Tef.SoftwareExpress.TefInput.OpcaoSelecionada.isNotEmpty()
                        ? Entity.Tef.SoftwareExpress.TefInput.OpcaoSelecionada : Entity.Tef.SoftwareExpress.TefInput.Retorno;

                    if (informacao.isNotEmpty())
                        return "informacao=" + informacao;
                }
                finally
                {
                    // Resets the shared TefInput on every exit, including exceptions, so the next
                    // request or dialog starts from defaults.
                    Entity.Tef.SoftwareExpress.TefInput.setDefaultValues();
                }
            }
            else if (isMensagemOuPix)
            {
                // The message is split on '|' and its second part is reported as the QR code, so
                // the message must contain at least one '|'.
                string[] arrayMensagem = mensagem.Split('|');
                parameter.ProgressoPixQrCode.Report(arrayMensagem[1]);
            }
            else
            {
                // Plain status messages go to the splash screen or to the progress reporter, and
                // the request gets an empty answer.
                reportMensagem(parameter, mensagem);
            }

            return string.Empty;
        }

        /// <summary>
        /// Exibe as opções para o usuário selecionar
        /// </summary>
        private static void showOpcoes(SortedDictionary<string, string> keyValues, TefProgressoParameter progressoParameter, string mensagem)
        {
            // Options are shown ';'-separated, so "A|B" becomes "A;B". The worker thread then
            // polls every 100 ms until isAguardarInputUsuario turns false, and capturaValores
            // reads OpcaoSelecionada or Retorno. Without "opcao", nothing is shown.
            if (keyValues.ContainsKey("opcao"))
            {
                if (mensagem.isNotEmpty())
                    reportMensagem(progressoParameter, mensagem);

                Entity.Tef.SoftwareExpress.TefInput.Titulo = "Opções: ";
                Entity.Tef.SoftwareExpress.TefInput.Opcoes = keyValues["opcao"].Replace('|', ';');
                Entity.Tef.SoftwareExpress.TefInput.IsSimNao = false;

                progressoParameter.ProgressoShowInput.Report(true);
                Entity.Tef.SoftwareExpress.TefInput.IsWindowOpened = true;
                while (Entity.Tef.SoftwareExpress.TefInput.isAguardarInputUsuario())
                    Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Exibe os campos para o usuário digitar um valor
        /// </summary>
        private static void showInputDigitado(SortedDictionary<string, string> keyValues, TefProgressoParameter progressoParameter, string mensagem)
        {
            keyValues.TryGetValue("tipo", out string tipo);
            keyValues.TryGetValue("mascara", out string mascara);

            // On the capturaValores path, the same tipo and mascara already passed getTipoColeta
            // there, so this call returns the parsed type.
            DestaxaEnumerators.TipoColetaDestaxaEnumerator tipoColeta = getTipoColeta(tipo, mascara);

            Entity.Tef.SoftwareExpress.TefInput.Titulo = mensagem ?? string.Empty;
            Entity.Tef.SoftwareExpress.TefInput.IsConfidencial = DestaxaEnumerators.TipoColetaDestaxaEnumerator.Confidencial.Equals(tipoColeta);
            // The regex limits what the dialog accepts; an unsupported mask throws ExceptionFP
            // before the dialog opens.
            Entity.Tef.SoftwareExpress.TefInput.RegexValidacao = getRegexValidacaoColeta(tipoColeta, mascara);
            // The length range is 1 to Int32.MaxValue, so in practice only the regex limits the
            // length.
            Entity.Tef.SoftwareExpress.TefInput.TamanhoInputRange = new IntRangeVr(1, Int32.MaxValue);

            progressoParameter.ProgressoShowInput.Report(true);
            Entity.Tef.SoftwareExpress.TefInput.IsWindowOpened = true;
            while (Entity.Tef.SoftwareExpress.TefInput.isAguardarInputUsuario())
                Thread.Sleep(100);
        }

        #region métodos para coleta de inputs

        /// <summary>
        /// Builds the validation regex for a request: a null or empty mask is replaced by the
        /// type's default, then the builder for that type is chosen; None or any other type throws.
        /// </summary>
        private static string getRegexValidacaoColeta(DestaxaEnumerators.TipoColetaDestaxaEnumerator tipo, string mascara)
        {
            string mascaraInput = (mascara is null || mascara.Length.isZero()) ? getMascaraPadraoColeta(tipo) : mascara;

            if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.Confidencial.Equals(tipo))
                return getRegexColetaConfidencial(mascaraInput, tipo);
            if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.Alfabetica.Equals(tipo))
                return getRegexColetaPosicional(mascaraInput, tipo, isOnlyAlphabetic: true);
            if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.DataHora.Equals(tipo))
                return getRegexColetaDataHora(mascaraInput, tipo);
            if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.Numerica.Equals(tipo))
                return getRegexColetaNumerica(mascaraInput, tipo);
            if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.Alfanumerica.Equals(tipo))
                return getRegexColetaPosicional(mascaraInput, tipo, isOnlyAlphabetic: false);

            throw getColetaDestaxaNaoSuportadaException(tipo.toStringDescription(), mascaraInput);
        }

        /// <summary>
        /// Default masks per type. Traced through the builders: "*...*" gives "^.+$", "A...A" gives
        /// "^\p{L}+$", "X...X" gives "^[\p{L}\p{N}]+$", and "." splits at index 0 into two empty
        /// parts, giving "^\d+(?:\.\d+)?$".
        /// </summary>
        private static string getMascaraPadraoColeta(DestaxaEnumerators.TipoColetaDestaxaEnumerator tipo)
        {
            if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.Confidencial.Equals(tipo))
                return "*...*";
            if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.Alfabetica.Equals(tipo))
                return "A...A";
            if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.DataHora.Equals(tipo))
                return "dd/MM/yy";
            if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.Numerica.Equals(tipo))
                return ".";
            if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.Alfanumerica.Equals(tipo))
                return "X...X";

            throw getColetaDestaxaNaoSuportadaException(tipo.toStringDescription(), string.Empty);
        }

        /// <summary>
        /// Accepts "*...*" as any non-empty text, or a run of '*' as 1 up to that many characters;
        /// "****" gives "^.{1,4}$". Any other mask throws.
        /// </summary>
        private static string getRegexColetaConfidencial(string mascara, DestaxaEnumerators.TipoColetaDestaxaEnumerator tipo)
        {
            if (mascara.Equals("*...*"))
                return "^.+$";

            if (mascara.All(i => i.Equals('*')))
                return $"^.{{1,{mascara.Length}}}$";

            throw getColetaDestaxaNaoSuportadaException(tipo, mascara);
        }

        /// <summary>
        /// A single-space mask means digits only. Otherwise the mask is split at its one decimal
        /// dot: "###.##" gives "^\d{1,3}(?:\.\d{1,2})?$", with the fraction optional, and "###"
        /// alone gives "^\d{1,3}$".
        /// </summary>
        private static string getRegexColetaNumerica(string mascara, DestaxaEnumerators.TipoColetaDestaxaEnumerator tipo)
        {
            if (mascara.Equals(" "))
                return @"^\d+$";

            int separadorDecimalIndex = getSeparadorDecimalIndex(mascara, tipo);
            string parteInteiraMascara = separadorDecimalIndex.isLessThanZero() ? mascara : mascara.Substring(0, separadorDecimalIndex);
            string regexParteInteira = getRegexParteNumerica(parteInteiraMascara, tipo, mascara);

            if (separadorDecimalIndex.isLessThanZero())
                return "^" + regexParteInteira + "$";

            string parteDecimalMascara = mascara.Substring(separadorDecimalIndex + 1);
            string regexParteDecimal = getRegexParteNumerica(parteDecimalMascara, tipo, mascara);
            return "^" + regexParteInteira + @"(?:\." + regexParteDecimal + ")?$";
        }

        /// <summary>
        /// Returns the index of the single dot that separates decimals, or -1. Any dot next to
        /// another dot belongs to a "..." group and is skipped, and a second lone dot throws.
        /// Example: "#...#.##" skips indexes 1 to 3 and returns 5.
        /// </summary>
        private static int getSeparadorDecimalIndex(string mascara, DestaxaEnumerators.TipoColetaDestaxaEnumerator tipo)
        {
            int dotIndex = -1;

            for (int i = 0; i < mascara.Length; i++)
            {
                if (!mascara[i].Equals('.')) continue;

                // "..." representa um grupo de milhar. Não pode ser desprezado sem conhecer a mascara exata.
                bool isTripleDot = (i.isGreaterThanZero() && mascara[i - 1].Equals('.')) || (i < mascara.Length - 1 && mascara[i + 1].Equals('.'));
                if (isTripleDot)
                    continue;

                if (dotIndex.isNotEquals(-1))
                    throw getColetaDestaxaNaoSuportadaException(tipo, mascara);

                dotIndex = i;
            }

            return dotIndex;
        }

        /// <summary>
        /// An empty part means any digits, and a run of '#' caps the digit count, so "##" gives
        /// "\d{1,2}". The grouped form "#...#" gives any digits. Anything else throws, quoting the
        /// full mask.
        /// </summary>
        private static string getRegexParteNumerica(string mascaraParte, DestaxaEnumerators.TipoColetaDestaxaEnumerator tipo, string mascaraCompleta)
        {
            if (mascaraParte.isEmpty())
                return @"\d+";

            if (mascaraParte.All(i => i.Equals('#')))
                return $@"\d{{1,{mascaraParte.Length}}}";

            if (Regex.IsMatch(mascaraParte, @"^#+\.\.\.#+$"))
                return @"\d+";

            throw getColetaDestaxaNaoSuportadaException(tipo, mascaraCompleta);
        }

        /// <summary>
        /// Translates a date/time mask token by token; a run of the same letter forms one token
        /// whose length must match: dd, MM, hh, mm, ss, SSS, and yy or yyyy. "y...y" allows 2 to 4
        /// digits. Example: "dd/MM/yy" yields "^(?:0[1-9]|[12]\d|3[01])/(?:0[1-9]|1[0-2])/\d{2}$".
        /// </summary>
        private static string getRegexColetaDataHora(string mascara, DestaxaEnumerators.TipoColetaDestaxaEnumerator tipo)
        {
            var sb = new StringBuilder("^");

            for (int i = 0; i < mascara.Length; i++)
            {
                if (mascara.Substring(i).StartsWith("y...y"))
                {
                    sb.Append(@"\d{2,4}");
                    // Skips the rest of "y...y"; together with the loop's increment, this moves
                    // past all five characters.
                    i += 4;
                    continue;
                }

                char caractere = mascara[i];
                int tamanhoToken = getTamanhoToken(mascara, i, caractere);

                if (caractere.Equals('d') && tamanhoToken.Equals(2))
                    sb.Append(@"(?:0[1-9]|[12]\d|3[01])");
                else if (caractere.Equals('M') && tamanhoToken.Equals(2))
                    sb.Append(@"(?:0[1-9]|1[0-2])");
                else if (caractere.Equals('y') && (tamanhoToken.Equals(2) || tamanhoToken.Equals(4)))
                    sb.Append(@"\d{" + tamanhoToken + "}");
                else if (caractere.Equals('h') && tamanhoToken.Equals(2))
                    sb.Append(@"(?:[01]\d|2[0-3])");
                else if ((caractere.Equals('m') || caractere.Equals('s')) && tamanhoToken.Equals(2))
                    sb.Append(@"[0-5]\d");
                else if (caractere.Equals('S') && tamanhoToken.Equals(3))
                    sb.Append(@"\d{3}");
                else if (caractere.Equals('?'))
                    sb.Append(@"[^\p{L}\p{N}]");
                else if (!char.IsLetterOrDigit(caractere))
                    sb.Append(Regex.Escape(caractere.ToString()));
                else
                    throw getColetaDestaxaNaoSuportadaException(tipo, mascara);

                // Advances past the whole token; a lone 'd' or a run "yyy" has already thrown
                // above, since the letter matched no rule.
                i += tamanhoToken - 1;
            }

            sb.Append("$");
            return sb.ToString();
        }

        /// <summary>
        /// Counts how many times caractere repeats from startIndex, at least 1; "yyyy/MM" at index
        /// 0 gives 4.
        /// </summary>
        private static int getTamanhoToken(string mascara, int startIndex, char caractere)
        {
            int tamanho = 1;
            while (startIndex + tamanho < mascara.Length && mascara[startIndex + tamanho].Equals(caractere))
                tamanho++;

            return tamanho;
        }

        /// <summary>
        /// Builds a per-position regex: uppercase pattern letters are required and lowercase ones
        /// optional, and a letter followed by "..." repeats, one or more times when uppercase and
        /// zero or more when lowercase. Example: "AAaa" gives "^\p{L}\p{L}\p{L}?\p{L}?$".
        /// </summary>
        private static string getRegexColetaPosicional(string mascara, DestaxaEnumerators.TipoColetaDestaxaEnumerator tipo, bool isOnlyAlphabetic)
        {
            var sb = new StringBuilder("^");

            for (int i = 0; i < mascara.Length; i++)
            {
                char caractere = mascara[i];
                string regexCaractere = getRegexCaracterePosicional(caractere, isOnlyAlphabetic);

                if (regexCaractere.isNotEmpty())
                {
                    bool isOptional = char.IsLower(caractere);
                    // i + 3 < Length guarantees that the three dots exist. A fourth character
                    // equal to the letter, in either case, closes the group, so "A...A" is
                    // consumed whole, while alphanumeric "X...N" leaves N to add its own "\d" and
                    // gives "^[\p{L}\p{N}]+\d$".
                    bool isRepeatingGroup = (i + 3 < mascara.Length) && mascara.Substring(i + 1, 3).Equals("...");
                    if (isRepeatingGroup)
                    {
                        bool isFourthCharSameGroup = (i + 4 < mascara.Length) && char.ToUpperInvariant(mascara[i + 4]).Equals(char.ToUpperInvariant(caractere));
                        sb.Append(regexCaractere).Append(isOptional ? "*" : "+");
                        i += isFourthCharSameGroup ? 4 : 3;
                        continue;
                    }

                    sb.Append(regexCaractere).Append(isOptional ? "?" : string.Empty);
                    continue;
                }

                // '?' means one character that is neither letter nor digit, and other separators
                // match literally. Letters outside the pattern set, or a "..." with no pattern
                // letter before it, throw.
                if (caractere.Equals('?'))
                    sb.Append(@"[^\p{L}\p{N}]");
                else if (!char.IsLetterOrDigit(caractere) && !mascara.Substring(i).StartsWith("..."))
                    sb.Append(Regex.Escape(caractere.ToString()));
                else
                    throw getColetaDestaxaNaoSuportadaException(tipo, mascara);
            }

            sb.Append("$");
            return sb.ToString();
        }

        /// <summary>
        /// Maps pattern letters in either case: A is a letter, H a hex digit, N a digit, X a letter
        /// or digit. Alphabetic masks accept only A. Empty means not a pattern letter.
        /// </summary>
        private static string getRegexCaracterePosicional(char caractere, bool isOnlyAlphabetic)
        {
            if (caractere.Equals('A') || caractere.Equals('a'))
                return @"\p{L}";
            if (isOnlyAlphabetic)
                return string.Empty;
            if (caractere.Equals('H') || caractere.Equals('h'))
                return "[0-9A-Fa-f]";
            if (caractere.Equals('N') || caractere.Equals('n'))
                return @"\d";
            if (caractere.Equals('X') || caractere.Equals('x'))
                return @"[\p{L}\p{N}]";

            return string.Empty;
        }

        /// <summary>
        /// Parses tipo into the enum; an empty value, an unparsable one (ArgumentException) or None
        /// all become the unsupported-request ExceptionFP, with tipo and mask in the message.
        /// </summary>
        private static DestaxaEnumerators.TipoColetaDestaxaEnumerator getTipoColeta(string tipo, string mascara)
        {
            if (tipo.isEmpty())
                throw getColetaDestaxaNaoSuportadaException(tipo, mascara);

            try
            {
                DestaxaEnumerators.TipoColetaDestaxaEnumerator tipoColeta = tipo.toEnumValue<DestaxaEnumerators.TipoColetaDestaxaEnumerator>();
                if (DestaxaEnumerators.TipoColetaDestaxaEnumerator.None.Equals(tipoColeta))
                    throw getColetaDestaxaNaoSuportadaException(tipo, mascara);

                return tipoColeta;
            }
            catch (ArgumentException)
            {
                throw getColetaDestaxaNaoSuportadaException(tipo, mascara);
            }
        }

        private static ExceptionFP getColetaDestaxaNaoSuportadaException(DestaxaEnumerators.TipoColetaDestaxaEnumerator tipo, string mascara) =>
            getColetaDestaxaNaoSuportadaException(tipo.toStringDescription(), mascara);

        private static ExceptionFP getColetaDestaxaNaoSuportadaException(string tipo, string mascara) =>
            new ($"A coleta solicitada pela Destaxa não é suportada. Tipo: {tipo}; máscara: {mascara}.");

        #endregion

        /// <summary>
        /// Finish code 0 confirms the last transaction and 9 reverts it; both discard the finish
        /// result.
        /// </summary>
        private static void confirmTransaction() => finishTransaction(0);
        private static void revertTransaction() => finishTransaction(9);

        #endregion

        #region método - cancelar transações

        /// <summary>
        /// Reverses the sale in financeiro.Movimento_TEF synchronously behind a splash screen. It
        /// runs "EST", stores the result as cancellation JSON, rebuilds the receipts from it,
        /// optionally saves financeiro and queues the record for printing. On failure, the message
        /// stays on the splash screen for 5 seconds before the exception is rethrown. The splash is
        /// hidden in every case.
        /// </summary>
        internal static void cancelarTef(Movimento_Financeiro financeiro, bool saveFinanceiro)
        {
            try
            {
                Login.get.Executando_TEF = true;

                TefProgressoParameter progressoParameter = new TefProgressoParameter { UsesSplashScreen = true };
                DestaxaResult result = efetuaCancelamento(financeiro, progressoParameter);
                financeiro.Movimento_TEF.Arq_Confirmacao_Cancelamento = result.Params.toJson();
                carregarComprovanteDestaxaDll(financeiro.Movimento_TEF);

                if (saveFinanceiro)
                    Movimento_FinanceiroBLL.save(financeiro, false, false, true, false);

                PrintTefBLL.cancelamentosImprimir.Add(financeiro.Movimento_TEF);
            }
            catch (Exception e)
            {
                CommonVr.setTefSplashScreenState(e.getExceptionMessage());
                Thread.Sleep(5000);
                throw;
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Same steps as cancelarTef, but isValid is checked first, the native work runs on a pool
        /// thread, and errors propagate without the 5-second splash message.
        /// </summary>
        internal static async Task cancelarTefAsync(Movimento_Financeiro financeiro, TefProgressoParameter progressoParameter, bool saveFinanceiro)
        {
            try
            {
                progressoParameter.isValid();
                Login.get.Executando_TEF = true;

                DestaxaResult result = await Task.Run(() => efetuaCancelamento(financeiro, progressoParameter));
                financeiro.Movimento_TEF.Arq_Confirmacao_Cancelamento = result.Params.toJson();
                carregarComprovanteDestaxaDll(financeiro.Movimento_TEF);

                if (saveFinanceiro)
                    Movimento_FinanceiroBLL.save(financeiro, false, false, true, false);

                PrintTefBLL.cancelamentosImprimir.Add(financeiro.Movimento_TEF);
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Reversal parameters come from the stored record's date and NSU and from
        /// financeiro.Valor; the result is confirmed with code 0 once processTransaction returns
        /// without throwing.
        /// </summary>
        private static DestaxaResult efetuaCancelamento(Movimento_Financeiro financeiro, TefProgressoParameter progressoParameter)
        {
            var config = new DestaxaConfig();

            config.AddParamDataTransacao(financeiro.Movimento_TEF);
            config.AddParamNsu(financeiro.Movimento_TEF);
            config.AddParamTransacaoValor(financeiro.Valor);

            DestaxaResult result = processTransaction("EST", config, progressoParameter, financeiro).Result;

            confirmTransaction();
            return result;
        }

        /// <summary>
        /// Messages go to the splash screen when the caller uses one, otherwise to its
        /// ProgressoMensagem reporter.
        /// </summary>
        private static void reportMensagem(TefProgressoParameter parameter, string mensagem)
        {
            if (parameter.UsesSplashScreen)
                CommonVr.setTefSplashScreenState(mensagem);
            else
                parameter.ProgressoMensagem.Report(mensagem);
        }

        /// <summary>
        /// Reloads the receipt lines from the cancellation JSON when present, otherwise from the
        /// sale JSON; the reduced and single-copy receipts become empty lists. The JSON must hold a
        /// string-to-string object, as written by getTefValues and the cancel methods.
        /// </summary>
        internal static void carregarComprovanteDestaxaDll(Movimento_TEF tef)
        {
            var params1 = JsonConvert.DeserializeObject<Dictionary<string, string>>(tef.Arq_Confirmacao_Cancelamento.isEmpty() ? tef.Arq_Confirmacao_Venda : tef.Arq_Confirmacao_Cancelamento);

            tef.Via_Estabelecimento_Comprovante = params1.TryGetValue("transacao_comprovante_1via", out string s1) ? s1.Split(new[] {"\r", "\n"}, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>();
            tef.Via_Cliente_Comprovante = params1.TryGetValue("transacao_comprovante_2via", out string s2) ? s2.Split(new[] {"\r", "\n"}, StringSplitOptions.RemoveEmptyEntries).ToList() : new List<string>();
            tef.Via_Reduzida_Comprovante = new List<string>();
            tef.Via_Unica_Comprovante = new List<string>();
        }

        #endregion

        #region método - Pegar CPF

        /// <summary>
        /// Runs the "CPF" operation with no parameters and a blank Movimento_Financeiro. The value
        /// is taken from "informacao", else from "transacao_informacao", else empty text is
        /// returned.
        /// </summary>
        public static string getCpf()
        {
            try
            {
                Login.get.Executando_TEF = true;
                TefProgressoParameter parameter = new TefProgressoParameter()
                {
                    UsesSplashScreen = true,
                    IsNotUsingMenu = true,
                };

                CommonVr.setTefSplashScreenState("Aguarde... digite o CPF");
                DestaxaConfig config = new DestaxaConfig();
                // .Result blocks this thread; typed requests are answered through TefInput dialogs
                // while it waits.
                DestaxaResult result = processTransaction("CPF", config, parameter, new Movimento_Financeiro()).Result;

                if (result.Params.TryGetValue("informacao", out string cpf))
                    return cpf;

                if (result.Params.TryGetValue("transacao_informacao", out cpf))
                    return cpf;

                return string.Empty;
            }
            catch (Exception ex)
            {
                CommonVr.setTefSplashScreenState(ex.getExceptionMessage());
                Thread.Sleep(5000);
                throw;
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        #endregion

        #region método - Abrir menu administrativo

        public static async Task abrirMenuAdministrativoDestaxa(TefProgressoParameter progressoParameter)
        {
            // Moves the menu onto a pool thread, because the dialogs it opens are waited on by
            // polling that blocks the running thread.
            await Task.Run(() => executaMenuAdministrativoDestaxa(progressoParameter));
        }

        /// <summary>
        /// Abre o menu administrativo do TEF Destaxa
        /// </summary>
        public static void executaMenuAdministrativoDestaxa(TefProgressoParameter progressoParameter)
        {
            try
            {
                Login.get.Executando_TEF = true;
                progressoParameter.UsesSplashScreen = true;
                var menuInicial = ObterInputUsuario(progressoParameter, "Escolha uma opção", "1: Administração - estornar");


                // Only option "1" continues; any other answer, or Voltar, leaves at once.
                if (menuInicial != "1" || Entity.Tef.SoftwareExpress.TefInput.Voltar)
                    return;

                // Four-step wizard: 1 is the NSU (exactly 6 characters), 2 the date as DDMMAAAA
                // (8), 3 the value (4 to 12), 4 runs the reversal. Back or close at step 1 exits;
                // at steps 2 and 3 it returns one step, so Back on the value prompt asks for the
                // date again. Step 4 moves to 5, which ends the loop.
                int etapa = 1;
                string nsu = string.Empty;
                string transactionDate = string.Empty;
                string transactionValue = string.Empty;
                while (etapa >= 1 && etapa <= 4)
                {
                    switch (etapa)
                    {
                        case 1:
                            nsu = ObterInputUsuario(progressoParameter, "Preencha o NSU", tipoInput: SiTefInputTipoEnumerator.Alfanumerico, tamanho: new IntRangeVr(6, 6));
                            if (Entity.Tef.SoftwareExpress.TefInput.Voltar || Entity.Tef.SoftwareExpress.TefInput.IsClosedByUser)
                                return;
                            etapa++;
                            break;

                        case 2:
                            transactionDate = ObterInputUsuario(progressoParameter, "Preencha a data da transação (DDMMAAAA)", tipoInput: SiTefInputTipoEnumerator.Alfanumerico, tamanho: new IntRangeVr(8, 8));
                            setEtapa(ref etapa);
                            break;
                        case 3:
                            transactionValue = ObterInputUsuario(progressoParameter, "Preencha o valor da transação", tipoInput: SiTefInputTipoEnumerator.Decimal, tamanho: new IntRangeVr(4, 12));
                            setEtapa(ref etapa);
                            break;
                        case 4:
                            var config = new DestaxaConfig();

                            // The typed date, NSU and value take the place of a stored record; the
                            // value string is converted with toDecimal.
                            config.AddParamDataTransacao(transactionDate);
                            config.AddParamNsu(nsu);
                            config.AddParamTransacaoValor(transactionValue.toDecimal());

                            DestaxaResult result = processTransaction("EST", config, progressoParameter, new Movimento_Financeiro()).Result;
                            // Reached only after a successful final code; the confirmation is
                            // followed by printing from the result.
                            confirmTransaction();
                            imprimirTef(result);
                            etapa++;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonVr.setTefSplashScreenState(ex.getExceptionMessage());
                Thread.Sleep(5000);
                throw;
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Resets TefInput, applies only the given settings and opens the dialog through
        /// ProgressoShowInput. It then blocks the calling thread, polling every 100 ms, until
        /// isAguardarInputUsuario turns false, and returns Retorno. Callers check Voltar and
        /// IsClosedByUser afterwards.
        /// </summary>
        private static string ObterInputUsuario(TefProgressoParameter progressoParameter, string titulo, string opcoes = null, SiTefInputTipoEnumerator? tipoInput = null, IntRangeVr tamanho = null)
        {
            Entity.Tef.SoftwareExpress.TefInput.setDefaultValues();
            Entity.Tef.SoftwareExpress.TefInput.Titulo = titulo;

            if (opcoes is not null)
                Entity.Tef.SoftwareExpress.TefInput.Opcoes = opcoes;

            if(tipoInput.HasValue)
                Entity.Tef.SoftwareExpress.TefInput.TipoInput = tipoInput.Value;

            if (tamanho is not null)
                Entity.Tef.SoftwareExpress.TefInput.TamanhoInputRange = tamanho;

            progressoParameter.ProgressoShowInput.Report(true);
            Entity.Tef.SoftwareExpress.TefInput.IsWindowOpened = true;
            while (Entity.Tef.SoftwareExpress.TefInput.isAguardarInputUsuario())
                Thread.Sleep(100);

            return Entity.Tef.SoftwareExpress.TefInput.Retorno;
        }

        private static void setEtapa(ref int etapa)
        {
            // Back or close moves one step back; anything else moves one step forward.
            if (Entity.Tef.SoftwareExpress.TefInput.Voltar || Entity.Tef.SoftwareExpress.TefInput.IsClosedByUser)
                etapa--;
            else
                etapa++;
        }

        /// <summary>
        /// Maps the reversal result into a throwaway Movimento_Financeiro only to reach its
        /// Movimento_TEF for printing; nothing is saved.
        /// </summary>
        private static void imprimirTef(DestaxaResult result)
        {
            Movimento_Financeiro movimento_Financeiro = new Movimento_Financeiro();
            getTefValues(result, movimento_Financeiro);
            PrintTefBLL.printTEF(movimento_Financeiro.Movimento_TEF, 1, true);
        }

        #endregion

        #endregion

        #endregion
    }
}
