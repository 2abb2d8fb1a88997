/*
 * Handles quotation records and their exchange with the Club da Cotação API: it validates, saves,
 * deletes and queries rows through ClubCotacaoDAL with parameterized filters, and most reads skip
 * rows flagged Deletado. To send quotations, sendCotacao loads each open header with
 * getProdutosCotacao, adds its grouped product lines through fillFull, and stops on a duplicate
 * EAN. It then authenticates with getAuthToken, maps the header to a CotacaoRequest with
 * AutoMapper, posts it, and stores the returned status. Every API method calls getAuthToken before
 * creating its provider, and that call puts the token on the shared ConnectionClubCotacaoCore.get
 * instance.
 */
using ApiClubCotacao;
using ApiClubCotacao.Entities;
using ApiClubCotacao.Providers;
using ApiClubCotacao.Requests;
using AutoMapper;
using BLL.ClubCotacao.Mappers;
using BLL.Configs;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators;
using static Entity.Keys;
using Entity.Models.Input.ClubCotacaoInputModels;
using Entity.Models.View.ClubCotacaoViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.ClubCotacao
{
    public class ClubCotacaoBLL
    {
        /// <summary>
        /// A single BackgroundWorker instance, shared by every caller of the class because the
        /// field is static.
        /// </summary>
        public static BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Throws ExceptionFP for an empty Ide first and only then for an empty TermoPagamento, so
        /// a record missing both reports the Ide message; save runs this before touching the
        /// database.
        /// </summary>
        public static void isValid(Entity.ClubCotacao obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
            if(obj.TermoPagamento.isEmpty())
                throw new ExceptionFP("Preencha o termo de pagamento");
        }

        public static void isValidDelete(Guid pk)
        {

        }

        /// <summary>
        /// Matches on Ide alone with no Status filter, so a row already soft-deleted still counts
        /// as existing; returns true only when no row at all has this Ide.
        /// </summary>
        public static bool valNotExists(Entity.ClubCotacao obj)
        {
            var db = new ClubCotacaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        public static void save(Entity.ClubCotacao obj)
        {
            // Validation runs before the date stamp and before any database call, so an invalid
            // record leaves the row and DataAlteracao untouched.
            isValid(obj);
            //ao realizar uma alteração no servidor, salva a data que foi atualizada.
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;

            var db = new ClubCotacaoDAL();
            // The insert-or-update choice costs one existence query per save; a brand-new Ide is
            // inserted, while an Ide already present, even a Deletado one, is updated in place.
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Saves every quotation inside one transaction: if the third of five fails, the first two
        /// are rolled back too and the original exception is rethrown; an empty list just opens and
        /// commits an empty transaction.
        /// </summary>
        public static void saveTransaction(List<Entity.ClubCotacao> cotacoes)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                foreach (var cotacao in cotacoes)
                    save(cotacao);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// With BridgeOn off the row is removed physically; with it on, the row is kept and its
        /// Status is set to Deletado, so the change is stored as an update and can travel through
        /// the bridge.
        /// </summary>
        public static void del(Guid pk)
        {
            try
            {
                isValidDelete(pk);
                DbHelper.instance.BeginTransaction();
                // Both branches run inside the transaction opened just above, so a failure in
                // either one rolls back and rethrows.
                if(!Login.get.BridgeOn)
                {
                    var db = new ClubCotacaoDAL();
                    db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";
                    db.param = new List<System.Data.SqlClient.SqlParameter> {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk)
                    };
                    db.del();
                }
                else
                {
                    // get skips rows already flagged Deletado, so such a row comes back empty and
                    // is left as it is.
                    var obj = get(pk);
                    if (obj.Ide.isNotEmpty())
                    {
                        obj.Status = (Util.Enumerators.Registro.Status.Deletado).toInt();
                        // save runs isValid again, so a stored row with an empty TermoPagamento
                        // makes the soft delete throw and roll back.
                        save(obj);
                    }
                }
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Filters on Ide and Status different from Deletado; callers detect a miss by checking the
        /// returned Ide for emptiness, as del does.
        /// </summary>
        public static Entity.ClubCotacao get(Guid pk)
        {
            var db = new ClubCotacaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (Util.Enumerators.Registro.Status.Deletado).toInt())
            };
            return db.get();
        }

        public static List<Entity.ClubCotacao> list(List<Guid> movimentoIde)
        {
            var db = new ClubCotacaoDAL();
            // Only the Status parameter is supplied here; the Movimento ids reach the query
            // through SqlFilter.inForGuid.
            db.where = "(" + SqlFilter.inForGuid(() => db.tbl.Movimento__Ide, movimentoIde) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (Util.Enumerators.Registro.Status.Deletado).toInt())
            };
            return db.list();
        }

        /// <summary>
        /// Returns through db.get the quotation tied to the given movement, ignoring rows flagged
        /// Deletado.
        /// </summary>
        public static Entity.ClubCotacao getByMovimento(Guid movimentoIde)
        {
            var db = new ClubCotacaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Movimento__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, movimentoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (Util.Enumerators.Registro.Status.Deletado).toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Throws when the serial key for the ClubCotacao module at the logged-in branch has an
        /// empty Serie, so callers can check module access before using the API.
        /// </summary>
        public static void isValidRunClubCotacao()
        {
            var key = KeysBLL.getSerial(TIPO.ClubCotacao, Login.get.Filial);
            if (key.Serie.isEmpty())
                throw new ExceptionFP("Não foi encontrado serial para o módulo do Club da Cotação, verifique!");
        }

        /// <summary>
        /// A null config throws ExceptionFP with the branch number, and an existing config must
        /// pass ClubCotacaoConfigBLL.isValid before any token work. An empty Token triggers one
        /// authentication request; otherwise the stored token is reused without a network call.
        /// </summary>
        public static void getAuthToken(ClubCotacaoConfig config, int filial)
        {
            if (config == null)
                throw new ExceptionFP($"Configuração de autenticação desta filial não encontrada - Filial: {filial}");

            ClubCotacaoConfigBLL.isValid(config);

            if (config.Token.isEmpty())
            {
                // The user and password go onto the shared connection before the authentication
                // request is created and posted.
                ConnectionClubCotacaoCore.get.Usuario = config.Usuario;
                ConnectionClubCotacaoCore.get.Senha = config.Senha;

                AutenticacaoProvider provider = new AutenticacaoProvider();
                AutenticacaoRequest request = AutenticacaoRequest.createRequest();

                var response = provider.postAutenticacao(request);

                // The token is written both to the shared connection and back onto the passed
                // config object, so later calls with that same object reuse it.
                ConnectionClubCotacaoCore.get.TokenClubCotacao = config.Token = response.token;
            }
            else
            {
                ConnectionClubCotacaoCore.get.TokenClubCotacao = config.Token;
            }
        }

        /// <summary>
        /// Updates only the StatusClub column of the row with this Ide; it has no Status filter, so
        /// it also changes rows flagged Deletado.
        /// </summary>
        public static void updateStatusClubCotacao(Guid ide, int status)
        {
            var db = new ClubCotacaoDAL();

            db.field = SqlFilter.equalOnlyField(() => db.tbl.StatusClub);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.StatusClub), System.Data.SqlDbType.Int, status));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide));

            db.updateField();
        }

        /// <summary>
        /// Loads the header only when the row is not Deletado, its StatusClub is Aberta and it
        /// belongs to the quotation's movement. The LEFT JOIN keeps the header even when no
        /// movement row matches, in which case the movement fields come back unset.
        /// </summary>
        public static HeaderCotacaoInputModel getProdutosCotacao(Entity.ClubCotacao cotacao, List<Configuracao> tabelaCustoPadraoConfig)
        {
            var db = new ClubCotacaoDAL();
            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                           {SqlField.get(() => db.tbl.Movimento__Ide)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Sequencia)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Pedido_Previsao)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Observacao)},
                           {SqlField.get(() => db.tbl.TermoPagamento)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Observacao)},
                           {SqlField.get(() => db.tbl.CotacaoPublica)}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS);
            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.equal(() => db.tbl.StatusClub)} AND
                          {SqlFilter.equal(() => db.tbl.Movimento__Ide)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (Util.Enumerators.Registro.Status.Deletado).toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.StatusClub), System.Data.SqlDbType.Int, (StatusClubCotacaoEnumerator.Aberta).toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, cotacao.Movimento__Ide));

            // First throws InvalidOperationException when tabelaCustoPadraoConfig has no entry for
            // the quotation's branch; the entry's Valor, read as a Guid, selects the price table
            // whose prices fill the items.
            return fillFull(
                db.getJoin(db.tbl.buildIndexProdutosCotacao, db.tbl.fillProdutosCotacao),
                cotacao.Filial__Codigo,
                tabelaCustoPadraoConfig.First(i => i.Filial.Equals(cotacao.Filial__Codigo)).Valor.toGuid()
            );
        }

        /// <summary>
        /// Returns a new empty model when the header has an empty Ide, which is what the caller
        /// gets when no open quotation row was found; otherwise it fills items in place and returns
        /// the same object.
        /// </summary>
        public static HeaderCotacaoInputModel fillFull(HeaderCotacaoInputModel cotacao, int filial, Guid ideTabelaCusto)
        {
            if (cotacao.Ide.isEmpty())
                return new HeaderCotacaoInputModel();

            var db = new Movimento_ProdutoDAL();
            // Assigns an Estoque_AtualCoreDR instance so the expressions below that reach through
            // ProdutoDR.Estoque_AtualDR have an object to read fields and TABLE_ALIAS from.
            db.tbl.ProdutoDR.Estoque_AtualDR = new DALCore.DataRecords.Estoque_AtualCoreDR();
            // Quantity is summed, and stock is summed with missing stock rows counted as 0 through
            // COALESCE, so products without a stock record still appear with stock 0.
            db.select = $@"{SqlField.get(() => db.tbl.Movimento__Ide)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Nome)},
                           {SqlFunction.getSum(() => db.tbl.Qtde, () => db.tbl.Qtde, null, string.Empty, true, string.Empty, true)},
                           {SqlField.get(() => db.tbl.ProdutoDR.ProdutoPrecoDR.Preco)},
                           SUM (COALESCE({SqlField.tableAndField(() => db.tbl.ProdutoDR.Estoque_AtualDR.Qtde)}, 0)) {SqlField.asTableAndField(() => db.tbl.ProdutoDR.Estoque_AtualDR.Qtde)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Unidade_VendaDR.Codigo)},
                           
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN)}";

            // The stock join matches on product and on the movement line's Pedido_Filial, so only
            // that branch's stock counts. The inner joins drop any product lacking a sale unit or
            // a price row.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.ProdutoDR.Estoque_AtualDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoDR.Estoque_AtualDR.Produto__Ide, string.Empty)} AND {SqlField.tableAndField(() => db.tbl.ProdutoDR.Estoque_AtualDR.Filial)} = {SqlField.tableAndField(() => db.tbl.Pedido_Filial)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoDR.Unidade_VendaDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Unidade_Venda__Ide, () => db.tbl.ProdutoDR.Unidade_VendaDR.Ide, string.Empty)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ProdutoDR.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Ide, () => db.tbl.ProdutoDR.ProdutoPrecoDR.Produto__Ide, string.Empty)}";
            // The price-table filter keeps only prices from the branch's default cost table, so a
            // product with no price in that table is left out of the items.
            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Status)}
                      AND {SqlFilter.equal(() => db.tbl.Movimento__Ide)}
                      AND {SqlFilter.equal(() => db.tbl.ProdutoDR.ProdutoPrecoDR.TabelaPreco__Ide)}";
            db.param = new List<System.Data.SqlClient.SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, cotacao.Movimento__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (Util.Enumerators.Registro.Status.Deletado).toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.ProdutoPrecoDR.TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, ideTabelaCusto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Estoque_AtualDR.Filial), System.Data.SqlDbType.Int, filial),
            };

            // Grouping by the product columns merges repeated lines of the same product: two lines
            // of one product with Qtde 3 and 2 become a single item with quantity 5.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.Movimento__Ide)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_EAN)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.ProdutoPrecoDR.Preco)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Unidade_VendaDR.Codigo)},
                           
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante1)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_Fabricante2)},
                            {SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo_EAN)}";

            cotacao.items = db.listJoinGroupBy(db.tbl.buildIndexForProdutoCotacao, db.tbl.fillForProdutoCotacao);

            return cotacao;
        }

        /// <summary>
        /// Reports progress through progresso and sends each quotation in turn. Errors from the
        /// database or the API propagate out of the loop, and quotations already sent keep the
        /// status they received.
        /// </summary>
        public static void sendCotacao(IProgress<string> progresso, List<Entity.ClubCotacao> cotacoes, List<ClubCotacaoConfig> configEnvio)
        {
            var tabelaCustoPadraoConfig = TabelaPrecoBLL.listTabelaCustoPadrao();

            progresso.Report("> Verificando cotações pendentes para envio");

            // An empty list only reports a message and returns, before any query or API call.
            if (cotacoes.isEmpty())
            {
                progresso.Report("Uma ou mais cotações estão fechadas");
                return;
            }

            foreach (var cotacao in cotacoes)
            {
                var cotacaoFull = getProdutosCotacao(cotacao, tabelaCustoPadraoConfig);

                // Two distinct products sharing one EAN yield two items with that EAN. The method
                // then reports and returns at once, so quotations earlier in the list stay sent
                // and later ones are not sent.
                if (cotacaoFull.items.GroupBy(i => i.ean).Any(i => i.Count() > 1))
                {
                    progresso.Report("Existem produtos com código EAN duplicado");
                    return;
                }

                // FirstOrDefault yields null when no send config exists for this branch, and
                // getAuthToken then throws ExceptionFP naming the branch.
                getAuthToken(configEnvio.FirstOrDefault(i => i.Filial__Codigo.Equals(cotacao.Filial__Codigo)), cotacao.Filial__Codigo);

                BaseClubCotacaoMapper.Initialize();

                CotacaoRequest cotacaoRequest = new CotacaoRequest();
                cotacaoRequest = BaseClubCotacaoMapper.mappers.Map<HeaderCotacaoInputModel, CotacaoRequest>(cotacaoFull, cotacaoRequest);

                ApiClubCotacao.Providers.CotacaoProvider cotacaoProvider = new ApiClubCotacao.Providers.CotacaoProvider();

                var cotacaoResponse = cotacaoProvider.postCotacao(cotacaoRequest);

                // The API's status is stored in StatusClub; if it differs from Aberta,
                // getProdutosCotacao no longer finds this quotation, and fillFull returns an empty
                // model for it.
                updateStatusClubCotacao(cotacao.Ide, cotacaoResponse.status);
            }

            progresso.Report("> Finalizada cydaro das cotações no Club da cotação");
        }

        /// <summary>
        /// Authenticates with the branch config, then fetches one page of orders for the date range
        /// and maps the response's data list to view models.
        /// </summary>
        public static List<HeaderPedidoClubCotacaoViewModel> listPedidos(DateRangeVr periodo, ClubCotacaoConfig config, int pagina)
        {
            getAuthToken(config, config.Filial__Codigo);

            PedidoProvider pedidoProvider = new PedidoProvider();
            var pedidosResponse = pedidoProvider.getPedido(periodo, pagina);
            List<HeaderPedidoClubCotacaoViewModel> headerViewModel = new List<HeaderPedidoClubCotacaoViewModel>();

            BaseClubCotacaoMapper.Initialize();
            headerViewModel = BaseClubCotacaoMapper.mappers.Map<List<ApiClubCotacao.Responses.HeaderPedidoClubResponse>, List<HeaderPedidoClubCotacaoViewModel>>(pedidosResponse.data, headerViewModel);

            return headerViewModel;
        }

        /// <summary>
        /// Authenticates and fetches a single order by its Club id, then maps the response to the
        /// view model returned to the caller.
        /// </summary>
        public static PedidoClubCotacaoViewModel importarPedido(int id, ClubCotacaoConfig config)
        {
            getAuthToken(config, config.Filial__Codigo);

            PedidoProvider pedidoProvider = new PedidoProvider();
            var pedidoResponse = pedidoProvider.getPedido(id);
            PedidoClubCotacaoViewModel HeaderPedido = new PedidoClubCotacaoViewModel();

            BaseClubCotacaoMapper.Initialize();
            HeaderPedido = BaseClubCotacaoMapper.mappers.Map<ApiClubCotacao.Responses.PedidoClubResponse, PedidoClubCotacaoViewModel>(pedidoResponse, HeaderPedido);

            return HeaderPedido;
        }

        public static void integrarPedido(int pedidoIdClub, int sequenciaMibevio, ClubCotacaoConfig config)
        {
            // A zero local sequence throws before any authentication or API call.
            if (sequenciaMibevio.isZero())
                throw new ExceptionFP("Erro ao integrar pedido com o Club da Cotação!");

            getAuthToken(config, config.Filial__Codigo);

            PedidoProvider pedidoProvider = new PedidoProvider();
            // Pairs the Club order id with the local sequence in the request sent to mark the
            // order as integrated.
            PedidoIntegradoRequest pedidoIntegradoRequest = PedidoIntegradoRequest.createRequest(pedidoIdClub, sequenciaMibevio);
            var pedidoIntegradoResponse = pedidoProvider.postMarcarIntegrado(pedidoIntegradoRequest);
        }

        /// <summary>
        /// Reloads the given quotations by Ide with no Status filter, so Deletado rows come back
        /// too, while an Ide with no row is simply absent from the result.
        /// </summary>
        public static List<Entity.ClubCotacao> listUpdated(List<Entity.ClubCotacao> cotacao)
        {
            var db = new ClubCotacaoDAL();

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, cotacao.Select(i => i.Ide).ToList());

            return db.list();
        }
    }
}
