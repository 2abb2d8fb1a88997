/*
 * Sends sales to the Cresce Vendas shops API over HTTP and applies the discounts it returns to the
 * sale being rung up. At checkout, sendVendaInicialAndCalculeDesconto posts the movement, spreads
 * the returned product and subtotal discounts over its items, recalculates and saves it;
 * revertDescontosCresceVendas undoes those discounts. In batch, execSyncCresceVendas walks each
 * enabled branch and pages pending sales through listMovimentosToSend, which also loads their
 * items, payments and discounts. It posts each sale with sendVendaFinal and marks it with
 * updateEnviadoCresceVendas, then does the same for cancellations. Every request goes through
 * saveLog, any non-success response goes through trataErro, which throws, and paging offset, log
 * text and the cached branch list live in static fields.
 */
using BLL.Configs;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Entity.Models.Input.CresceVendasInputModels;
using Entity.Models.View.CresceVendasViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.CresceVendas
{
    /// <summary>
    /// All members are static, so the paging, log and branch-cache fields below are shared by every
    /// caller in the process.
    /// </summary>
    public class CresceVendasBLL
    {
        /// <summary>
        /// Request bodies are serialized with this, so null properties are left out of the JSON;
        /// fillDescontos relies on it by setting an empty discount list to null.
        /// </summary>
        public static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };
        /// <summary>
        /// Written only by trataErro, and only for a 4xx response: the body of that request.
        /// </summary>
        private static string ultimaRequisicao = string.Empty;
        /// <summary>
        /// Written only by trataErro alongside ultimaRequisicao: the URL that got the 4xx response.
        /// </summary>
        private static string ultimaRota = string.Empty;
        /// <summary>
        /// Filled on the first execSyncCresceVendas call, while still null, with the active
        /// branches and their enabled flags; later calls in the same process reuse this list.
        /// </summary>
        private static List<Filial> filiaisToSync = null;

        /// <summary>
        /// Grows by one numbered line per insertLog call and is never cleared in this class.
        /// </summary>
        public static string logHistory = string.Empty;
        /// <summary>
        /// Receives only the entries logged with isError set, without step numbers.
        /// </summary>
        public static string errorHistory = string.Empty;
        /// <summary>
        /// Incremented before each log line is written, so the first line is numbered "1&gt; ".
        /// </summary>
        public static int step = 0;
        /// <summary>
        /// Row offset passed to listMovimentosToSend as db.skip; resetValues sets it back to 0
        /// before each sales pass and each cancellation pass.
        /// </summary>
        public static int skip = 0;
        /// <summary>
        /// Page size for listMovimentosToSend and the divisor for the request count in
        /// execSyncCresceVendas.
        /// </summary>
        public static readonly int take = 500;

        /// <summary>
        /// Posts the current movement with the logged-in branch's credentials and returns the
        /// parsed discount response on a 2xx status. For any other status, trataErro throws with
        /// the API's error text, so callers see an exception rather than the empty view model.
        /// </summary>
        public static CresceVendasEnvioVendaInicialViewModel sendVendaInicial(Entity.Movimento movimento)
        {
            // A new client is made for each call because includeAuth appends headers. Reusing a
            // client would add the email and token headers a second time.
            HttpClient httpClient = new HttpClient();

            try
            {
                string apiEndpoint = getUrlVenda();
                includeAuth(httpClient, Login.get.Filial);

                httpClient.BaseAddress = new Uri(apiEndpoint);

                CresceVendasEnvioVendaInicialInputModel inputModel = new CresceVendasEnvioVendaInicialInputModel(movimento);
                String jsonContent = JsonConvert.SerializeObject(inputModel, jsonSettings);
                var requestContent = new StringContent(jsonContent, Encoding.UTF8, EnumExtension.toStringDescription(ContentType.JSON));

                // Blocks on the async call with .Result, so this runs synchronously on the calling
                // thread.
                HttpResponseMessage response = httpClient.PostAsync(apiEndpoint, requestContent).Result;
                String responseAsString = response.Content.ReadAsStringAsync().Result;

                // Logging happens before the status check, so failed calls are written to the
                // daily file too.
                saveLog(apiEndpoint, jsonContent, responseAsString);

                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<CresceVendasEnvioVendaInicialViewModel>(response.Content.ReadAsStringAsync().Result);

                trataErro(response, apiEndpoint, jsonContent);

                return new CresceVendasEnvioVendaInicialViewModel();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                httpClient.Dispose();
            }
        }

        /// <summary>
        /// Same flow as sendVendaInicial, but takes a prebuilt batch model and the branch whose
        /// credentials to use. This lets execSyncCresceVendas send on behalf of each branch in
        /// turn.
        /// </summary>
        public static CresceVendasEnvioVendaFinalViewModel sendVendaFinal(CresceVendasEnvioVendaFinalInputModel inputModel, Filial filial)
        {
            HttpClient httpClient = new HttpClient();

            try
            {
                string apiEndpoint = getUrlVenda();
                includeAuth(httpClient, filial);

                String jsonContent = JsonConvert.SerializeObject(inputModel, jsonSettings);
                var requestContent = new StringContent(jsonContent, Encoding.UTF8, EnumExtension.toStringDescription(ContentType.JSON));

                HttpResponseMessage response = httpClient.PostAsync(apiEndpoint, requestContent).Result;
                String responseAsString = response.Content.ReadAsStringAsync().Result;

                saveLog(apiEndpoint, jsonContent, responseAsString);

                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<CresceVendasEnvioVendaFinalViewModel>(response.Content.ReadAsStringAsync().Result);

                trataErro(response, apiEndpoint, jsonContent);

                return new CresceVendasEnvioVendaFinalViewModel();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                httpClient.Dispose();
            }
        }

        /// <summary>
        /// Picks the demo host when DebugMode is on and the production host otherwise; both get the
        /// same shops path, and cancelVenda appends "/cancel" to it.
        /// </summary>
        private static string getUrlVenda()
        {
            return (Login.get.DebugMode ? "https://demo.apicrescevendas.com" : "https://api.crescevendas.com") + "/admin/api/v2/shops";
        }

        /// <summary>
        /// Always ends by throwing. For a 4xx status it first stores the body and URL. It then
        /// parses the error body: a non-empty single error is used as the message, otherwise each
        /// entry's message-code text is joined with commas, e.g. two entries give "first,second".
        /// </summary>
        private static void trataErro(HttpResponseMessage response, string url, string body)
        {
            if (new IntRangeVr(400, 499).isBetween((int)response.StatusCode))
            {
                ultimaRequisicao = body;
                ultimaRota = url;
            }

            ErrorResponseViewModel errors = JsonConvert.DeserializeObject<ErrorResponseViewModel>(response.Content.ReadAsStringAsync().Result);

            throw new ExceptionFP(errors.response.error.isEmpty() ? errors.response.errors.Select(i => i.getConcatMessageCode()).join(",") : errors.response.error);
        }

        /// <summary>
        /// Does nothing unless the logged-in branch is configured. It validates the credentials,
        /// sends the sale, applies each returned product discount to the matching lines, and puts
        /// any subtotal discount into the payment calculation. It then recomputes totals and saves
        /// the movement.
        /// </summary>
        public static void sendVendaInicialAndCalculeDesconto(Entity.Movimento movimento)
        {
            if (Login.get.Filial.isCresceVendasConfigurado())
            {
                validExecSync(Login.get.Filial);

                CresceVendasEnvioVendaInicialViewModel response = sendVendaInicial(movimento);

                if (response.response.discounts.products.isNotEmpty())
                    foreach (CresceVendasEnvioVendaInicialProductsViewModel item in response.response.discounts.products)
                    {
                        // A returned code matches a line by either EAN or internal code, so
                        // several lines of the same product can match one discount entry.
                        List<Movimento_Produto> produtos = movimento.ProdutosOnlyEntradaSaida.FindAll(i => i.Produto.Codigo_EAN.Equals(item.code) || i.Produto.Codigo.Equals(item.code)) ?? new List<Movimento_Produto>();

                        // A discount for a product code absent from the sale aborts the whole
                        // operation before anything is saved.
                        if (produtos.isEmpty())
                            throw new ExceptionFP();

                        decimal quantidadeOriginalCojunto = item.quantity;
                        decimal valorDescontoCojunto = item.discount_value;

                        // Only the first matching line records the promotion quantity.
                        // revertDescontosCresceVendas uses any line with this value to find every
                        // line of that product code to reset.
                        produtos[0].QtdePromocaoCresceVendas = item.quantity;

                        // The whole discount value and quantity for the product go to
                        // diluiDesconto, which spreads them over all matching lines; each line's
                        // totals are then recomputed.
                        ProdutoPromocaoBLL.diluiDesconto(movimento, produtos, valorDescontoCojunto, quantidadeOriginalCojunto, true);
                        produtos.ForEach(i => new Movimento_ProdutoBLL().calcularTotais(movimento, i, true, false));
                    }

                // A positive subtotal is a voucher-style discount kept on the movement, and the
                // voucher payment-method items are recalculated from it.
                if (response.response.discounts.subtotal.isGreaterThanZero())
                {
                    movimento.TotalDescontoValeComprasCresceVendas = response.response.discounts.subtotal;
                    MovimentoBLL.calcFormaPagamentoValeComprasItens(movimento);
                }

                // Header totals are recomputed after all line changes so the save persists
                // consistent values.
                movimento.calcTotais();
                MovimentoBLL.save(movimento, true, false, true, Entity.Movimento.LIBERAR_MOVIMENTO.NORMAL, true, false, true, true, true, true, false, false);
            }
        }

        /// <summary>
        /// Posts the movement Ide as text to the cancel route with the logged-in branch's
        /// credentials. A 2xx status returns quietly; any other status reaches trataErro, which
        /// throws.
        /// </summary>
        public static void cancelVenda(Guid movimento__Ide)
        {
            HttpClient httpClient = new HttpClient();

            try
            {
                string apiEndpoint = getUrlVenda() + "/cancel";
                includeAuth(httpClient, Login.get.Filial);

                httpClient.BaseAddress = new Uri(apiEndpoint);

                CancelVendaInputModel inputModel = new CancelVendaInputModel(movimento__Ide.ToString());
                String jsonContent = inputModel.toJson();
                var requestContent = new StringContent(jsonContent, Encoding.UTF8, EnumExtension.toStringDescription(ContentType.JSON));

                HttpResponseMessage response = httpClient.PostAsync(apiEndpoint, requestContent).Result;
                String responseAsString = response.Content.ReadAsStringAsync().Result;

                saveLog(apiEndpoint, jsonContent, responseAsString);

                if (response.IsSuccessStatusCode)
                    return;

                trataErro(response, apiEndpoint, jsonContent);
            }
            catch
            {
                throw;
            }
            finally
            {
                httpClient.Dispose();
            }
        }

        /// <summary>
        /// Appends one block with timestamp, URL, request and response to a per-day text file in a
        /// "log/cresce vendas" folder under the application directory, creating the folder on first
        /// use. Full request and response bodies are written as they are.
        /// </summary>
        private static void saveLog(string url, string request, string response)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "cresce vendas");
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            string logContent = $"DATA: {DateTime.Now}" + Environment.NewLine +
                                $"URL: {url}" + Environment.NewLine +
                                $"REQUEST: {request}" + Environment.NewLine +
                                $"RESPONSE: {response}" + Environment.NewLine;

            // The file name comes from today's date through toStringDataWithoutDivisorInvertido,
            // so all calls on the same day append to one file.
            File.AppendAllText(Path.Combine(path, DateTime.Now.Date.toStringDataWithoutDivisorInvertido() + ".txt"), logContent);
        }

        /// <summary>
        /// Adds the branch's email and token as custom headers on the client's default headers, so
        /// every request sent by this client carries them.
        /// </summary>
        private static void includeAuth(HttpClient client, Filial filial)
        {
            client.DefaultRequestHeaders.Add("X-AdminUser-Email", filial.CresceVendasEmail);
            client.DefaultRequestHeaders.Add("X-AdminUser-Token", filial.CresceVendasToken);
        }

        /// <summary>
        /// Only the paging offset is reset; step and the log text keep accumulating.
        /// </summary>
        public static void resetValues()
        {
            skip = 0;
        }

        /// <summary>
        /// Numbers each line with the running step counter. An error entry is also copied to
        /// errorHistory.
        /// </summary>
        public static void insertLog(string log, bool isError = false)
        {
            step++;
            logHistory += $"{step}> " + log + Environment.NewLine;

            if (isError)
                errorHistory += log + Environment.NewLine;
        }

        /// <summary>
        /// Sends each enabled branch's pending sales, then its pending cancellations. Any exception
        /// that escapes, including a validation failure or a non-blocked API error, stops the
        /// remaining branches, is logged, and skips the last-sync update. So the next run starts
        /// again from the previous sync date.
        /// </summary>
        public static void execSyncCresceVendas()
        {
            try
            {
                if (filiaisToSync == null)
                {
                    filiaisToSync = FilialBLL.listAllFiliaisAtivas();
                    // A branch counts as enabled when a Cresce Vendas serial key with a non-empty
                    // series exists for it.
                    filiaisToSync.ForEach(i => i.IsCresceVendasEnabled = KeysBLL.getSerial(Keys.TIPO.CresceVendas, i).Serie.isNotEmpty());
                }

                foreach (Filial filial in filiaisToSync.FindAll(i => i.IsCresceVendasEnabled.GetValueOrDefault()))
                {
                    // Passing true makes validation also throw when Bridge mode is on, which
                    // aborts the whole run through the outer catch.
                    validExecSync(filial, true);

                    insertLog($"Iniciando processo de cydaro do Cresce Vendas: Filial {filial.getCodigoNome}");

                    resetValues();

                    int qtdRegistros = countMovimentosToSend(filial);
                    // Ceiling division of the count by the page size: 1201 records give 1201 / 500
                    // = 2 with a remainder of 201, so 3 requests; exactly 1000 gives 2.
                    int qtdRequest = (qtdRegistros % take).isZero() ? qtdRegistros / take : (qtdRegistros / take) + 1;
                    int registrosProcessados = 0;

                    #region Envio de vendas
                    // The loop runs at most qtdRequest times and stops early as soon as a page
                    // comes back empty.
                    for (int x = 0; x < qtdRequest; x++)
                    {
                        List<CresceVendasEnvioVendaFinalInputModel> movimentos = listMovimentosToSend(filial);
                        if (movimentos.isEmpty()) break;

                        // Skip stays at zero: every processed sale leaves the NAO_SINCRONIZADO set,
                        // so the next listMovimentosToSend call reads the following unsent rows.

                        foreach (CresceVendasEnvioVendaFinalInputModel movimento in movimentos)
                        {
                            try
                            {
                                sendVendaFinal(movimento, filial);
                                updateEnviadoCresceVendas(movimento.payment.coupon.toGuid());
                            }
                            catch(Exception ex)
                            {
                                // A "bloqueado" message marks the sale as blocked, so it leaves
                                // the pending set and is not retried. Any other error is rethrown
                                // and ends the sync.
                                if (ex.getExceptionMessage().Contains("bloqueado"))
                                    updateEnviadoCresceVendas(movimento.payment.coupon.toGuid(), isClienteBloqueado: true);
                                else throw;
                            }

                            registrosProcessados++;
                        }
                    }
                    #endregion

                    #region Envio de cancelamentos
                    // The cancellation pass pages from offset zero again and reuses the request
                    // count computed from the sales count.
                    resetValues();

                    for (int x = 0; x < qtdRequest; x++)
                    {
                        // With filtrarCancelados set, the list holds sales already marked as sent
                        // whose Desefetivado flag is set; each one is cancelled remotely and then
                        // marked.
                        List<CresceVendasEnvioVendaFinalInputModel> movimentos = listMovimentosToSend(filial, true);
                        if (movimentos.isEmpty()) break;

                        foreach (CresceVendasEnvioVendaFinalInputModel movimento in movimentos)
                        {
                            cancelVenda(movimento.payment.coupon.toGuid());
                            updateEnviadoCresceVendas(movimento.payment.coupon.toGuid(), isCancelamento: true);
                            registrosProcessados++;
                        }
                    }
                    #endregion

                    insertLog($"Movimentos enviados ao Cresce Vendas com sucesso! ({registrosProcessados} registros)");
                }

                // Runs only when every branch finished. Queries compare against the date part of
                // this value, so the whole day is scanned again next run and sync status filters
                // out what was already sent.
                Login.get.Bridge.CresceVendasLastSync = DateTime.Now;

                Bridge_ConfigBLL.saveLastSyncCresceVendas(Login.get.Bridge.CresceVendasLastSync);

                insertLog("Processo de cydaro do Cresce Vendas finalizado");
            }
            catch (Exception ex)
            {
                insertLog(ex.getExceptionMessage(), true);
                string logArquivo = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, logArquivo, Tela.TelaErroCresceVendas, false);
            }
        }

        /// <summary>
        /// Writes the sync status of one movement by Ide. Cancellation takes precedence over the
        /// blocked-customer flag, and with neither flag the sale is marked as sent.
        /// </summary>
        public static void updateEnviadoCresceVendas(Guid movimento__Ide, bool isCancelamento = false, bool isClienteBloqueado = false)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.SincronizadoCresceVendas);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizadoCresceVendas), SqlDbType.Int, isCancelamento ? Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.SyncCancelamento.toInt() :
                                                                           isClienteBloqueado ? Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.ClienteBloqueado.toInt() :
                                                                           Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.SyncMovimento.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, movimento__Ide)
            };
            db.updateField();
        }

        /// <summary>
        /// Counts the branch's completed, non-deleted sales dated on or after the last sync date
        /// whose sync status is anything other than the cancellation-sent value.
        /// execSyncCresceVendas turns this count into the number of pages to request.
        /// </summary>
        public static int countMovimentosToSend(Filial filial)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.where = $@" {SqlFilter.equal(() => db.tbl.Tipo_Operacao)}   
                       AND {SqlFilter.equal(() => db.tbl.Filial__Codigo)}
                       AND {SqlFilter.greaterEqualOnlyDate(() => db.tbl.Data)}
                       AND {SqlFilter.equal(() => db.tbl.Efetivado)}
                       AND {SqlFilter.notEqual(() => db.tbl.Status)}
                       AND {SqlFilter.notEqual(() => db.tbl.SincronizadoCresceVendas)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.DateTime, Login.get.Bridge.CresceVendasLastSync.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizadoCresceVendas), SqlDbType.Int, Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.SyncCancelamento.toInt())
            };
            return db.count();
        }

        /// <summary>
        /// Returns one page of sales dated on or after the last sync date, ordered by Sequencia.
        /// The page is filtered by branch, completed and not deleted, with a financial completion
        /// date other than the default. The customer join supplies the CNPJ.
        /// </summary>
        public static List<CresceVendasEnvioVendaFinalInputModel> listMovimentosToSend(Filial filial, bool filtrarCancelados = false)
        {

            MovimentoDAL db = new MovimentoDAL();
            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                           {SqlField.get(() => db.tbl.Cli_ForDR.CNPJ)},
                           {SqlField.get(() => db.tbl.Total_Final)},
                           {SqlField.get(() => db.tbl.EfetivadoFinanceiroData)},
                           {SqlField.get(() => db.tbl.TotalDescontoValeComprasCresceVendas)}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, db.tbl.TABLE_ALIAS)}";
            db.where = $@"{SqlFilter.greaterEqual(() => db.tbl.Data)} AND
                          {SqlFilter.equal(() => db.tbl.Tipo_Operacao)} AND
                          {SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND 
                          {SqlFilter.equal(() => db.tbl.Efetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.EfetivadoFinanceiroData)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.DateTime, Login.get.Bridge.CresceVendasLastSync.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoFinanceiroData), SqlDbType.DateTime, Tool.getDefaultDateTime())
            };

            // Cancellation mode selects sales already sent whose Desefetivado flag is not false.
            // Normal mode selects sales never synced.
            if (filtrarCancelados)
            {
                db.where += $@" AND { SqlFilter.equal(() => db.tbl.SincronizadoCresceVendas)}
                                AND { SqlFilter.notEqual(() => db.tbl.Desefetivado)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizadoCresceVendas), SqlDbType.Int, Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.SyncMovimento.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, false));
            }
            else
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.SincronizadoCresceVendas)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizadoCresceVendas), SqlDbType.Int, Entity.Enumerators.MovimentoEnumerators.SyncCresceVendas.None.toInt()));
            }

            // Offset and page size come from the shared static fields, so callers control paging
            // through skip and resetValues.
            db.skip = skip;
            db.take = take;
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Sequencia);

            List<CresceVendasEnvioVendaFinalInputModel> movimentos = db.listJoinOrderByPagination(db.tbl.buildIndexJoinCresceVendasFinal, db.tbl.fillJoinCresceVendasFinal);

            // The three child loads run only for a non-empty page; fillDescontos needs the items
            // and payments loaded first.
            if (movimentos.isNotEmpty())
            {
                fillMovimentoProduto(movimentos);
                fillFinanceiros(movimentos);
                fillDescontos(movimentos);
            }

            return movimentos;
        }

        /// <summary>
        /// Loads the items of every sale on the page with one IN query on the movement Ides and
        /// assigns them to each sale by matching coupon. Here the coupon holds the movement Ide as
        /// text.
        /// </summary>
        private static void fillMovimentoProduto(List<CresceVendasEnvioVendaFinalInputModel> movimentos)
        {
            Movimento_ProdutoDAL db = new Movimento_ProdutoDAL();
            db.select = $@"{SqlField.get(() => db.tbl.ProdutoDR.Nome)},
                           {SqlField.get(() => db.tbl.ProdutoDR.ClasseDR.Nome)},
                           {SqlField.get(() => db.tbl.ProdutoDR.SubclasseDR.Nome)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Unidade_VendaDR.Nome)},
                           {SqlField.get(() => db.tbl.Valor_Unit)},
                           {SqlField.get(() => db.tbl.Qtde)},
                           {SqlField.get(() => db.tbl.Valor_Final)},
                           {SqlField.get(() => db.tbl.Desc_Valor)},
                           {SqlField.get(() => db.tbl.FormaPagamentoDesconto)},
                           {SqlField.get(() => db.tbl.Movimento__Ide)},
                           {SqlField.get(() => db.tbl.DescontoValeComprasCresceVendas)}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.ClasseDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Classe__Ide, () => db.tbl.ProdutoDR.ClasseDR.Ide, "")}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.SubclasseDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Subclasse__Ide, () => db.tbl.ProdutoDR.SubclasseDR.Ide, "")}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.Unidade_VendaDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Unidade_Venda__Ide, () => db.tbl.ProdutoDR.Unidade_VendaDR.Ide, "")}";
            // Only non-deleted lines of entry or exit types are sent, the same line types the
            // checkout path matches discounts against.
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Movimento__Ide, movimentos.Select(i => i.payment.coupon.toGuid()).ToList())} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt())
            };

            List<CresceVendasEnvioVendaFinalItemsInputModel> items = db.listJoin(db.tbl.buildIndexJoinCresceVendas, db.tbl.fillJoinCresceVendas);

            foreach (var movimento in movimentos)
                movimento.items = items.FindAll(i => i.coupon.Equals(movimento.payment.coupon));
        }

        /// <summary>
        /// Loads payments for all sales on the page with one IN query, leaving out deleted rows and
        /// the customer-credit payment type, then assigns them to each sale by coupon.
        /// </summary>
        private static void fillFinanceiros(List<CresceVendasEnvioVendaFinalInputModel> movimentos)
        {
            Movimento_FinanceiroDAL db = new Movimento_FinanceiroDAL();
            db.select = $@"{SqlField.get(() => db.tbl.Valor)},
                           {SqlField.get(() => db.tbl.Cartao_Qtde)},
                           {SqlField.get(() => db.tbl.Tipo)},
                           {SqlField.get(() => db.tbl.AdministradoraCartaoDR.Tipo)},
                           {SqlField.get(() => db.tbl.Cartao_Numero)},
                           {SqlField.get(() => db.tbl.Movimento__Ide)},
                           {SqlField.get(() => db.tbl.FormaPagamentoDesconto)},
                           {SqlField.get(() => db.tbl.AdministradoraCartaoDR.Voucher)}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.AdministradoraCartao__Ide, () => db.tbl.AdministradoraCartaoDR.Ide, db.tbl.TABLE_ALIAS)}";
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Movimento__Ide, movimentos.Select(i => i.payment.coupon.toGuid()))} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.notEqual(() => db.tbl.Tipo)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento_Financeiro.TIPO.CREDITO_CLIENTE.toStringDescription())
            };

            List<CresceVendasEnvioVendaFinalPayMethodsInputModel> itemsFinanceiros = db.listJoin(db.tbl.buildIndexJoinCresceVendas, db.tbl.fillJoinCresceVendas);

            foreach (var movimento in movimentos)
                movimento.payment.paymethods = itemsFinanceiros.FindAll(i => i.coupon.Equals(movimento.payment.coupon));

        }

        /// <summary>
        /// Builds each sale's discount list from its loaded items and payments. Discounted items
        /// are grouped by product code with quantities rounded to three decimals and summed. For
        /// example, lines of quantity 1.2344 and 2 under one code give 3.234.
        /// </summary>
        private static void fillDescontos(List<CresceVendasEnvioVendaFinalInputModel> movimentos)
        {
            foreach (CresceVendasEnvioVendaFinalInputModel movimento in movimentos)
            {
                if (movimento.items.Exists(i => i.desconto.isGreaterThanZero()))
                    movimento.discounts = movimento.items.Where(i => i.desconto.isGreaterThanZero()).GroupBy(i => i.code).Select(i => new CresceVendasEnvioVendaFinalDiscountsInputModel(i.Key, i.Sum(j => j.desconto.isGreaterThanZero() ? j.quantity.getRound(3, Util.Enumerators.TipoArredondamento.Round) : 0)))
                                                                                                      .ToList();

                // A payment-method discount entry, valued at the sum of the items' shares, is
                // added only when both items and payments carry that discount. Otherwise a
                // movement-level payment discount adds a subtotal entry instead.
                if (movimento.items.Exists(i => i.formaPagamentoDesconto.isGreaterThanZero())
                    && movimento.payment.paymethods.Exists(i => i.formaPagamentoDesconto.isGreaterThanZero()))
                    movimento.discounts.Add(CresceVendasEnvioVendaFinalDiscountsInputModel.createDescontoFormaPagamento(movimento.items.Sum(i => i.formaPagamentoDesconto)));
                else if (movimento.descontoFormaPagamento.isGreaterThanZero())
                    movimento.discounts.Add(CresceVendasEnvioVendaFinalDiscountsInputModel.createDescontoSubtotal());

                // An empty list becomes null so jsonSettings drops the field from the request
                // body.
                if (movimento.discounts.isEmpty())
                    movimento.discounts = null;
            }
        }

        private static void validExecSync(Filial filial, bool runningFromBridge = false)
        {
            // Compared with false, so a branch whose flag was never set (null) passes this check.
            if (filial.IsCresceVendasEnabled == false)
                throw new ExceptionFP("Não foi encontrado serial para o módulo do Cresce Vendas, verifique!");

            if (filial.CresceVendasEmail.isEmpty())
                throw new ExceptionFP("E-mail do Cresce Vendas inválido");

            if (filial.CresceVendasToken.isEmpty())
                throw new ExceptionFP("Token do Cresce Vendas inválido");

            // Only the batch sync passes true, so checkout-time calls are not blocked by Bridge
            // mode.
            if (runningFromBridge && Login.get.ModoBridge)
                throw new ExceptionFP("Cresce Vendas não pode rodar com modo Bridge ativado.");
        }

        /// <summary>
        /// Runs only when the branch is configured, some line carries a promotion quantity, and the
        /// sale has a discount total or a voucher discount. Each affected line's discount, voucher
        /// share and promotion quantity are cleared and its totals recomputed, then the movement
        /// totals; saving is optional.
        /// </summary>
        public static void revertDescontosCresceVendas(Entity.Movimento movimento, bool save = true)
        {
            if (Login.get.Filial.isCresceVendasConfigurado() &&
               (movimento.Produtos.Any(i => i.QtdePromocaoCresceVendas.isGreaterThanZero()) &&
               (movimento.Total_Desconto.isGreaterThanZero() || movimento.TotalDescontoValeComprasCresceVendas.isGreaterThanZero())))
            {
                // Selects every entry or exit line whose product code matches a line carrying a
                // promotion quantity. With two lines of one code and only the first marked, both
                // are reset, matching how diluiDesconto spread the discount.
                foreach (Movimento_Produto mpDesconto in movimento.ProdutosOnlyEntradaSaida.Where(i => movimento.ProdutosOnlyEntradaSaida.Any(j => j.QtdePromocaoCresceVendas.isGreaterThanZero() && j.Produto.Codigo.Equals(i.Produto.Codigo))).ToList())
                {
                    mpDesconto.Desc_Valor = mpDesconto.DescontoValeComprasCresceVendas = 0;
                    mpDesconto.QtdePromocaoCresceVendas = 0;
                    new Movimento_ProdutoBLL().calcularTotais(movimento, mpDesconto, true, false);
                }

                movimento.calcTotais();

                if (save)
                    MovimentoBLL.save(movimento, true, false, true, Entity.Movimento.LIBERAR_MOVIMENTO.NORMAL, true, false, true, true, true, true, false, false);
            }
        }
    }
}
