/*
 * Creates, updates and reads MovimentoProdutoKds rows, one per sold item (Movimento_Produto) of a
 * movimento, and groups them into PedidoKds orders for a monitor. An order is keyed by
 * Movimento__Ide plus DataLancamento, so items launched together must share one timestamp to show
 * up as one order. Full-row writes go through save, which validates and stamps DataAlteracao. Bulk
 * writes build a DAL field/where/param set, often starting from a private base helper, and run it
 * with updateField; callers must finish adding to where and param before that call. Reads combine
 * filters on Status, StatusProduto, Filial, print area and setor taken from a MonitorKdsConfig,
 * and page the results six orders at a time.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static Entity.Movimento_Produto;
using Util.Extensions;
using Util.Enumerators;
using Util.Exceptions;
using Util;
using MovimentoProdutoKdsEnumerators = Entity.Enumerators.MovimentoProdutoKdsEnumerators;
using System.Data.SqlClient;

namespace BLL
{
    /// <summary>
    /// Has only static members and no state of its own. Each public method builds its own
    /// MovimentoProdutoKdsDAL. Shared context (filial, Gourmet or PDV settings, sync bridge flag)
    /// is read from Login.get at call time.
    /// </summary>
    public class MovimentoProdutoKdsBLL
    {
        /// <summary>
        /// Metodo chamado sempre antes de salvar
        /// </summary>
        public static void isValid(MovimentoProdutoKds obj)
        {
            // The only check is a non-empty Ide. createMovimentoProdutoKds fills one with
            // genGuidIfEmpty, but other callers of save must set it themselves or get an
            // ExceptionFP.
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
        }

        /// <summary>
        /// Base para INSERT OR UPDATE
        /// </summary>
        public static void save(MovimentoProdutoKds obj)
        {
            isValid(obj);
            // Under the sync bridge the DataAlteracao the object already carries is kept; in every
            // other case it is replaced with the local current time.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            // Whether this inserts or updates is left to saveLastModified; keeping the same Ide on
            // an object is how the callers here update an existing row instead of adding one.
            db.saveLastModified(obj);
        }

        /// <summary>
        /// Obtém o registro do banco de dados filtrando pelo "Ide"
        /// </summary>
        /// <returns cref="MovimentoProdutoKds">Objeto inteiro preenchido com as
        /// informações de registro do banco de dados</returns>
        public static MovimentoProdutoKds get(Guid ideMovimentoProduto, bool filtrarPorStatus = true)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            db.where = SqlFilter.equal<MovimentoProdutoKdsDR>(() => db.tbl.MovimentoProduto__Ide) + $" AND " +
                       $"{SqlFilter.notEqual<MovimentoProdutoKdsDR>(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.MovimentoProduto__Ide), SqlDbType.UniqueIdentifier
                    , ideMovimentoProduto),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Status), SqlDbType.Int
                    , (Registro.Status.Todos).toInt())
            };
            // With the default true, only rows whose StatusProduto is still active on the monitor
            // are found; desmembra and repetir rely on this so they copy only a live row.
            // atualizaMovimentoProdutoKds passes false to find the row in any StatusProduto.
            if (filtrarPorStatus)
                db.where += $" AND " +
                            $"{SqlFilter.inForInt<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, MovimentoProdutoKds.statusAtivosInMonitor())}";

            // Callers in this class test the returned object's Ide for emptiness, not for null, to
            // decide whether a row was found.
            MovimentoProdutoKds obj = db.get();
            return obj;
        }

        /// <summary>
        /// Obtém uma lista de registros
        /// </summary>
        /// <returns cref="MovimentoProdutoKds">Lista do objeto preenchida com as informações dos registros do banco de dados</returns>
        public static List<MovimentoProdutoKds> getList(Guid ideMovimento)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            db.where = $"{SqlFilter.inForInt<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, MovimentoProdutoKds.statusAtivosInMonitor())} AND " +
                       $"{SqlFilter.equal<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide)} AND " +
                       $"{SqlFilter.notEqual<MovimentoProdutoKdsDR>(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier
                    ,ideMovimento),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Status), SqlDbType.Int
                    , (Registro.Status.Todos).toInt())
            };

            List<MovimentoProdutoKds> list = db.list();
            return list;
        }

        /// <summary>
        /// Obtém uma lista de registros
        /// </summary>
        /// <returns cref="MovimentoProdutoKds">Lista do objeto preenchida com as informações dos registros do banco de dados</returns>
        public static List<MovimentoProdutoKds> getList(List<Guid> listMovimentoProdutoIde)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            // Values go straight into the filter text through the OnlyField variants, so no
            // parameter list is set. Only rows in a monitor-visible StatusProduto are returned;
            // lancaItensKdsMesmoPedido uses this to find which items already have a row.
            db.where = $"{SqlFilter.inForGuidOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.MovimentoProduto__Ide, listMovimentoProdutoIde)} AND " +
                       $"{SqlFilter.inForIntOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, MovimentoProdutoKds.statusVisibleInMonitor())}";

            List<MovimentoProdutoKds> list = db.list();
            return list;
        }

        /// <summary>
        /// paginaAtual is 1-based and totalPaginas is written back through ref. Default search
        /// pages by order launch time, six orders per page; the delivered search pages in SQL and
        /// always reports one page.
        /// </summary>
        public static List<PedidoKds> getPedidos(int paginaAtual, MonitorKdsConfig monitorConfig, ref int totalPaginas)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            List<DateTime> datasPaginacao = new List<DateTime>();

            // In default search, each distinct (Movimento__Ide, DataLancamento) pair counts as one
            // order and is the unit of paging.
            if (monitorConfig.isBuscaPadrao())
            {
                List<DateTime> allDataLancamento = listDataLancamentoParaFiltroPedidos(paginaAtual, monitorConfig);

                // No open orders at all: report a single empty page rather than zero pages.
                if (allDataLancamento.isEmpty())
                {
                    totalPaginas = 1;
                    return new List<PedidoKds>();
                }

                // Narrows the full list of launch timestamps to the six (or fewer) that belong to
                // the requested page.
                datasPaginacao.AddRange(getDataLancamentoPorPagina(allDataLancamento, ref totalPaginas, paginaAtual));
            }
            else
            {
                // totalPaginas stays 1 here; the page window is applied by skip and take inside
                // getDateTimeToPaginationProdutosEntregues.
                totalPaginas = 1;
                var produtosEntregues = getDateTimeToPaginationProdutosEntregues(paginaAtual, monitorConfig);
                var dataEntregaList = new List<DateTime>();
                foreach (var item in produtosEntregues)
                {
                    datasPaginacao.Add(item.DataLancamento);
                    dataEntregaList.Add(item.DataEntregue);
                }
                // The trailing AND is completed by the conditions getParameters appends next.
                // Timestamps are compared as strings with milliseconds, so only rows with the
                // exact same DataEntregue match.
                db.where += $" {SqlFilter.inForDateTimeWithMilliseconds<MovimentoProdutoKdsDR>(() => db.tbl.DataEntregue, dataEntregaList.Select(i => i.toStringFormatWithMilissegundos()).ToList())} AND";
            }

            // Reached mainly from the delivered branch when the requested page holds no delivered
            // groups; an empty list is returned and totalPaginas remains 1.
            if (datasPaginacao.isEmpty())
                return new List<PedidoKds>();

            // Adds the Status, Filial, StatusProduto, area and setor conditions and replaces
            // db.param, so it must run before any parameter is added to this DAL.
            getParameters(db, monitorConfig);

            // Keeps only rows whose DataLancamento is one of the page's timestamps; the grouping
            // step below separates rows of different movimentos that share a timestamp.
            db.where += $" AND {SqlFilter.inForDateTimeWithMilliseconds<MovimentoProdutoKdsDR>(() => db.tbl.DataLancamento, datasPaginacao.Select(i => i.toStringFormatWithMilissegundos()).ToList())}";
            var listPedidoKds = new List<PedidoKds>();
            // Default: orders grouped by movimento and launch time, in the ascending
            // DataLancamento order set by getParameters. Delivered: grouped by movimento and
            // delivery time, then re-sorted newest delivery first.
            if (monitorConfig.isBuscaPadrao())
                listPedidoKds = createListPedidoKds(db.listOrderByPagination());
            else
                listPedidoKds = createListPedidosEntregues(db.listOrderByPagination()).OrderByDescending(i => i.getDataEntrega).ToList();
            return listPedidoKds;
        }

        private static List<DateTime> getDataLancamentoPorPagina(List<DateTime> allDatasLancamento, ref int totalPaginas, int pagina)
        {
            // Example: 14 launch timestamps give ceil(14 / 6) = 3 pages.
            const int maxItemsForPage = 6;
            totalPaginas = Math.Ceiling(Convert.ToDecimal(allDatasLancamento.Count()) / maxItemsForPage.toDecimal()).toInt();
            // Page 1 skips 0, page 3 skips (3 - 1) * 6 = 12.
            int skip = pagina.Equals(1) ? 0 : (pagina - 1) * maxItemsForPage;
            // With 14 timestamps on page 3, 14 - 12 = 2 remain, so take is 2. A page above
            // totalPaginas or below 1 yields an invalid range that GetRange rejects with an
            // exception, so callers must pass a page from 1 to totalPaginas.
            int take = allDatasLancamento.Count - skip >= maxItemsForPage ? maxItemsForPage : allDatasLancamento.Count - skip;
            return allDatasLancamento.GetRange(skip, take);
        }

        /// <summary>
        /// The integer argument is not used by the query; every matching order timestamp is
        /// returned and paging happens afterwards in getDataLancamentoPorPagina.
        /// </summary>
        private static List<DateTime> listDataLancamentoParaFiltroPedidos(int skip, MonitorKdsConfig monitorConfig)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            // Appends DataLancamento to the DAL's select list; grouping by movimento and
            // DataLancamento below makes each result one order, so a movimento launched in two
            // batches yields two entries.
            db.select += SqlField.get<MovimentoProdutoKdsDR>(() => db.tbl.DataLancamento);
            getParameters(db, monitorConfig);
            db.groupby += $"{SqlField.tableAndField<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide)}, " + $"{SqlField.tableAndField<MovimentoProdutoKdsDR>(() => db.tbl.DataLancamento)}";
            return db.listDateTimeFieldGroupOrderByPagination();
        }

        /// <summary>
        /// Obtém uma lista de registros
        /// </summary>
        /// <returns cref="MovimentoProdutoKds">Lista do objeto preenchida com as informações dos registros do banco de dados</returns>
        public static List<MovimentoProdutoKds> getDateTimeToPaginationProdutosEntregues(int paginaAtual, MonitorKdsConfig monitorConfig)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();

            // Selects only the two timestamps; together with the grouping below, each result
            // stands for one delivery batch of one movimento.
            db.select = $"{SqlField.get<MovimentoProdutoKdsDR>(() => db.tbl.DataLancamento)},\r\n" +
                        $"{SqlField.get<MovimentoProdutoKdsDR>(() => db.tbl.DataEntregue)}";
            // StatusProduto must equal the single value in monitorConfig.StatusParaBusca, unlike
            // the default search, which takes a set from getStatusParaBusca.
            db.where = $"{SqlFilter.equal<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto)} AND \r\n" +
                       $"{SqlFilter.notEqual<MovimentoProdutoKdsDR>(() => db.tbl.Status)} AND\r\n" +
                       $"{SqlFilter.inForInt<MovimentoProdutoKdsDR>(() => db.tbl.Filial, monitorConfig.Filiais)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto), SqlDbType.Int, monitorConfig.StatusParaBusca),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Todos.toInt())
            };
            db.groupby = $"{SqlField.tableAndField<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide)}, " +
                         $"{SqlField.tableAndField<MovimentoProdutoKdsDR>(() => db.tbl.DataLancamento)},\r\n" +
                         $"{SqlField.tableAndField<MovimentoProdutoKdsDR>(() => db.tbl.DataEntregue)}";
            // Newest delivery first, so page 1 shows the most recently delivered batches.
            db.orderby = SqlOrderBy.descending<MovimentoProdutoKdsDR>(() => db.tbl.DataEntregue);

            // Area de Impressao
            if (monitorConfig.AreasImpressao.FirstOrDefault().isNotEmpty())
                db.where += $" AND {SqlFilter.inForGuid<MovimentoProdutoKdsDR>(() => db.tbl.AreaImpressao__Ide, monitorConfig.AreasImpressao)}";
            // Setor
            if (monitorConfig.Setores.FirstOrDefault().isNotEmpty())
                db.where += $" AND {SqlFilter.inForGuid<MovimentoProdutoKdsDR>(() => db.tbl.Setor__Ide, monitorConfig.Setores)}";
            // Same arithmetic as getDataLancamentoPorPagina: page 2 skips 6 and takes the next 6
            // groups, done here by the DAL instead of in memory.
            db.skip = paginaAtual.Equals(1) ? 0 : (paginaAtual - 1) * 6;
            db.take = 6;

            // DataEntrega
            List<MovimentoProdutoKds> listDataEntrega = db.listGroupOrderByPagination<MovimentoProdutoKds>(db.buildIndexOnlyDataLancamento, db.fillIndexOnlyDataLancamento);
            return listDataEntrega;
        }

        /// <summary>
        /// Shared filter builder for the two default-search queries and the final order query. It
        /// appends to where with a leading space so it can follow text already there, replaces
        /// param with the Status value, and appends to orderby.
        /// </summary>
        private static void getParameters(MovimentoProdutoKdsDAL db, MonitorKdsConfig monitorConfig)
        {
            db.where += $" {SqlFilter.notEqual<MovimentoProdutoKdsDR>(() => db.tbl.Status)} AND\r\n" +
                        $"{SqlFilter.inForInt<MovimentoProdutoKdsDR>(() => db.tbl.Filial, monitorConfig.Filiais)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Todos.toInt())
            };
            // Oldest launch first, so the order waiting longest appears at the top of page 1.
            db.orderby += SqlOrderBy.ascending<MovimentoProdutoKdsDR>(() => db.tbl.DataLancamento);
            // The StatusProduto set depends on whether the monitor is in default or delivered
            // search mode.
            db.where += $" AND {SqlFilter.inForInt<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, MovimentoProdutoKds.getStatusParaBusca(monitorConfig.isBuscaPadrao()))}";
            // Area de Impressao
            if (monitorConfig.AreasImpressao.FirstOrDefault().isNotEmpty())
                db.where += $" AND {SqlFilter.inForGuid<MovimentoProdutoKdsDR>(() => db.tbl.AreaImpressao__Ide, monitorConfig.AreasImpressao)}";
            // Setor
            if (monitorConfig.Setores.FirstOrDefault().isNotEmpty())
                db.where += $" AND {SqlFilter.inForGuid<MovimentoProdutoKdsDR>(() => db.tbl.Setor__Ide, monitorConfig.Setores)}";
        }

        /// <summary>
        /// Groups rows into orders keyed by Movimento__Ide and DataLancamento; orders appear in the
        /// order their first row arrives, which keeps the query's ascending launch order.
        /// </summary>
        public static List<PedidoKds> createListPedidoKds(List<MovimentoProdutoKds> listMovimentoProdutoKds)
        {
            var listPedidoKds = new List<PedidoKds>();
            foreach (var movProdutoKds in listMovimentoProdutoKds)
            {
                // Linear search for an order with the same key; when none exists a new PedidoKds
                // is passed on and createPedido decides to add it.
                var pedidoKds = listPedidoKds.FirstOrDefault(i => i.MovimentoIde.Equals(movProdutoKds.Movimento__Ide) && i.DataLancamento.Equals(movProdutoKds.DataLancamento)) ?? new PedidoKds();
                createPedido(listPedidoKds, pedidoKds, movProdutoKds);
            }
            return listPedidoKds;
        }

        /// <summary>
        /// Same grouping as createListPedidoKds, but keyed by delivery time, so items of one
        /// movimento delivered at different moments form separate orders.
        /// </summary>
        private static List<PedidoKds> createListPedidosEntregues(List<MovimentoProdutoKds> listMovimentoProdutoKds)
        {
            var listPedidoKds = new List<PedidoKds>();
            foreach (var movProdutoKds in listMovimentoProdutoKds)
            {
                var pedidoKds = listPedidoKds.FirstOrDefault(i => i.MovimentoIde.Equals(movProdutoKds.Movimento__Ide) && i.DataEntrega.Equals(movProdutoKds.DataEntregue)) ?? new PedidoKds();
                createPedido(listPedidoKds, pedidoKds, movProdutoKds);
            }
            return listPedidoKds;
        }

        /// <summary>
        /// A PedidoKds already in the list has its MovimentoIde set, so only the product is
        /// appended. A fresh one has an empty MovimentoIde and is filled from this first row's
        /// header data before being added, so the header always comes from the earliest row in the
        /// query order.
        /// </summary>
        private static void createPedido(List<PedidoKds> listPedidos, PedidoKds pedidoKds, MovimentoProdutoKds movProdutoKds)
        {
            if (pedidoKds.MovimentoIde.isEmpty())
            {
                pedidoKds.MovimentoIde = movProdutoKds.Movimento__Ide;
                pedidoKds.NumeroMesa = movProdutoKds.NumeroMesa;
                pedidoKds.NumeroPedido = movProdutoKds.Pedido;
                pedidoKds.Sequencia = movProdutoKds.Sequencia;
                pedidoKds.DataLancamento = movProdutoKds.DataLancamento;
                pedidoKds.DataEntrega = movProdutoKds.DataEntregue;
                pedidoKds.ProdutosKds.Add(movProdutoKds);
                listPedidos.Add(pedidoKds);
            }
            else
                pedidoKds.ProdutosKds.Add(movProdutoKds);
        }

        public static void lancaOrCancelaAllMovimentoProdutoKds(Entity.Movimento movimento, bool cancelamento)
        {
            // Gourmet is checked first. A Gourmet login with KDS mode off falls through to the PDV
            // check, and with neither in KDS mode the call does nothing.
            if (Login.get.Gourmet is not null && Login.get.Gourmet.ModoKds)
            {
                if (!cancelamento)
                    lancaItensKdsByGourmet(movimento);
                else
                    cancelaAllProdutosKdsInMovimento(movimento.Ide);
            }
            else if (Login.get.PDV is not null && Login.get.PDV.ModoKds)
            {
                if (!cancelamento)
                    lancaItensKdsByPdv(movimento);
                else
                    cancelaAllProdutosKdsInMovimento(movimento.Ide);
            }
        }

        /// <summary>
        /// Como é Gourmet não tem Pedido_Fechamento e na View não deve aparecer os produtos sem area de impressão
        /// </summary>
        public static void lancaItensKdsByGourmet(Entity.Movimento movimento)
        {
            //Gourmet joga toda saida na Produtos
            List<Movimento_Produto> literalListMovProdutoToKds = movimento.ProdutosOnlySaidaToGourmet.Where(
                    i => isValid(i, movimento)).ToList();

            // Only items passing isValid reach the shared launch routine, so already printed
            // items, items without a print area, canceled items and couvert items never create
            // rows here.
            lancaItensKdsMesmoPedido(movimento, literalListMovProdutoToKds);
        }

        /// <summary>
        /// Como é PDV tem Pedido_Fechamento e na View não deve aparecer os produtos sem area de impressão
        /// </summary>
        public static void lancaItensKdsByPdv(Entity.Movimento movimento)
        {
            // PDV takes both entrada and saida items, while the Gourmet path uses only saida
            // items.
            List<Movimento_Produto> literalListMovProdutoToKds = movimento.ProdutosOnlyEntradaSaida.Where(
                        i => isValid(i, movimento)).ToList();

            lancaItensKdsMesmoPedido(movimento, literalListMovProdutoToKds);
        }

        /// <summary>
        /// An item qualifies when it is still unprinted or has at least one related item still
        /// unprinted, so adding an adicional to an already printed product still sends it. It must
        /// also have a print area and a launch date, must not be canceled, and must not be a
        /// couvert product.
        /// </summary>
        private static bool isValid(Movimento_Produto movimentoProduto, Entity.Movimento movimento)
                => (movimentoProduto.Impressao_Data.isDefaultDate() ||
                    movimentoProduto.getRelacionados(movimento).Any(i => i.Impressao_Data.isDefaultDate()))
                    && movimentoProduto.Produto.Area_Impressao__Ide.isNotEmpty()
                    && movimentoProduto.Data_Lancamento.isNotDefaultDate()
                    && movimentoProduto.isNotCancelado()
                    && !movimentoProduto.Produto.Produto_Couvert;

        /// <summary>
        /// Creates or refreshes rows for all given items at once; an empty list does nothing.
        /// </summary>
        private static void lancaItensKdsMesmoPedido(Entity.Movimento movimento, List<Movimento_Produto> listMovimentoProduto)
        {
            if (listMovimentoProduto.Any())
            {
                // DateTime.Now para funcionar repetir e desmembrar
                var dateTimeNow = DateTime.Now;
                // One query loads any rows that already exist for these items, so items are not
                // duplicated when the same movimento is launched again.
                List<MovimentoProdutoKds> listMovProdutoKds = getList(listMovimentoProduto.Select(i => i.Ide).ToList());
                foreach (var movimentoProduto in listMovimentoProduto)
                {
                    MovimentoProdutoKds movimentoProdutoKds = listMovProdutoKds.FirstOrDefault(i => i.MovimentoProduto__Ide.Equals(movimentoProduto.Ide));
                    // Every new row in this call gets the same timestamp, so they group as one
                    // order on the monitor. Rows that already exist keep their original
                    // DataLancamento, because createMovimentoProdutoKds fills it only when it is
                    // still the default.
                    if (movimentoProdutoKds is null)
                    {
                        movimentoProdutoKds = new MovimentoProdutoKds();
                        movimentoProdutoKds.DataLancamento = dateTimeNow;
                    }
                    createMovimentoProdutoKds(movimento, movimentoProduto, movimentoProdutoKds);
                }
            }
        }

        /// <summary>
        /// Does nothing unless KDS mode is on and the item has a print area and launch date. A live
        /// item is either refreshed or created; a canceled item only affects the monitor when the
        /// print type is CANCELAMENTO.
        /// </summary>
        public static void lancaItemKds(Entity.Movimento movimento, Movimento_Produto movProd, TIPO_IMPRESSAO_ITEM tipo, bool atualizaKds)
        {
            if (isValidToSendToKds(movProd))
            {
                // Desmembrar ou Repetir o Produto com quantidade > 0
                if (movProd.isNotCancelado())
                {
                    // With atualizaKds the existing row is rewritten. Otherwise a row is created
                    // only for an unprinted item with no Movimento_Origem__Ide, so items carried
                    // over from another movimento are not sent again.
                    if (atualizaKds) atualizaMovimentoProdutoKds(movimento, movProd);
                    else if (movProd.Impressao_Data.isDefaultDate() && movProd.Movimento_Origem__Ide.isEmpty()) createMovimentoProdutoKds(movimento, movProd);
                }
                else if (tipo.Equals(TIPO_IMPRESSAO_ITEM.CANCELAMENTO))
                    cancelaMovimentoProdutoKds(movProd);
            }
        }

        /// <summary>
        /// Fills every displayed field from the movimento and item, then saves. Passing an existing
        /// row updates it in place; passing null, or an object with no Ide, produces a new row.
        /// </summary>
        public static void createMovimentoProdutoKds(
            Entity.Movimento movimento, Movimento_Produto movimentoProduto, MovimentoProdutoKds movimentoProdutoKds = null)
        {
            movimentoProdutoKds = movimentoProdutoKds ?? new MovimentoProdutoKds();
            // An existing Ide is kept so that save updates the same row instead of adding a second
            // one.
            movimentoProdutoKds.Ide = movimentoProdutoKds.Ide.genGuidIfEmpty();
            movimentoProdutoKds.Movimento__Ide = movimento.Ide;
            movimentoProdutoKds.MovimentoProduto__Ide = movimentoProduto.Ide;
            movimentoProdutoKds.Sequencia = movimento.Sequencia;
            movimentoProdutoKds.Filial = Login.get.Filial.Codigo;
            movimentoProdutoKds.Qtde = movimentoProduto.getQtdeWithMask;
            movimentoProdutoKds.FuncionarioApelido = movimentoProduto.Vendedor.Apelido;
            movimentoProdutoKds.TempoPreparo = movimentoProduto.Produto.TempoPreparo;
            movimentoProdutoKds.ProdutoNome = movimentoProduto.Produto.Nome;
            // The Observacao, kit/combinado and insumos texts are rebuilt from the current
            // movimento on every call, so they always reflect its current related items.
            movimentoProdutoKds.Observacao = createFieldObservacao(movimentoProduto);

            movimentoProdutoKds.AdicionalKitCombinado = createFieldAdicionalKitOrCombinado(movimento, movimentoProduto);
            movimentoProdutoKds.Insumos = createFieldInsumos(movimento, movimentoProduto);
            movimentoProdutoKds.Pedido = movimento.SenhaPedido;

            // Stamped here as well as in save, so the row gets the current time even under the
            // sync bridge, where save keeps the incoming value.
            movimentoProdutoKds.DataAlteracao = DateTime.Now;
            movimentoProdutoKds.AreaImpressao__Ide = movimentoProduto.Produto.Area_Impressao__Ide;
            // The product's classification setor wins. If it is empty, the first non-empty setor
            // configured for the Gourmet or PDV login is used, or Guid.Empty when there is none.
            movimentoProdutoKds.Setor__Ide = movimentoProduto.Produto.Classificacao_Mercadologica.Setor__Ide.isNotEmpty()
                                                        ? movimentoProduto.Produto.Classificacao_Mercadologica.Setor__Ide : getSetorGuidbyLogin();
            // Only Status is set; StatusProduto is left as it is, so refreshing an existing row
            // does not reset its Pronto or Entregue state.
            movimentoProdutoKds.Status = Registro.Status.Ativo.toInt();
            // A new row without a batch timestamp falls back to the item's own launch date.
            if (movimentoProdutoKds.DataLancamento.isDefaultDate())
                movimentoProdutoKds.DataLancamento = movimentoProduto.Data_Lancamento;

            // A movimento with no associated table shows its own table type and number.
            if (movimento.Movimento_Mesa.Mesa_Associada__Ide.isEmpty())
            {
                movimentoProdutoKds.TipoMesa = movimento.Movimento_Mesa.getTipoMesa();
                movimentoProdutoKds.NumeroMesa = movimento.Movimento_Mesa.getNumMesa.toInt();
            }
            else
            {
                // When the table is associated with another one, the row is shown as a Jogo table
                // with the associated table's number.
                movimentoProdutoKds.TipoMesa = Mesa.TIPO_MESA.Jogo.toInt();
                movimentoProdutoKds.NumeroMesa = movimento.Movimento_Mesa.getMesaAssociada.toInt();
            }

            save(movimentoProdutoKds);
        }

        private static string createFieldObservacao(Movimento_Produto movimentoProduto)
            => movimentoProduto.Complemento.isNotEmpty() ? $"Obs: {movimentoProduto.Complemento}" : string.Empty;

        /// <summary>
        /// Example with two insumos: "## Insumos ##\n  2x Bacon\n  1x Queijo". Without insumos the
        /// field is an empty string.
        /// </summary>
        private static string createFieldInsumos(Entity.Movimento movimento, Movimento_Produto movimentoProduto)
        {
            string insumos = string.Empty;
            var listMovimentoProdutoInsumos = movimentoProduto.getInsumos(movimento);
            if (listMovimentoProdutoInsumos.isNotEmpty())
            {
                insumos = "## Insumos ##";
                foreach (var insumo in listMovimentoProdutoInsumos)
                    insumos += $"\n  {insumo.getQtdeWithMask}x {insumo.Produto.Nome}";
            }
            return insumos;
        }

        /// <summary>
        /// Joins the kit or combinado block and the adicionais block into one text; an item with no
        /// related items gets an empty string.
        /// </summary>
        private static string createFieldAdicionalKitOrCombinado(Entity.Movimento movimento, Movimento_Produto movimentoProduto)
        {
            string adicionalKitOrCombinado = string.Empty;
            var listMovimentoProdutoRelacionados = movimentoProduto.getAllRelacionados(movimento);
            if (listMovimentoProdutoRelacionados.isNotEmpty())
            {
                adicionalKitOrCombinado += createFieldCombinadoOrKit(movimento, listMovimentoProdutoRelacionados);
                adicionalKitOrCombinado += createFieldAdicional(listMovimentoProdutoRelacionados.Where(i => i.isAdicional()).ToList());
            }
            return adicionalKitOrCombinado;
        }

        private static string createFieldCombinadoOrKit(Entity.Movimento movimento, List<Movimento_Produto> listMovimentoProdutoRelacionados)
        {
            // Canceled kit and combinado parts are kept so the kitchen sees them marked as
            // canceled.
            var listMovimentoProdutoCombinadoOrKit = listMovimentoProdutoRelacionados.Where(i => i.isCombinado() || i.isCombinadoCancelado() || i.isKit() || i.isKitCancelado()).ToList();
            if (listMovimentoProdutoCombinadoOrKit.isNotEmpty())
            {
                // Only the first part decides the layout: if it is a combinado, active or
                // canceled, the whole list is shown as combinações, otherwise as kit items.
                string strFinal = listMovimentoProdutoCombinadoOrKit.FirstOrDefault().isCombinado() || listMovimentoProdutoCombinadoOrKit.FirstOrDefault().isCombinadoCancelado()
                                    ? montarDescricaoCombinado(movimento, listMovimentoProdutoCombinadoOrKit) : montarDescricaoCampoKit(movimento, listMovimentoProdutoCombinadoOrKit);
                // A newline is added only when an adicionais block will follow, so that block's
                // header starts on its own line.
                return strFinal.isNotEmpty() && listMovimentoProdutoRelacionados.Any(i => i.isAdicional()) ? strFinal + "\n" : strFinal;
            }
            return string.Empty;
        }

        /// <summary>
        /// The fraction counts only non-canceled parts. Example: two active halves and one canceled
        /// part give "1/2 A", "1/2 B" and " *(Cancelado) 1/2 C". Each active part is followed by
        /// its own adicionais.
        /// </summary>
        private static string montarDescricaoCombinado(Entity.Movimento movimento, List<Movimento_Produto> listMovimentoProdutoCombinado)
        {
            string combinados = "## Combinações ##";
            foreach (var itemCombinadoFilho in listMovimentoProdutoCombinado)
            {
                if (itemCombinadoFilho.isCombinado())
                {
                    combinados += $"\n 1/{listMovimentoProdutoCombinado.Count(i => i.isCombinado())} {itemCombinadoFilho.Produto.Nome}";
                    combinados += getAdicionaisFromRelacionados(movimento, itemCombinadoFilho);
                }
                else
                    combinados += $"\n *(Cancelado) 1/{listMovimentoProdutoCombinado.Count(i => i.isCombinado())} {itemCombinadoFilho.Produto.Nome}";
            }
            return combinados;
        }

        /// <summary>
        /// Example line: "  2x Refrigerante". Canceled kit items get the canceled prefix, and only
        /// active ones list their own adicionais.
        /// </summary>
        private static string montarDescricaoCampoKit(Entity.Movimento movimento, List<Movimento_Produto> listMovimentoProdutoKit)
        {
            string kit = "## Itens Kit ##";
            foreach (var itemKitFilho in listMovimentoProdutoKit)
            {
                if (itemKitFilho.isKitCancelado())
                    kit += $"\n *(Cancelado) {itemKitFilho.getQtdeWithMask}x {itemKitFilho.Produto.Nome}";
                else
                {
                    kit += $"\n  {itemKitFilho.getQtdeWithMask}x {itemKitFilho.Produto.Nome}";
                    kit += getAdicionaisFromRelacionados(movimento, itemKitFilho);
                }
            }
            return kit;
        }

        /// <summary>
        /// Scans all products of the movimento for items whose Relacionado__Ide points at this kit
        /// or combinado part, which puts adicionais of a child item under that child.
        /// </summary>
        private static string getAdicionaisFromRelacionados(Entity.Movimento movimento, Movimento_Produto MovimentoProdutoAdicional)
        {
            string adicionaisFromRelacionados = string.Empty;
            foreach (var itemMovProduto in movimento.Produtos.Where(i => i.Relacionado__Ide.Equals(MovimentoProdutoAdicional.Ide)))
                adicionaisFromRelacionados += $"\n{createLineComOrSemAdicional(itemMovProduto)}";
            return adicionaisFromRelacionados;
        }

        /// <summary>
        /// Receives only the related items flagged as adicional; an empty list produces no header.
        /// </summary>
        private static string createFieldAdicional(List<Movimento_Produto> listMovimentoProdutoRelacionados)
        {
            if (listMovimentoProdutoRelacionados.isNotEmpty())
            {
                string adicionais = "## Adicionais ##";
                foreach (var itemMovProduto in listMovimentoProdutoRelacionados)
                    adicionais += $"\n{createLineComOrSemAdicional(itemMovProduto)}";
                return adicionais;
            }
            return string.Empty;
        }

        private static string createLineComOrSemAdicional(Movimento_Produto movimentoProdutoAdicional)
        {
            // An item whose Tipo is not exactly the Adicional description is treated as canceled
            // and gets the canceled prefix.
            string lineComOrSemAdicional = movimentoProdutoAdicional.Tipo.Equals(TIPO.Adicional.toStringDescription()) ? string.Empty : " *(Cancelado) ";
            // Example: an added item gives "+ C/ 2x Bacon"; a removed one gives "- S/ Cebola",
            // without quantity.
            if (movimentoProdutoAdicional.isAdicionalTipoCom())
                lineComOrSemAdicional += $"+ C/ {movimentoProdutoAdicional.getQtdeWithMask}x {movimentoProdutoAdicional.Produto.Nome}";
            else
                lineComOrSemAdicional += $"- S/ {movimentoProdutoAdicional.Produto.Nome}";
            return lineComOrSemAdicional;
        }

        /// <summary>
        /// The status filter is off, so a row in any StatusProduto is found and refreshed; if none
        /// matches, createMovimentoProdutoKds ends up creating a new row.
        /// </summary>
        public static void atualizaMovimentoProdutoKds(Entity.Movimento movimento, Movimento_Produto movimentoProduto)
        {
            var movimentoProdutoKds = get(movimentoProduto.Ide, false);
            createMovimentoProdutoKds(movimento, movimentoProduto, movimentoProdutoKds);
        }

        /// <summary>
        /// Runs only in KDS mode. It rewrites Sequencia on every row of the movimento with the
        /// movimento's current Sequencia; the table and item list arguments are not used by this
        /// update.
        /// </summary>
        public static void desmembrarItemToMesa(Mesa mesaDestino, List<Guid> listGuidMovimentoProduto, Entity.Movimento movimento)
        {
            if (modoKdsIsAtivo())
            {
                MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
                db.field = SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Sequencia);
                db.where = $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide)}";
                db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier
                    , movimento.Ide),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Sequencia), SqlDbType.Int
                    , movimento.Sequencia)
            };
                db.updateField();
            }
        }

        /// <summary>
        /// Builds, but does not run, an update that sets StatusProduto and DataAlteracao on every
        /// row of one order, identified by Movimento__Ide and DataLancamento. Callers append a
        /// status condition and extra fields, then call updateField. The where text ends with a
        /// space so appended "AND" text joins correctly.
        /// </summary>
        private static void changeStatusAllProdutoKdsBase(MovimentoProdutoKdsDAL db, PedidoKds pedidoKds, DateTime dateTime, MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator status)
        {
            //  Desce o Pronto e Entregue por indice do Cliente.
            db.field = $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto)}, " +
                       $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao)}";
            db.where = $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide)} AND " +
                       $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.DataLancamento)} ";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto), SqlDbType.Int, status.toInt()),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao), SqlDbType.DateTime, dateTime),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, pedidoKds.MovimentoIde),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.DataLancamento), SqlDbType.DateTime, pedidoKds.DataLancamento)
            };

        }

        /// <summary>
        /// Updates the in-memory order first, then the database rows.
        /// </summary>
        public static void setProntoAllProdutosKdsInPedido(PedidoKds pedidoKds)
        {
            pedidoKds.setPronto();
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            DateTime nowDateTime = DateTime.Now;
            changeStatusAllProdutoKdsBase(db, pedidoKds, nowDateTime, MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Pronto);
            // DataPronto is added to the same update and uses the same timestamp as DataAlteracao.
            db.field += $", {SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.DataPronto)}";
            // Default para os produtos sem status Entregue
            db.where += $"AND {SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, "old")}";
            // The "old" suffix gives the where comparand a parameter name distinct from the new
            // StatusProduto value set above, since both refer to the same column.
            db.param.Add(SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, "old"), SqlDbType.Int, MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Novo.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.DataPronto), SqlDbType.DateTime, nowDateTime));
            db.updateField();
        }

        public static void setEntregueAllProdutoKdsInPedido(PedidoKds pedidoKds)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            DateTime nowDateTime = DateTime.Now;
            // Sets Entregue on every row of the order whose StatusProduto is in statusValido, and
            // records DataEntregue with the same timestamp as DataAlteracao.
            changeStatusAllProdutoKdsBase(db, pedidoKds, nowDateTime, MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Entregue);
            db.field += $", {SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.DataEntregue)}";
            db.where += $"AND {SqlFilter.inIntOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, MovimentoProdutoKds.statusValido())}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.DataEntregue), SqlDbType.DateTime, nowDateTime));
            // After the update, any canceled product in the in-memory order triggers a
            // confirmation that moves Cancelado rows to ConfirmadoCancelamento with the same
            // timestamp.
            db.updateField();

            // Ao entregar pedido verifica se tem algum produto cancelado, se sim ira confirmar o cancelamento do pedido no Kds para liberar a Venda.
            if (pedidoKds.ProdutosKds.Any(i => i.isCancelado))
                setCancelamentoConfirmadoPedidoKds(pedidoKds, nowDateTime);
        }

        /// <summary>
        /// Only rows of the order currently Cancelado are changed. Without a time argument, the
        /// current time is used.
        /// </summary>
        public static void setCancelamentoConfirmadoPedidoKds(PedidoKds pedidoKds, DateTime? dateTime = null)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            changeStatusAllProdutoKdsBase(db, pedidoKds, dateTime ?? DateTime.Now, MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.ConfirmadoCancelamento);
            db.where += "AND " + SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, "Old");
            db.param.Add(SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, "Old"), SqlDbType.Int, MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Cancelado.toInt()));
            db.updateField();
        }

        /// <summary>
        /// Single-row variant: sets the status and DataPronto on the object and saves the whole
        /// row.
        /// </summary>
        public static void setPronto(MovimentoProdutoKds movimentoProdutoKds)
        {
            movimentoProdutoKds.StatusProduto = MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Pronto.toInt();
            movimentoProdutoKds.DataPronto = DateTime.Now;
            save(movimentoProdutoKds);
        }

        /// <summary>
        /// A row delivered without ever being marked ready gets DataPronto equal to the delivery
        /// time, so a delivered row always has both dates set.
        /// </summary>
        public static void setEntregue(MovimentoProdutoKds movimentoProdutoKds)
        {
            movimentoProdutoKds.StatusProduto = MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Entregue.toInt();
            movimentoProdutoKds.DataEntregue = DateTime.Now;
            if (movimentoProdutoKds.DataPronto.isDefaultDate())
                movimentoProdutoKds.DataPronto = DateTime.Now;
            save(movimentoProdutoKds);
        }

        /// <summary>
        /// Changes only the status; no date field other than what save stamps is touched.
        /// </summary>
        public static void setConfirmadoCancelamento(MovimentoProdutoKds movimentoProdutoKds)
        {
            movimentoProdutoKds.StatusProduto = MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.ConfirmadoCancelamento.toInt();
            save(movimentoProdutoKds);
        }

        /// <summary>
        /// Builds an update that returns Entregue rows to Novo and resets DataEntregue to the
        /// default date; DataPronto is left as it is. The only condition is the current status, so
        /// callers must add a row filter before updateField.
        /// </summary>
        private static void desfazerEntregaBase(MovimentoProdutoKdsDAL db)
        {
            db.field = $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto)}, " +
                       $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao)}, " +
                       $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.DataEntregue)}";
            // Named "Old" to keep the where parameter apart from the new StatusProduto value in
            // the same update.
            db.where = $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, "Old")}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto), SqlDbType.Int
                    ,MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Novo.toInt()),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, "Old"), SqlDbType.Int
                    ,MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Entregue.toInt()),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao), SqlDbType.DateTime
                    ,DateTime.Now),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.DataEntregue), SqlDbType.DateTime
                    ,Tool.getDefaultDateTime())
            };
        }

        /// <summary>
        /// Reverts one row, and only if it is currently Entregue.
        /// </summary>
        public static void desfazerEntregaProduto(MovimentoProdutoKds movimentoProdutoKds)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            desfazerEntregaBase(db);
            db.where += $" AND {SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Ide)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier
                    , movimentoProdutoKds.Ide));
            db.updateField();
        }

        /// <summary>
        /// Reverts every product of the order that is currently Entregue; the ides are written into
        /// the filter text, so no parameter is added.
        /// </summary>
        public static void desfazerEntregaPedido(PedidoKds pedido)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            desfazerEntregaBase(db);
            db.where += $" AND {SqlFilter.inForGuidOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Ide, pedido.ProdutosKds.Select(i => i.Ide).ToList())}";
            db.updateField();
        }

        /// <summary>
        /// Sets Anulado on every row active on the monitor in the configured filiais, narrowed by
        /// area and setor with the same first-entry rule as the read queries. After this the
        /// monitor no longer lists them.
        /// </summary>
        public static void anulaAllMovimentoProdutoKds(MonitorKdsConfig monitorConfig)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            db.field = $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto)},\r\n" +
                       $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao)}";
            db.where = $"{SqlFilter.inForIntOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, MovimentoProdutoKds.statusAtivosInMonitor())} AND\r\n" +
                       $"{SqlFilter.inForIntOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Filial, monitorConfig.Filiais)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto), SqlDbType.Int
                    ,MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Anulado.toInt()),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao), SqlDbType.DateTime
                    ,DateTime.Now)
            };
            // Area de Impressao
            if (monitorConfig.AreasImpressao.FirstOrDefault().isNotEmpty())
                db.where += $" AND {SqlFilter.inForGuidOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.AreaImpressao__Ide, monitorConfig.AreasImpressao)}";
            // Setor
            if (monitorConfig.Setores.FirstOrDefault().isNotEmpty())
                db.where += $" AND {SqlFilter.inForGuidOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Setor__Ide, monitorConfig.Setores)}";
            db.updateField();
        }

        /// <summary>
        /// Builds, but does not run, an update that stamps DataAlteracao on the rows of one item by
        /// MovimentoProduto__Ide. Callers append their own field and parameter, using a leading
        /// comma, then call updateField.
        /// </summary>
        private static void updateOnlyFieldBase(MovimentoProdutoKdsDAL db, Movimento_Produto movimentoProduto)
        {
            db.field = SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao) ?? "";
            db.where = $"({SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.MovimentoProduto__Ide)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao), SqlDbType.DateTime
                    ,DateTime.Now),       
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.MovimentoProduto__Ide), SqlDbType.UniqueIdentifier
                    ,movimentoProduto.Ide)
            };
        }

        /// <summary>
        /// Runs only in KDS mode and changes only rows whose status is in statusValido, so rows
        /// already delivered, annulled or otherwise closed keep their state.
        /// </summary>
        public static void cancelaMovimentoProdutoKds(Movimento_Produto movimentoProduto)
        {
            if (modoKdsIsAtivo())
            {
                MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
                updateOnlyFieldBase(db, movimentoProduto);
                // The "old" alias keeps this comparand's parameter names apart from the
                // StatusProduto value being set.
                db.where += $"AND ({SqlFilter.inForIntOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, MovimentoProdutoKds.statusValido(), "old")})";
                db.field += $",{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto), SqlDbType.Int
                    , MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Cancelado.toInt()));
                db.updateField();
            }
        }

        /// <summary>
        /// Rewrites only the observation text of the item's rows, rebuilt with the same formatting
        /// as on creation.
        /// </summary>
        public static void updateObservacao(Movimento_Produto movimentoProduto)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            string observacao = createFieldObservacao(movimentoProduto);
            updateOnlyFieldBase(db, movimentoProduto);
            db.field += $",{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Observacao)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Observacao), SqlDbType.VarChar, observacao));
            db.updateField();
        }

        public static void updateFieldAdicionalKitOrCombinado(Entity.Movimento movimento, Movimento_Produto movimentoProduto)
        {
            //Base
            Movimento_Produto movimentoProdutoBase = movimentoProduto.Relacionado__Ide.isEmpty() ? movimentoProduto : movimento.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.Ide.Equals(movimentoProduto.Relacionado__Ide));
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            // When the changed item is related to another item, the parent is looked up among the
            // movimento's products and its text is rebuilt, because related items are shown inside
            // the parent's row rather than in rows of their own.
            string adicionalKitOrCombinado = createFieldAdicionalKitOrCombinado(movimento, movimentoProdutoBase);
            updateOnlyFieldBase(db, movimentoProdutoBase);
            db.field += $",{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.AdicionalKitCombinado)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.AdicionalKitCombinado), SqlDbType.VarChar, adicionalKitOrCombinado));
            db.updateField();
        }

        /// <summary>
        /// Rebuilds and rewrites only the insumos text of the item's rows from the current
        /// movimento.
        /// </summary>
        public static void updateFieldInsumos(Entity.Movimento movimento, Movimento_Produto movimentoProduto)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            updateOnlyFieldBase(db, movimentoProduto);
            db.field += $",{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Insumos)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Insumos), SqlDbType.VarChar, createFieldInsumos(movimento, movimentoProduto)));
            db.updateField();
        }

        /// <summary>
        /// Sets Cancelado on every row of the movimento whose status is in statusValido; used when
        /// the whole movimento is canceled.
        /// </summary>
        public static void cancelaAllProdutosKdsInMovimento(Guid ideMovimento)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            db.field = $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto)},\r\n" +
                       $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao)}";
            db.where = $"({SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide)}) AND\r\n" +
                       $"({SqlFilter.inForIntOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto, MovimentoProdutoKds.statusValido(), "valido")})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto), SqlDbType.Int
                    ,MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Cancelado.toInt()),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao), SqlDbType.DateTime
                    ,DateTime.Now),       
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier
                    ,ideMovimento)
            };
            db.updateField();
        }

        /// <summary>
        /// Moves all rows of the movimento to the given table, whatever their status.
        /// </summary>
        public static void changeMesaAtual(Mesa mesa, Guid ideMovimento)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            db.field = $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.NumeroMesa)}, " +
                       $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.TipoMesa)},\r\n" +
                       $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao)}";
            db.where = $"({SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.NumeroMesa), SqlDbType.Int
                    ,mesa.Numero),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.TipoMesa), SqlDbType.Int
                    ,mesa.Tipo),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.DataAlteracao), SqlDbType.DateTime
                    ,DateTime.Now),       
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier
                    ,ideMovimento)
            };
            db.updateField();
        }

        /// <summary>
        /// A null row is ignored. The row keeps its Ide, so save updates it in place while it is
        /// reassigned to the new movimento, item and table.
        /// </summary>
        public static void changeMesaAtualAndAdjustAssociacao(MovimentoProdutoKds movimentoProdutoKds, Mesa mesaDestino, Guid newMovimentoIde, Guid newMovProdutoIde)
        {
            if (movimentoProdutoKds is not null)
            {
                movimentoProdutoKds.Movimento__Ide = newMovimentoIde;
                movimentoProdutoKds.MovimentoProduto__Ide = newMovProdutoIde;
                movimentoProdutoKds.NumeroMesa = mesaDestino.Numero;
                movimentoProdutoKds.TipoMesa = mesaDestino.Tipo;
                save(movimentoProdutoKds);
            }
        }

        /// <summary>
        /// Copies the live row of the original item to the split item. By default a new Ide makes
        /// save add a row and leaves the original untouched; with gerarNovoIde false the original
        /// row itself is moved. DataLancamento is kept, so the split part keeps its original place
        /// in order timing.
        /// </summary>
        public static void desmembraProdutoKds(Entity.Movimento movimento, Movimento_Produto movimentoProduto, Guid ideMovProdutoOriginal, bool gerarNovoIde = true)
        {
            MovimentoProdutoKds movimentoProdutoKds = get(ideMovProdutoOriginal);
            if (movimentoProdutoKds.Ide.isNotEmpty())
            {
                // An empty Ide means no live row was found for the original item, so nothing is
                // written.
                movimentoProdutoKds.Ide = gerarNovoIde ? Guid.NewGuid() : movimentoProdutoKds.Ide;
                movimentoProdutoKds.Qtde = movimentoProduto.getQtdeWithMask;
                movimentoProdutoKds.MovimentoProduto__Ide = movimentoProduto.Ide;
                movimentoProdutoKds.Movimento__Ide = movimento.Ide;
                movimentoProdutoKds.NumeroMesa = movimento.Movimento_Mesa.Mesa.Numero;
                movimentoProdutoKds.TipoMesa = movimento.Movimento_Mesa.Mesa.Tipo;
                save(movimentoProdutoKds);
            }
        }

        /// <summary>
        /// Marks every row of the item as Desmembrado regardless of its current status;
        /// DataAlteracao is not changed by this update.
        /// </summary>
        public static void cancelaItemDesmembrado(Guid ideMovProduto)
        {
            MovimentoProdutoKdsDAL db = new MovimentoProdutoKdsDAL();
            db.field = $"{SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto)}";
            db.where = $"({SqlFilter.equalOnlyField<MovimentoProdutoKdsDR>(() => db.tbl.MovimentoProduto__Ide)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.StatusProduto), SqlDbType.Int
                    ,MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Desmembrado.toInt()),
                SqlDbParameter.create(SqlFilter.get<MovimentoProdutoKdsDR>(() => db.tbl.MovimentoProduto__Ide), SqlDbType.UniqueIdentifier
                    ,ideMovProduto)
            };
            db.updateField();
        }

        /// <summary>
        /// Copies the live row of the original item under a new Ide for the repeated item, if such
        /// a row exists.
        /// </summary>
        public static void repetirMovimentoProdutoKds(Entity.Movimento movimento, Movimento_Produto movimentoProduto, Guid ideMovProdutoOriginal)
        {
            MovimentoProdutoKds movimentoProdutoKds = get(ideMovProdutoOriginal);
            if (movimentoProdutoKds.Ide.isNotEmpty())
            {
                movimentoProdutoKds.Ide = Guid.NewGuid();
                movimentoProdutoKds.Qtde = movimentoProduto.getQtdeWithMask;
                movimentoProdutoKds.MovimentoProduto__Ide = movimentoProduto.Ide;
                // A fresh DataLancamento makes the copy a separate order on the monitor instead of
                // joining the original's group.
                movimentoProdutoKds.DataAlteracao = movimentoProdutoKds.DataLancamento = DateTime.Now;
                movimentoProdutoKds.FuncionarioApelido = movimentoProduto.Vendedor.Apelido;
                movimentoProdutoKds.Pedido = movimento.SenhaPedido;
                movimentoProdutoKds.Sequencia = movimento.Sequencia;
                save(movimentoProdutoKds);
            }
        }

        /// <summary>
        /// Does nothing unless KDS mode is on. Under a Gourmet login, a repeat is sent only when
        /// Gourmet automatic item printing is Normal.
        /// </summary>
        public static void repetirOrDesmembrarProduto(Entity.Movimento movDestino, Entity.Movimento movOrigem,
                                                        Movimento_Produto mpClone, Guid ideMovProdutoOriginal, bool desmembraItem)
        {
            //Mesa c Modo Kds
            if (modoKdsIsAtivo())
                if (desmembraItem)
                {
                    // Mando o ide original do personalizado para fazer uma busca dentro da Monitor, caso o movimento estiver com o ide vazio
                    if (movDestino == null)
                        desmembraProdutoKds(movOrigem, mpClone, ideMovProdutoOriginal);
                    else
                        desmembraProdutoKds(movDestino, mpClone, ideMovProdutoOriginal, false);
                }
                else if (Login.get.Gourmet is null || Login.get.Gourmet.ImprimeItemAuto.Equals(TipoImpressaoAutomaticaItem.Normal.toInt()))
                    repetirMovimentoProdutoKds(movDestino ?? movOrigem, mpClone, ideMovProdutoOriginal);
        }

        #region General

        /// <summary>
        /// Gourmet settings take precedence over PDV. FirstOrDefault returns Guid.Empty when no
        /// non-empty setor is configured, and the result is also Guid.Empty when neither login is
        /// present.
        /// </summary>
        private static Guid getSetorGuidbyLogin()
        {
            if (Login.get.Gourmet is not null)
                return Login.get.Gourmet.Setores.FirstOrDefault(i => i.isNotEmpty());
            else if (Login.get.PDV is not null)
                return Login.get.PDV.Setores.FirstOrDefault(i => i.isNotEmpty());
            else
                return Guid.Empty;
        }

        /// <summary>
        /// True when either the Gourmet or the PDV login has KDS mode on; a missing login counts as
        /// off.
        /// </summary>
        public static bool modoKdsIsAtivo()
        {
            return Login.get.Gourmet?.ModoKds == true || Login.get.PDV?.ModoKds == true ? true : false;
        }

        /// <summary>
        /// Gate used by lancaItemKds; canceled items pass here so their cancellation can still
        /// reach the monitor.
        /// </summary>
        public static bool isValidToSendToKds(Movimento_Produto movimentoProduto)
            => modoKdsIsAtivo() &&
               movimentoProduto.Produto.Area_Impressao__Ide.isNotEmpty() &&
               movimentoProduto.Data_Lancamento.isNotDefaultDate();

        /// <summary>
        /// Same as isValidToSendToKds but also requires the item not to be canceled.
        /// </summary>
        public static bool isValidRemoveAdicionalKitOrCombinado(Movimento_Produto movimentoProduto)
            => modoKdsIsAtivo() &&
               movimentoProduto.Produto.Area_Impressao__Ide.isNotEmpty() &&
               movimentoProduto.Data_Lancamento.isNotDefaultDate() &&
               movimentoProduto.isNotCancelado();

        /// <summary>
        /// True only in KDS mode when cancellation printing is off.
        /// </summary>
        public static bool cancelaOnlyMovProdutoKds()
            => !Login.get.isConfigImprimirCancelamentoAtivo() && modoKdsIsAtivo();

        #endregion
    }

}
