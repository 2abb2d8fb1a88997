/*
 * Synchronises product tax data with the IMendes service and writes the answers into tax class
 * records. runSyncImendes checks the setup and fills the UF list from a bitmask. It then pulls
 * product batches and sends each one through the V2.0 or V3.0 path. Each path saves send dates,
 * builds and validates a request, posts it, and passes the response to the group evaluation
 * methods. Progress lives in static fields (step, logHistory, worker) that every instance shares,
 * so runs must not overlap. Other static helpers read the return history, the altered list and the
 * description search, and store return reasons per product.
 */
using ApiImendes.Enums;
using ApiImendes.Providers;
using ApiImendes.Requests;
using ApiImendes.Requests.Tributos;
using ApiImendes.Responses;
using ApiImendes.Responses.HistoricoAcesso;
using ApiImendes.Responses.Tributos;
using BLL.AnalisaTributacaoMethodTemplate;
using BLL.Configs;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators.ImendesEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.ProdutoEnumerators;
using static Entity.Keys;
using Entity.Models.Input.ImendesInputModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Imendes
{
    /// <summary>
    /// Overrides three hooks used during response evaluation: saving the return date, finding the
    /// sent product for a returned code, and logging an unmatched code.
    /// </summary>
    public class ImendesBLL : AnalisaTributacaoTemplate
    {
        /// <summary>
        /// Running counter that prefixes each log line. It is reset to 0 at the start of every
        /// runSyncImendes call and only grows through insertLog.
        /// </summary>
        public static int step = 0;

        /// <summary>
        /// Accumulated log text for the whole run. runSyncImendes searches it for "Erro" to decide
        /// whether the last-sync date is saved.
        /// </summary>
        public static string logHistory = string.Empty;

        public static string errorHistory = string.Empty;

        /// <summary>
        /// Holds a fresh BackgroundWorker until runSyncImendes swaps in the caller's worker. A new
        /// BackgroundWorker has WorkerReportsProgress false, and ReportProgress then throws
        /// InvalidOperationException, so insertLog needs a run to have set a reporting worker
        /// first.
        /// </summary>
        public static BackgroundWorker worker = new BackgroundWorker();

        #region Cydaro IMendes

        public static DateTime DateToSync = new DateTime();

        /// <summary>
        /// Checks run in order and the first failure throws ExceptionFP: the module flag on the
        /// bridge, then a serial for the current branch, then the bridge's own IMendes validation.
        /// </summary>
        public static void isValidRunImendes()
        {
            if (!Login.get.Bridge.isImendes)
                throw new ExceptionFP("A cydaro do IMendes está desativada.");

            if (KeysBLL.getSerial(TIPO.Imendes, Login.get.Filial).Serie.isEmpty())
                throw new ExceptionFP("Não foi encontrado serial para o módulo do Imendes, verifique!");

            Bridge_ConfigBLL.validImendes(Login.get.Bridge);
        }

        /// <summary>
        /// Drives a full run. It resets the shared log state, validates and loads UFs, then loops
        /// over product batches until the work is done. When produtoByCadastroProduto has items,
        /// only that list is sent, in a single pass. Otherwise each pass fetches up to
        /// LimiteItensImendes products, and the loop stops only when that query comes back empty.
        /// </summary>
        public void runSyncImendes(BackgroundWorker workerImendes, Operacao operacaoCompra, Operacao operacaoVenda, string appVersion, List<Produto> produtoByCadastroProduto = null)
        {
            // Runs before any query in the run, so every read and write here uses the connection
            // selected by this call.
            Connection.Instance.changeToLocal();
            step = 0;
            logHistory = errorHistory = string.Empty;
            worker = workerImendes;

            TributosResponseV30 responsesCompra = new TributosResponseV30();
            // Captured before any request is sent. This start time, not the end time, is what gets
            // saved as the last sync when the run logs no error.
            DateTime dataAntesCydaro = DateTime.Now;

            insertLog("> Iniciando cydaro do IMendes ");
            // Validation follows the first log line, so a failed check still leaves a step
            // numbered 1 in the log.
            isValidRunImendes();
            fillUfs();

            while (true)
            {
                if (ListGeneric.isNotEmpty(produtoByCadastroProduto))
                    produtos = produtoByCadastroProduto;
                else
                    produtos = ProdutoBLL.listForImendes(Login.get.Bridge.LimiteItensImendes);

                if (ListGeneric.isEmpty(produtos))
                    break;

                // The bridge setting chooses the protocol. Any value other than the V20 or V30
                // code stops the run with ExceptionFP partway through the loop.
                if (Login.get.Bridge.VersaoImendes.Equals(VersaoImendesEnumerator.ImendesV20.toInt()))
                    syncImendesV20(operacaoCompra, operacaoVenda, appVersion);
                else if (Login.get.Bridge.VersaoImendes.Equals(VersaoImendesEnumerator.ImendesV30.toInt()))
                    syncImendesV30(operacaoCompra, operacaoVenda, appVersion);
                else
                    throw new ExceptionFP("Versão do IMendes inválida.");

                // Without this break, a caller-supplied list would be sent again forever, because
                // it never becomes empty.
                if (ListGeneric.isNotEmpty(produtoByCadastroProduto))
                    break;
            }

            // Plain substring test: any log line containing "Erro", including text returned by the
            // service, keeps the last-sync date unchanged.
            if (!logHistory.Contains("Erro"))
                Bridge_ConfigBLL.saveLastSyncImendes(dataAntesCydaro);

            insertLog("> Finalizada cydaro dos registros do IMendes.");
        }

        /// <summary>
        /// V2.0 path. One request covers the whole batch and every UF. The service header is logged
        /// and saved, and each returned group is evaluated.
        /// </summary>
        private void syncImendesV20(Operacao operacaoCompra, Operacao operacaoVenda, string appVersion)
        {
            insertLog("> Preparando novo bloco de registros do IMendes.");
            // Saves the send date and clears the return date of every product before posting, so
            // products the service never returns keep the default return date.
            setProdutoImentesDataEnvio(produtos);

            TributosResponse responses = new TributosProvider().postTributos(createTributosRequestImendes(produtos, Ufs));

            insertLog($"> IMendes retornou: {responses.cabecalho.prodRet} de {responses.cabecalho.prodEnv} produtos");

            // An empty message or exactly "OK" counts as success. Any other text is logged
            // upper-cased as a warning, and processing continues.
            if (responses.cabecalho.mensagem.isNotEmpty() && !responses.cabecalho.mensagem.Equals("OK"))
                insertLog("> ATENÇÃO: " + responses.cabecalho.mensagem.ToUpper());

            evalReponse(responses, operacaoCompra, operacaoVenda);

            // The audit log stores only the serialized response header, not the groups.
            Log log = new Log(Login.get.Filial, Login.get.User, TipoPermissionEnumerator.Gravar.ToString(), "IMendes", Newtonsoft.Json.JsonConvert.SerializeObject(responses.cabecalho), appVersion);
            LogBLL.save(log);
        }

        /// <summary>
        /// V3.0 path. It logs in, then splits the batch by (origin, made in-house) and sends one
        /// sale request per split. A purchase request is added when a purchase operation is set and
        /// the origin is not one of the two foreign origins. Both answers then go to evalResponse.
        /// </summary>
        private void syncImendesV30(Operacao operacaoCompra, Operacao operacaoVenda, string appVersion)
        {
            // Origins for which no purchase-side request is made, so their groups are evaluated
            // with whatever purchase response the variable currently holds.
            List<int> listNotConvertCstSaidaCsosn = new List<int> { ((int)Produto.ORIGEM_MERCADORIA.ESTRANGEIRA_IMPORTACAO_DIRETA), ((int)Produto.ORIGEM_MERCADORIA.ESTRANGEIRA_MERCADO_INTERNO) };

            //Login da API Imendes V3.0 sempre na cydaro
            LoginProvider loginProvider = new LoginProvider();
            LoginResponseV30 loginResponse = loginProvider.postLoginV30(new LoginRequestV30());

            setProdutoImentesDataEnvio(produtos);

            TributosResponseV30 responsesCompra = null;
            // Groups are ordered by origin, then by the made-in-house flag. For example, origin 0
            // not made, origin 0 made, then origin 1, each becomes its own request with its own
            // perfil.
            var produtoPorOrigemFabricado = produtos.GroupBy(i => new { i.Origem_Mercadoria, i.Fabricado }).OrderBy(i => i.Key.Origem_Mercadoria).ThenBy(i => i.Key.Fabricado).ToArray();

            if (produtos.isEmpty())
                return;

            foreach (var origem in produtoPorOrigemFabricado)
            {
                // Selects the same items as the group, so each request carries only products whose
                // origin and flag match the perfil sent with it.
                var produtosPorOrigem = produtos.FindAll(i => i.Origem_Mercadoria.Equals(origem.Key.Origem_Mercadoria) && i.Fabricado.Equals(origem.Key.Fabricado));

                if (produtosPorOrigem.isEmpty())
                    return;

                insertLog($"> Preparando novo bloco de registros do IMendes - origem produto: {origem.Key.Origem_Mercadoria}, CFOP: {Login.get.Bridge.CfopVendaImendes}, Fabricado: {(origem.Key.Fabricado ? "sim" : "não")}");
                // The last argument true selects the sale-side characteristic and purpose settings
                // in the request profile.
                TributosResponseV30 responsesVenda = new TributosProvider().postTributosV30(createTributosRequestImendes(produtosPorOrigem, Ufs, Login.get.Bridge.CfopVendaImendes.ToString(), origem.Key.Origem_Mercadoria, origem.Key.Fabricado, true));

                insertLog($"> IMendes retornou: {responsesVenda.cabecalho.prodRet} de {responsesVenda.cabecalho.prodEnv} produtos");

                if (responsesVenda.cabecalho.mensagem.isNotEmpty() && responsesVenda.cabecalho.mensagem.isNotEquals("OK"))
                    insertLog("> ATENÇÃO: " + responsesVenda.cabecalho.mensagem.ToUpper());

                // An empty purchase operation Ide skips the purchase request entirely.
                if (operacaoCompra.Ide.isNotEmpty() && !listNotConvertCstSaidaCsosn.Contains(origem.Key.Origem_Mercadoria))
                {
                    insertLog($"> Preparando novo bloco de registros do IMendes - origem produto: {origem.Key.Origem_Mercadoria}, CFOP: {Login.get.Bridge.CfopCompraImendes}, Fabricado: {(origem.Key.Fabricado ? "sim" : "não")}");
                    // Purchase request for the same products, using the purchase CFOP and, through
                    // false, the purchase-side characteristic and purpose settings.
                    responsesCompra = new TributosProvider().postTributosV30(createTributosRequestImendes(produtosPorOrigem, Ufs, Login.get.Bridge.CfopCompraImendes.ToString(), origem.Key.Origem_Mercadoria, origem.Key.Fabricado, false));

                    insertLog($"> IMendes retornou: {responsesCompra.cabecalho.prodRet} de {responsesCompra.cabecalho.prodEnv} produtos");

                    if (responsesCompra.cabecalho.mensagem.isNotEmpty() && responsesCompra.cabecalho.mensagem.isNotEquals("OK"))
                        insertLog("> ATENÇÃO: " + responsesCompra.cabecalho.mensagem.ToUpper());
                }

                // Evaluation is driven by the sale groups, and the purchase response is passed
                // alongside for matching.
                evalResponse(responsesVenda, responsesCompra, operacaoCompra, operacaoVenda);

                // One audit entry per origin group, holding the sale response header only.
                Log log = new Log(Login.get.Filial, Login.get.User, TipoPermissionEnumerator.Gravar.ToString(), "IMendes", Newtonsoft.Json.JsonConvert.SerializeObject(responsesVenda.cabecalho), appVersion);
                LogBLL.save(log);
            }
        }
        
        /// <summary>
        /// Fetches the branch's access history from the service, keyed by the branch CNPJ. It is
        /// the source for the return reasons and the ids used by the removal call.
        /// </summary>
        public static HistoricoAcessoResponse imendesGetHistoricoAcesso()
        {
            HistoricoAcessoResponse response = new EnviaRecebeDadosProvider().postHistoricoAcesso(new EnviaRecebeDadosRequest().fillHistoricoAcesso(Login.get.Filial.CNPJ));
            
            return response;
        }
        
        // Se o produto não entrou em nenhum motivo de devolução(0), caso tenha tido algum update, limpa-se, para uma nova reavaliação(cydaro de atualizados)
        public static void imendesMarcaProdutosDevolvidos(HistoricoAcessoResponse historico)
        {
            // Returned products carry either an EAN or an internal code in codigo, and the same
            // rule used when building requests decides which one applies to each local product.
            List<ProdutoDevolvido> listProdutos = historico.prodDevolvidos.ToList();
            List<string> listCodigos = listProdutos.Select(i => i.codigo).ToList();
            List<KeyValuePair<Guid, MotivoDevolucaoType>> listProdutosMotivoDevolucaoNormalizado = new List<KeyValuePair<Guid, MotivoDevolucaoType>>();

            // Nenhum produto foi devolvido, clear em todos o produtos, para que nenhum tenha sido salvo
            if (listCodigos.isEmpty())
            {
                // With nothing returned, every stored reason is cleared so no product keeps a
                // reason from an earlier history.
                clearMotivoDevolucaoImendes();
                return;
            }

            // A product is matched by EAN only when the EAN is in the returned codes and has one
            // of the lengths 8, 12, 13 or 14 used when sending. Otherwise its internal code is
            // tried. A product whose reason type has no value is left out.
            foreach (Produto produto in ProdutoBLL.getByCodigoEnvioImendes(listCodigos))
            {
                //O produto pode ser localizado no retorno através do código de barras ou código do produto
                if (listCodigos.Contains(produto.Codigo_EAN) && (produto.Codigo_EAN.Length.Equals(8) || produto.Codigo_EAN.Length.Equals(12) || produto.Codigo_EAN.Length.Equals(13) || produto.Codigo_EAN.Length.Equals(14)))
                {
                    ProdutoDevolvido itemDevolvidoProduto = listProdutos.Where(p => p.codigo.Equals(produto.Codigo_EAN)).FirstOrDefault();
                    if (itemDevolvidoProduto.MotivodevolucaoType().HasValue)
                        listProdutosMotivoDevolucaoNormalizado.Add(new KeyValuePair<Guid, MotivoDevolucaoType>(produto.Ide, itemDevolvidoProduto.MotivodevolucaoType().Value));
                }
                else if (produto.Codigo.isNotEmpty() && listCodigos.Contains(produto.Codigo))
                {
                    ProdutoDevolvido itemDevolvidoProduto = listProdutos.Where(i => i.codigo.Equals(produto.Codigo)).FirstOrDefault();
                    if (itemDevolvidoProduto.MotivodevolucaoType().HasValue)
                        listProdutosMotivoDevolucaoNormalizado.Add(new KeyValuePair<Guid, MotivoDevolucaoType>(produto.Ide, itemDevolvidoProduto.MotivodevolucaoType().Value));
                }
            }
                

            // Clearing runs before the updates, so a product that no longer appears in the history
            // loses its old reason. Products that do appear get theirs written again below.
            clearMotivoDevolucaoImendes();

            // One bulk update per reason. For example, codes A (exchange) and B (error) produce
            // two updates with one Ide each. Reasons other than these three are never written.
            List<Guid> listProdutosMotivoDevoucao = listProdutosMotivoDevolucaoNormalizado.Where(i => i.Value.Equals(MotivoDevolucaoType.MotivoDevolucaoTroca)).Select(i => i.Key).ToList();
            if (listProdutosMotivoDevoucao.Any())
                updateMotivoDevolucaoImendes(listProdutosMotivoDevoucao, MotivoDevolucaoType.MotivoDevolucaoTroca);

            listProdutosMotivoDevoucao = listProdutosMotivoDevolucaoNormalizado.Where(i => i.Value.Equals(MotivoDevolucaoType.MotivoDevolucaoNegativaoNFCe)).Select(i => i.Key).ToList();
            if (listProdutosMotivoDevoucao.Any())
                updateMotivoDevolucaoImendes(listProdutosMotivoDevoucao, MotivoDevolucaoType.MotivoDevolucaoNegativaoNFCe);

            listProdutosMotivoDevoucao = listProdutosMotivoDevolucaoNormalizado.Where(i => i.Value.Equals(MotivoDevolucaoType.MotivoDevolucaoErro)).Select(i => i.Key).ToList();
            if (listProdutosMotivoDevoucao.Any())
                updateMotivoDevolucaoImendes(listProdutosMotivoDevoucao, MotivoDevolucaoType.MotivoDevolucaoErro);
        }

        /// <summary>
        /// Builds a single field update through the DAL: MotivoDevolucao is set to the enum's name
        /// as text for every row whose Produto__Ide is in the list.
        /// </summary>
        public static void updateMotivoDevolucaoImendes(List<Guid> listProdutos, MotivoDevolucaoType motivodevolucaoType)
        {
            ProdutoImendesDAL db = new ProdutoImendesDAL();
            db.field = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<Int32>(() => db.tbl.MotivoDevolucao) ?? "";
            // All Guids go into one IN filter, so a single statement covers the whole list.
            db.where =  $"({DALCore.Databases.SqlRecords.SqlFilter.inForGuidOnlyField<Int32>(() => db.tbl.Produto__Ide, listProdutos)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<Int32>(()=> db.tbl.MotivoDevolucao), System.Data.SqlDbType.VarChar, motivodevolucaoType.ToString())
            };
            db.updateField();
        }

        /// <summary>
        /// Bulk update that writes an empty string into MotivoDevolucao on every row matched by the
        /// not-equal filter, across all products rather than one.
        /// </summary>
        public static void clearMotivoDevolucaoImendes()
        {
            ProdutoImendesDAL db = new ProdutoImendesDAL();
            db.field = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<Int32>(() => db.tbl.MotivoDevolucao) ?? "";
            db.where =  $"({DALCore.Databases.SqlRecords.SqlFilter.notEqualOnlyField<Int32>(() => db.tbl.MotivoDevolucao, null)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<Int32>(()=> db.tbl.MotivoDevolucao), System.Data.SqlDbType.VarChar, string.Empty)
            };
            db.updateField();
        }

        /// <summary>
        /// Asks the service for altered products for the branch CNPJ and UF. limit is passed
        /// through unchanged when null.
        /// </summary>
        public static AlteradosResponse imendesGetAlterados(int? limit = null)
        {
            AlteradosResponse response = new EnviaRecebeDadosProvider().postAlterados(new EnviaRecebeDadosRequest().fillAlterados(Login.get.Filial.CNPJ, Login.get.Filial.UF, limit));

            // Unlike the sync paths, a message other than empty or "OK" throws a plain Exception
            // carrying the service text.
            if (response.cabecalho.mensagem.isNotEmpty() && !response.cabecalho.mensagem.Equals("OK"))
                throw new Exception(response.cabecalho.mensagem);

            return response;
        }

        /// <summary>
        /// Searches service product codes by description and returns the response's product array.
        /// It uses the same message rule as imendesGetAlterados.
        /// </summary>
        public static ApiImendes.Responses.DescrProdutos.Produto[] imendesFindCodByDescricaoProduto(string descricaoProduto)
        {
            DescrProdutosResponse response = new EnviaRecebeDadosProvider().postDescrProdutos(new EnviaRecebeDadosRequest().fillDescrProdutos(Login.get.Filial.CNPJ, descricaoProduto));

            if (response.cabecalho.mensagem.isNotEmpty() && !response.cabecalho.mensagem.Equals("OK"))
                throw new Exception(response.cabecalho.mensagem);

            return response.produto;
        }

        public static RemoveDevolvidosResponse imendesRemoveDevolvidos(List<string> listIdDevolvidos)
        {
            // An empty list throws before any request is made.
            if (listIdDevolvidos.isEmpty())
                throw new ExceptionFP("Nenhum produto devolvido encontrado para a cydaro do IMendes.");

            return new EnviaRecebeDadosProvider().postRemoveDevolvidos(new EnviaRecebeDadosRequest().fillRemoveDevolvidos(Login.get.Filial.CNPJ, listIdDevolvidos));
        }

        /// <summary>
        /// Removes every returned product listed in the current history by its id. When the history
        /// has none, the overload above throws ExceptionFP.
        /// </summary>
        public static void imendesRemoveDevolvidos() => imendesRemoveDevolvidos(imendesGetHistoricoAcesso().prodDevolvidos.Select(i => i.id).ToList());

        /// <summary>
        /// V2.0 evaluation. Each response group is evaluated on its own, with the branch's Simples
        /// flag read once per group.
        /// </summary>
        public void evalReponse(TributosResponse tributosResponse, Operacao operacaoCompra, Operacao operacaoVenda)
        {
            foreach (GrupoResponse tributosResponseGrupo in tributosResponse.grupo)
                evalGroupReponseTransaction(tributosResponseGrupo, operacaoCompra, operacaoVenda, Login.get.Filial.isRegimeSimples());
        }

        /// <summary>
        /// V3.0 evaluation. Iterates the sale groups only, and responsesCompra may be null when no
        /// purchase request was made.
        /// </summary>
        public void evalResponse(TributosResponseV30 responseVenda, TributosResponseV30 responsesCompra, Operacao operacaoCompra, Operacao operacaoVenda)
        {
            foreach (GrupoResponseV30 itemVenda in responseVenda.grupos)
                evalGroupReponse30WithInputModelTransaction(itemVenda, responsesCompra, operacaoCompra, operacaoVenda);
        }
        
        /// <summary>
        /// Creates a CEST record with a new Guid for the given code and NCM, saves it through the
        /// bridge save, and returns that Guid.
        /// </summary>
        public static Guid createCEST(string cest, string ncm)
        {
            Cest todosCest = new Cest();
            todosCest.Ide = todosCest.Ide.genGuidIfEmpty();
            todosCest.Codigo = cest;
            todosCest.NCM = ncm;

            CestBLL.saveToBridge(todosCest);

            return todosCest.Ide;
        }

        /// <summary>
        /// Called for a product found in a response. DataEnvio and DataDevolucao are both set to
        /// now, which replaces the default return date written at send time.
        /// </summary>
        protected override void setProdutoImendesDataRetorno(Produto produto)
        {
            produto.ProdutoImendes.Ide = produto.ProdutoImendes.Ide.genGuidIfEmpty();
            produto.ProdutoImendes.Produto__Ide = produto.Ide;
            produto.ProdutoImendes.DataEnvio = DateTime.Now;
            produto.ProdutoImendes.DataDevolucao = DateTime.Now;
            ProdutoImendesBLL.save(produto.ProdutoImendes);
        }

        /// <summary>
        /// Matches on the code that was actually sent, CodigoEnvioImendes, set while building the
        /// request. Products with no sent code never match. The returned code is first passed
        /// through trimStartUntil with '0' and the stored code's length. Returns null when nothing
        /// matches.
        /// </summary>
        protected override Produto getProdutoInGrupoResponse(List<Produto> produtos, string codProduto)
        {
            return produtos.Where(i => i.CodigoEnvioImendes.isNotEmpty() && i.CodigoEnvioImendes == codProduto.trimStartUntil('0', i.CodigoEnvioImendes.Length)).FirstOrDefault();
        }

        protected override void insertLogErroProduto(string codProduto)
        {
            // Writes the unmatched code under the current step without incrementing it, unlike
            // insertLog.
            logHistory += string.Format("{0}{1}{2}", step, $"> Código do produto não encontrado no envio:{codProduto}", Environment.NewLine);
            worker.ReportProgress(10);
        }

        #endregion Cydaro IMnedes

        #region Methods4IMendes

        private static void fillUfs()
        {
            // Keeps each UfForBitwise member whose flag is contained in the bridge bitmask and
            // stores its description. Enum.GetValues lists members in ascending value order, so
            // Ufs.FirstOrDefault() is the lowest-valued selected state.
            Ufs = Enum.GetValues(typeof(UfForBitwise)).Cast<UfForBitwise>().Where(i => i.toInt().containsBitwise(Login.get.Bridge.UfsImendes)).Select(i => i.toStringDescription()).ToList();
        }

        private static void setProdutoImentesDataEnvio(List<Produto> produtos)
        {
            // Each product's ProdutoImendes row is linked and saved one by one. DataDevolucao gets
            // the default date so that a later return can be told apart.
            foreach (Produto item in produtos)
            {
                item.ProdutoImendes.Produto__Ide = item.Ide;
                item.ProdutoImendes.DataEnvio = DateTime.Now;
                item.ProdutoImendes.DataDevolucao = Tool.getDefaultDateTime();
                ProdutoImendesBLL.save(item.ProdutoImendes);
            }
        }

        /// <summary>
        /// V2.0 tax class build. It reloads the current class, names it from the group using the
        /// sale operation code and the first UF, and clones it. For each UF the group has a rule
        /// for, it then updates or creates the sale and purchase operation rows on the clone. An
        /// operation whose Codigo is zero is skipped.
        /// </summary>
        public static ClasseImposto createClasseImposto(GrupoResponse grupoResponse, Operacao operacaoCompra, Operacao operacaoVenda, ClasseImposto classeImpostoAtual, bool convertCstPisCofinsImendes)
        {
            ClasseImposto result = ClasseImpostoBLL.get(classeImpostoAtual.Ide);
            // The name is set before cloning, so the clone carries the generated name.
            result.Nome = grupoResponse.createNomeForClasseImposto(operacaoVenda.Codigo, Ufs.FirstOrDefault(), convertCstPisCofinsImendes);

            ClasseImposto newClasseImposto = ClasseImpostoBLL.cloneClasseImposto(result);

            foreach (string uf in Ufs)
            {
                RegraResponse regraResponse = grupoResponse.getRegra(uf);
                // A state the response has no rule for gets no rows.
                if (regraResponse == null) continue;

                if (operacaoVenda.Codigo.isNotZero())
                {
                    // Looks for an active operation with this code that already covers the UF.
                    // When none exists, updateClasseImpostoOperacao creates one.
                    ClasseImpostoOperacao classeImpostoOperacao = newClasseImposto.OperacoesOnlyAtivos().Where(i => i.Operacao__Codigo.Equals(operacaoVenda.Codigo) && i.UfsOnlyAtivo().Exists(j => j.Uf.Equals(uf))).FirstOrDefault();
                    updateClasseImpostoOperacao(newClasseImposto, classeImpostoOperacao, grupoResponse, regraResponse, operacaoVenda, uf, convertCstPisCofinsImendes);
                }

                if (operacaoCompra.Codigo.isNotZero())
                {
                    ClasseImpostoOperacao classeImpostoOperacao = newClasseImposto.OperacoesOnlyAtivos().Where(i => i.Operacao__Codigo.Equals(operacaoCompra.Codigo) && i.UfsOnlyAtivo().Exists(j => j.Uf.Equals(uf))).FirstOrDefault();
                    updateClasseImpostoOperacao(newClasseImposto, classeImpostoOperacao, grupoResponse, regraResponse, operacaoCompra, uf, convertCstPisCofinsImendes);
                }
            }

            return newClasseImposto;
        }

        /// <summary>
        /// V3.0 tax class build from prepared input models. With clone true, the class is renamed
        /// from the first model and cloned, and First() throws InvalidOperationException on an
        /// empty list. Each model then updates the operation for its own code and UF.
        /// </summary>
        public static ClasseImposto createClasseImposto30(ClasseImposto classeImpostoAtual, List<ClasseImpostoOperacaoImendesInputModel> operacoes, bool clone)
        {
            ClasseImposto classeImposto = ClasseImpostoBLL.get(classeImpostoAtual.Ide);

            if (clone)
            {
                classeImposto.Nome = operacoes.First().getNome();
                classeImposto = ClasseImpostoBLL.cloneClasseImposto(classeImposto);
            }

            foreach (ClasseImpostoOperacaoImendesInputModel inputModel in operacoes)
            {
                // Splits a shared multi-UF operation first, so the update below changes only this
                // UF.
                ClasseImpostoOperacao classeImpostoOperacao = getClasseImpostoOperacaoUnicaUf(classeImposto, inputModel.Operacao__Codigo, inputModel.Uf);

                // Passed by ref so that an operation created inside the update is the one this
                // loop's variables refer to.
                updateClasseImpostoOperacaoV30(ref classeImposto, ref classeImpostoOperacao, inputModel);
            }

            return classeImposto;
        }

        /// <summary>
        /// Separa as UFs da operação, caso esta formada por mais de uma UF para trabalhar com uma operação por UF
        /// </summary>
        private static ClasseImpostoOperacao getClasseImpostoOperacaoUnicaUf(ClasseImposto classeImposto, int operacaoCodigo, string uf)
        {
            ClasseImpostoOperacao classeImpostoOperacao = classeImposto.OperacoesOnlyAtivos().Where(i => i.Operacao__Codigo.Equals(operacaoCodigo) && i.UfsOnlyAtivo().Exists(j => j.Uf.Equals(uf))).FirstOrDefault();

            //Se a operação for nova ou se estiver formada por somente uma UF, pode retornar
            if (classeImpostoOperacao == null || classeImpostoOperacao.UfsOnlyAtivo().Count == 1)
                return classeImpostoOperacao;

            ClasseImpostoOperacao classeImpostoOperacaoCopy = ClasseImpostoOperacaoBLL.cloneClasseImpostoOperacao(classeImpostoOperacao);

            // Iterates Ufs, not only the active ones, so UFs already deleted stay deleted in the
            // copy.
            classeImpostoOperacaoCopy.Ufs.Where(i => !i.Uf.Equals(uf)).ToList().ForEach(i => i.Status = (int)Util.Enumerators.Registro.Status.Excluido);
            classeImpostoOperacao.Ufs.Where(i => i.Uf.Equals(uf)).ToList().ForEach(i => i.Status = (int)Util.Enumerators.Registro.Status.Excluido);

            classeImposto.Operacoes.Add(classeImpostoOperacaoCopy);
            // Only the original is saved here. The copy is saved when the caller's update saves
            // it.
            ClasseImpostoOperacaoBLL.save(classeImposto, classeImpostoOperacao, true);

            return classeImpostoOperacaoCopy;
        }

        /// <summary>
        /// Fills one operation row from a V2.0 rule for a UF. It creates the row when none is
        /// given, adds a UF row when the operation lacks an active one for this UF, and saves.
        /// </summary>
        private static void updateClasseImpostoOperacao(ClasseImposto classeImposto, ClasseImpostoOperacao classeImpostoOperacao, GrupoResponse grupoResponse, RegraResponse regra, Operacao operacao, string uf, bool convertCstPisCofinsImendes)
        {
            if (classeImpostoOperacao == null)
                classeImpostoOperacao = new ClasseImpostoOperacao();

            classeImpostoOperacao.Ide = classeImpostoOperacao.Ide.genGuidIfEmpty();
            classeImpostoOperacao.ClasseImposto__Ide = classeImposto.Ide;
            classeImpostoOperacao.DataAlteracao = DateTime.Now;

            // Simples branches receive the CSOSN from the rule and all others the CST, and the
            // lists checked below are matched against that code.
            classeImpostoOperacao.IcmsCst = Login.get.Filial.isRegimeSimples() ? regra.getCsosn() : regra.getCst();
            classeImpostoOperacao.IcmsPerc = regra.getAliqIcmsMenosFcp();
            classeImpostoOperacao.IcmsPercRedBc = regra.reducaobcicms.toDecimal();
            classeImpostoOperacao.IcmsBcstMva = regra.iva.toDecimal();
            classeImpostoOperacao.IcmsPercSt = regra.aliqicmsst.toDecimal();
            classeImpostoOperacao.IcmsPercRedBcSt = regra.reducaobcicmsst.toDecimal();
            // The ad rem amount goes to exactly one field depending on the CST list it belongs to,
            // and to neither, which is 0, when the CST is in neither list.
            classeImpostoOperacao.AdRemIcmsMonofasico = ClasseImposto.listAllCstMonofasicoExcetoRetido().Contains(classeImpostoOperacao.IcmsCst) ? regra.adRemICMS : 0;
            classeImpostoOperacao.AdRemIcmsMonofasicoRetido = ClasseImposto.listCstMonofasicoRetidoAnteriormente().Contains(classeImpostoOperacao.IcmsCst) ? regra.adRemICMS : 0;
            // FCP is kept only for CSTs in the list that calculate it and is otherwise forced to
            // 0.
            classeImpostoOperacao.FcpPerc = ClasseImpostoOperacao.cstFundoCombatePobrezaCalculaImposto().Contains(classeImpostoOperacao.IcmsCst) ? regra.fcp.toDecimal() : 0;
            classeImpostoOperacao.IcmsEfetivoPerc = regra.pICMSEfet;
            classeImpostoOperacao.IcmsEfetivoRedBc = regra.pRedBCEfet;
            classeImpostoOperacao.IcmsPercDiferido = regra.pDifer.toDecimal();
            classeImpostoOperacao.IcmsPercDeson = regra.icmsdeson.toDecimal();
            classeImpostoOperacao.DiminuirIcmsDesonerado = regra.IndicDeduzDesonerado.Equals(IndicadorDiminuirIcmsDesoneradoEnumerator.Sim.toInt().ToString());
            // The reason is written only when the rule has a non-zero reason or no relieved rate.
            // Otherwise the row keeps its earlier reason.
            if (regra.desonerado.toInt().isNotZero() || regra.icmsdeson.isZero())
                classeImpostoOperacao.MotivoDesonerado = regra.desonerado.toInt();
            // Outgoing operations take the sale CFOP from the rule and incoming ones the purchase
            // CFOP.
            classeImpostoOperacao.Cfop__Codigo = operacao.isSaida() ? regra.cfopVenda : regra.cfopCompra;

            // The outgoing PIS/COFINS CST may be converted according to
            // convertCstPisCofinsImendes. The incoming CST is used as returned.
            classeImpostoOperacao.PisCofinsTipo = operacao.isSaida() ? grupoResponse.piscofins.getCstSaida(convertCstPisCofinsImendes) : grupoResponse.piscofins.cstEnt;
            classeImpostoOperacao.PisPerc = grupoResponse.piscofins.aliqPIS;
            classeImpostoOperacao.CofinsPerc = grupoResponse.piscofins.aliqCOFINS;

            classeImpostoOperacao.IpiCst = operacao.isSaida() ? grupoResponse.ipi.cstSai : grupoResponse.ipi.cstEnt;
            classeImpostoOperacao.IpiPerc = grupoResponse.ipi.aliqIPI;
            classeImpostoOperacao.CodEnq = grupoResponse.ipi.codenq.toInt();

            classeImpostoOperacao.Operacao__Codigo = operacao.Codigo;

            // CBS values come from the group, and IBS values from the UF's rule.
            classeImpostoOperacao.cClassTribIbsCbs = grupoResponse.cbs.cClassTrib;
            classeImpostoOperacao.CstIbsCbs = grupoResponse.cbs.cst;
            classeImpostoOperacao.pCbs = grupoResponse.cbs.aliquota;
            classeImpostoOperacao.pRedAliqCbs = grupoResponse.cbs.reducao;
            classeImpostoOperacao.pIbsUf = regra.ibs.ibsUF;
            classeImpostoOperacao.pIbsMun = regra.ibs.ibsMun;
            classeImpostoOperacao.pRedAliqIbsUf = regra.ibs.reducaoaliqIBS;
            classeImpostoOperacao.pRedAliqIbsMun = regra.ibs.reducaoaliqIBS;

            // A missing UF row, or one with an empty Ide, is replaced by a new active row for this
            // UF.
            ClasseImpostoOperacaoUf classeImpostoOperacaoUfTemp = classeImpostoOperacao.UfsOnlyAtivo().Where(i => i.Uf.Equals(uf)).FirstOrDefault();
            if (classeImpostoOperacaoUfTemp == null || classeImpostoOperacaoUfTemp.Ide.isEmpty())
            {
                classeImpostoOperacaoUfTemp = new ClasseImpostoOperacaoUf();
                classeImpostoOperacaoUfTemp.Ide = classeImpostoOperacaoUfTemp.Ide.genGuidIfEmpty();
                classeImpostoOperacaoUfTemp.ClasseImpostoOperacao__Ide = classeImpostoOperacao.Ide;
                classeImpostoOperacaoUfTemp.DataAlteracao = DateTime.Now;
                classeImpostoOperacaoUfTemp.Uf = uf;
                classeImpostoOperacao.Ufs.Add(classeImpostoOperacaoUfTemp);
            }

            classeImpostoOperacao.CodigoBenefUf = regra.codBenef;

            ClasseImpostoOperacaoBLL.save(classeImposto, classeImpostoOperacao, false);

        }

        /// <summary>
        /// Copies every tax field from the input model onto the operation, adding a new operation
        /// to the class when none is given, and makes sure an active row for the model's UF exists
        /// before saving.
        /// </summary>
        public static void updateClasseImpostoOperacaoV30(ref ClasseImposto classeImposto, ref ClasseImpostoOperacao classeImpostoOperacao, ClasseImpostoOperacaoImendesInputModel inputModel)
        {
            if (classeImpostoOperacao == null)
            {
                classeImpostoOperacao = new ClasseImpostoOperacao();
                // Added to the class list so that save and later lookups on the same class see the
                // new operation.
                classeImposto.Operacoes.Add(classeImpostoOperacao); 
            }


            classeImpostoOperacao.Ide = classeImpostoOperacao.Ide.genGuidIfEmpty();
            classeImpostoOperacao.ClasseImposto__Ide = classeImposto.Ide;
            classeImpostoOperacao.DataAlteracao = DateTime.Now;

            classeImpostoOperacao.IcmsCst = inputModel.IcmsCst;
            classeImpostoOperacao.IcmsPerc = inputModel.IcmsPerc;
            classeImpostoOperacao.IcmsPercRedBc = inputModel.IcmsPercRedBc;
            classeImpostoOperacao.IcmsBcstMva = inputModel.IcmsBcstMva;
            classeImpostoOperacao.IcmsPercSt = inputModel.IcmsPercSt;
            classeImpostoOperacao.IcmsPercRedBcSt = inputModel.IcmsPercRedBcSt;
            classeImpostoOperacao.TipoBC = inputModel.TipoBC;
            classeImpostoOperacao.TipoBcSt = inputModel.TipoBcSt;
            classeImpostoOperacao.FcpPerc = inputModel.FcpPerc;
            classeImpostoOperacao.IcmsEfetivoPerc = inputModel.IcmsEfetivoPerc;
            classeImpostoOperacao.IcmsEfetivoRedBc = inputModel.IcmsEfetivoRedBc;
            classeImpostoOperacao.IcmsPercDiferido = inputModel.IcmsPercDiferido;
            classeImpostoOperacao.IcmsPercDeson = inputModel.IcmsPercDeson;
            classeImpostoOperacao.DiminuirIcmsDesonerado = inputModel.DiminuirIcmsDesonerado;
            classeImpostoOperacao.MotivoDesonerado = inputModel.MotivoDesonerado;
            classeImpostoOperacao.Cfop__Codigo = inputModel.Cfop__Codigo;

            classeImpostoOperacao.PisCofinsTipo = inputModel.PisCofinsTipo;
            classeImpostoOperacao.PisPerc = inputModel.PisPerc;
            classeImpostoOperacao.CofinsPerc = inputModel.CofinsPerc;

            classeImpostoOperacao.IpiCst = inputModel.IpiCst;
            classeImpostoOperacao.IpiPerc = inputModel.IpiPerc;
            classeImpostoOperacao.CodEnq = inputModel.CodEnq;

            classeImpostoOperacao.Operacao__Codigo = inputModel.Operacao__Codigo;

            classeImpostoOperacao.cClassTribIbsCbs = inputModel.cClassTribIbsCbs;
            classeImpostoOperacao.CstIbsCbs = inputModel.CstIbsCbs;
            classeImpostoOperacao.pCbs = inputModel.pCbs;
            classeImpostoOperacao.pRedAliqCbs = inputModel.pRedAliqCbs;
            classeImpostoOperacao.pIbsUf = inputModel.pIbsUf;
            classeImpostoOperacao.pIbsMun = inputModel.pIbsMun;
            classeImpostoOperacao.pRedAliqIbsUf = inputModel.pRedAliqIbsUf;
            classeImpostoOperacao.pRedAliqIbsMun = inputModel.pRedAliqIbsMun;

            ClasseImpostoOperacaoUf classeImpostoOperacaoUfTemp = classeImpostoOperacao.UfsOnlyAtivo().Where(i => i.Uf.Equals(inputModel.Uf)).FirstOrDefault();
            if (classeImpostoOperacaoUfTemp == null || classeImpostoOperacaoUfTemp.Ide.isEmpty())
            {
                classeImpostoOperacaoUfTemp = new ClasseImpostoOperacaoUf();
                classeImpostoOperacaoUfTemp.Ide = classeImpostoOperacaoUfTemp.Ide.genGuidIfEmpty();
                classeImpostoOperacaoUfTemp.ClasseImpostoOperacao__Ide = classeImpostoOperacao.Ide;
                classeImpostoOperacaoUfTemp.DataAlteracao = DateTime.Now;
                classeImpostoOperacaoUfTemp.Uf = inputModel.Uf;
                classeImpostoOperacao.Ufs.Add(classeImpostoOperacaoUfTemp);
            }

            classeImpostoOperacao.CodigoBenefUf = inputModel.CodigoBenefUf;

            ClasseImpostoOperacaoBLL.save(classeImposto, classeImpostoOperacao, false);
        }

        /// <summary>
        /// Builds the V2.0 request header from the branch and then one item per product. Products
        /// that fail isValidProdutosRequest are dropped silently, and the finished request is
        /// validated, which throws when nothing is left.
        /// </summary>
        public static TributosRequest createTributosRequestImendes(List<Produto> produtos, List<string> UFs)
        {
            TributosRequest result = new TributosRequest();

            result.cabecalho = new CabecalhoRequest
            {
                cnpj = Login.get.Filial.CNPJ.removeCaracteresEspeciais().formatMaxLenght(14),
                cnae = Login.get.Filial.Cnae.removeCaracteresExcetoOnlyNumero().formatMaxLenght(7),
                crt = Login.get.Filial.RegimeTributario,
                regimeEspecial = Login.get.Filial.RegimeEspecial,
                codFaixa = Login.get.Filial.Faixa,
                regimeTrib = Login.get.Filial.isRegimeSimples() ? "S" : Login.get.Filial.Faixa.Equals(99) ? "R" : "P",
                amb = Login.get.DebugMode ? 1 : 2,
                contribuinte = 0
            };

            result.Uf = UFs;

            foreach (Produto item in produtos)
            {
                ProdutosRequest produto = new ProdutosRequest();

                // An EAN of length 8, 12, 13 or 14 is sent as the code with type 0. For example, a
                // 13-digit EAN is used as is, while a 5-character EAN falls through to the
                // internal code, cut to 20 characters, with type 1.
                if (item.Codigo_EAN.Length.Equals(8) || item.Codigo_EAN.Length.Equals(12) || item.Codigo_EAN.Length.Equals(13) || item.Codigo_EAN.Length.Equals(14))
                {
                    // The sent code is also stored on the product, where getProdutoInGrupoResponse
                    // uses it to match the returned groups.
                    item.CodigoEnvioImendes = produto.codigo = item.Codigo_EAN;
                    produto.tipoCodigo = 0;
                }
                else if (item.Codigo.isNotEmpty())
                {
                    item.CodigoEnvioImendes = produto.codigo = item.Codigo.formatMaxLenght(20);
                    produto.tipoCodigo = 1;
                }

                produto.descricao = item.Nome.toNFeRemoveEspeciais().formatMaxLenght(60);
                produto.refeicao = item.ProdutoImendes.TipoRefeicao ? "S" : "N";
                produto.nCM = item.NCM.formatMaxLenght(8);

                if (isValidProdutosRequest(produto))
                    result.produto.Add(produto);
            }

            isValidTributosRequest(result);

            return result;
        }

        public static bool isValidProdutosRequest(ProdutosRequest produtosRequest)
        {
            // Needs a description plus either a type-2 item with a service code, or a code of 1 to
            // 20 characters.
            return produtosRequest.descricao.isNotEmpty() && ((produtosRequest.tipoCodigo.Equals(2) && produtosRequest.codIMendes.HasValue) || (produtosRequest.codigo.Length <= 20 && produtosRequest.codigo.Length > 0));
        }

        /// <summary>
        /// Checks run in the order written and the first failure throws ExceptionFP.
        /// </summary>
        public static void isValidTributosRequest(TributosRequest tributosRequest)
        {
            if (tributosRequest.cabecalho.cnpj.isEmpty())
                throw new ExceptionFP("CNPJ inválido para a cydaro do IMendes.");

            if (tributosRequest.cabecalho.cnae.isEmpty())
                throw new ExceptionFP("CNAE para a cydaro do IMendes.");

            if (tributosRequest.cabecalho.crt.isZero())
                throw new ExceptionFP("CRT inválido para a cydaro do IMendes.");

            if (tributosRequest.cabecalho.codFaixa.isZero())
                throw new ExceptionFP("Faixa inválido para a cydaro do IMendes.");

            if (tributosRequest.cabecalho.regimeTrib.isEmpty())
                throw new ExceptionFP("Regime tributário inválido para a cydaro do IMendes.");

            if (tributosRequest.Uf.isEmpty())
                throw new ExceptionFP("Nenhuma UF informada para a cydaro do IMendes.");

            if (tributosRequest.produto.isEmpty())
                throw new ExceptionFP("Nenhum produto para a cydaro do IMendes.");
        }

        /// <summary>
        /// Builds the V3.0 request. The emitter comes from the branch and the profile from the UFs,
        /// the CFOP, the origin and the made-in-house flag. isOperacaoVenda picks the sale or
        /// purchase characteristic and purpose settings. Items follow the same EAN-or-code rule as
        /// V2.0, with codInterno "N" for an EAN and "S" for an internal code.
        /// </summary>
        public static TributosRequestV30 createTributosRequestImendes(List<Produto> produtos, List<string> UFs, string cfop, int origemMercadoria, bool fabricado, bool isOperacaoVenda)
        {
            TributosRequestV30 result = new TributosRequestV30();

            result.emit = new EmitRequestV30()
            {
                amb = (Login.get.DebugMode ? 1 : 2),
                cnpj = Login.get.Filial.CNPJ.removeCaracteresEspeciais().formatMaxLenght(14),
                crt = Login.get.Filial.RegimeTributario,
                regimeTrib = Login.get.Filial.isRegimeSimples() ? "SN" : Login.get.Filial.Faixa.Equals(99) ? "LR" : "LP",
                uf = Login.get.Filial.UF,
                municipio = Login.get.Filial.Cidade.toInt(),
                cnae = Login.get.Filial.Cnae.removeCaracteresExcetoOnlyNumero().formatMaxLenght(7),
                regimeEspecial = Login.get.Filial.RegimeEspecial
            };

            result.perfil = new PerfilRequestV30()
            {
                uf = UFs,
                cfop = cfop,
                caracTrib = new List<int>() { isOperacaoVenda ? Login.get.Bridge.CaracteristicaTributariaImendes : Login.get.Bridge.CaracteristicaTributariaImendesCompra },
                finalidade = isOperacaoVenda ? Login.get.Bridge.FinalidadeImendes : Login.get.Bridge.FinalidadeImendesCompra,
                origem = origemMercadoria,
                fabricacaoPropria = fabricado
            };

            foreach (Produto item in produtos)
            {
                ProdutosRequestV30 produto = new ProdutosRequestV30();

                if (item.Codigo_EAN.Length.Equals(8) || item.Codigo_EAN.Length.Equals(12) || item.Codigo_EAN.Length.Equals(13) || item.Codigo_EAN.Length.Equals(14))
                {
                    item.CodigoEnvioImendes = produto.codigo = item.Codigo_EAN;
                    produto.codInterno = "N";
                }
                else if (item.Codigo.isNotEmpty())
                {
                    item.CodigoEnvioImendes = produto.codigo = item.Codigo.formatMaxLenght(20);
                    produto.codInterno = "S";
                }

                produto.descricao = item.Nome.toNFeRemoveEspeciais().formatMaxLenght(60);
                produto.ncm = item.NCM.formatMaxLenght(8);

                if (isValidProdutosRequest(produto))
                    result.produtos.Add(produto);
            }

            isValidTributosRequest(result);

            return result;
        }

        public static bool isValidProdutosRequest(ProdutosRequestV30 produtosRequest)
        {
            // The V3.0 item check differs from V2.0: it does not look at a type code, and an item
            // with a 1 to 20 character code is accepted as it stands.
            return (produtosRequest.descricao.isNotEmpty() && produtosRequest.codIMendes.HasValue) || (produtosRequest.codigo.Length <= 20 && produtosRequest.codigo.Length > 0);
        }

        /// <summary>
        /// Same ordered checks as V2.0 minus the band test, read from emit and perfil instead of
        /// the header.
        /// </summary>
        public static void isValidTributosRequest(TributosRequestV30 tributosRequest)
        {
            if (tributosRequest.emit.cnpj.isEmpty())
                throw new ExceptionFP("CNPJ inválido para a cydaro do IMendes.");

            if (tributosRequest.emit.cnae.isEmpty())
                throw new ExceptionFP("CNAE para a cydaro do IMendes.");

            if (tributosRequest.emit.crt.isZero())
                throw new ExceptionFP("CRT inválido para a cydaro do IMendes.");

            if (tributosRequest.emit.regimeTrib.isEmpty())
                throw new ExceptionFP("Regime tributário inválido para a cydaro do IMendes.");

            if (tributosRequest.perfil.uf.isEmpty())
                throw new ExceptionFP("Nenhuma UF informada para a cydaro do IMendes.");

            if (tributosRequest.produtos.isEmpty())
                throw new ExceptionFP("Nenhum produto para a cydaro do IMendes.");
        }

        #endregion Methods4IMendes

        #region Log

        /// <summary>
        /// Appends a numbered line to logHistory and reports progress 10 on the shared worker. With
        /// addStep true, the counter is raised first, so with step at 3 the line becomes "4"
        /// followed by the text.
        /// </summary>
        public static void insertLog(string log, bool addStep = true)
        {
            if (addStep)
                step++;
            logHistory += string.Format("{0}{1}{2}", step, log, Environment.NewLine);
            worker.ReportProgress(10);
        }

        #endregion Log
    }
}
