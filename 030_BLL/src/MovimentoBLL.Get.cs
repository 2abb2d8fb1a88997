/*
 * Reads movements through MovimentoDAL. It covers single complete movements by key, sequence,
 * invoice or integration reference; lists for transfers, deliveries, couriers and pending
 * integration orders; counts and sums for the logged-in branch; and summaries for cash sessions.
 * Complete reads start from createDalForMovimentoComplete, let a filter callback set where and add
 * its parameters, then load dependent records through fill (single) or batch loaders (lists). Most
 * lookups exclude movements whose Status is Apagado, but get by Ide does not. The cash-session
 * summaries share joinVendasDaSessao, which both adds parameters to a DAL and returns a SQL
 * fragment, so that DAL's parameters must reach whatever query runs the fragment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Reading movements: the whole movement (header with its operation, branch, customer,
    /// sellers and fiscal documents, then items, payments, table, service order, referenced
    /// documents and delivery), and the lookups by sequence, invoice, integration order and
    /// cash session.
    /// </summary>
    public partial class MovimentoBLL
    {
        #region Movimento completo

        /// <summary>The repository set up for the whole header (select, joins and the parameters of the joins).</summary>
        public static MovimentoDAL createDalForMovimentoComplete()
        {
            // The join parameters are placed in db.param here, before any filter callback runs.
            // Filters must therefore add to this list rather than replace it, or the join
            // parameters are lost.
            var db = new MovimentoDAL();
            db.select = db.tbl.selectForMovimentoComplete();
            db.join = db.tbl.joinForMovimentoComplete();
            db.param = db.tbl.paramForMovimentoComplete();
            db.orderby = db.tbl.orderByForMovimentoComplete();
            return db;
        }

        /// <summary>
        /// The records the header names by their key alone: second seller, commissioned customers,
        /// service city, delivery and billing addresses, receiver, contact, the employees who
        /// printed its ticket and checked it. An empty header stays empty.
        /// </summary>
        private static Movimento fillCabecalho(Movimento movimento)
        {
            if (movimento == null || movimento.Ide.isEmpty()) return movimento ?? new Movimento();

            // Vendedor2 is looked up without an emptiness check, unlike the fields below, so
            // getVendedorForComissao also receives empty keys.
            movimento.Vendedor2 = FuncionarioBLL.getVendedorForComissao(movimento.Vendedor2__Ide);
            if (movimento.ClienteComissionado1__Ide.isNotEmpty()) movimento.ClienteComissionado1 = Cli_ForBLL.get(movimento.ClienteComissionado1__Ide);
            if (movimento.ClienteComissionado2__Ide.isNotEmpty()) movimento.ClienteComissionado2 = Cli_ForBLL.get(movimento.ClienteComissionado2__Ide);
            if (movimento.CidadePrestacao__Ide.isNotEmpty()) movimento.CidadePrestacao = CidadesBLL.get(movimento.CidadePrestacao__Ide);
            if (movimento.EntregaEndereco__Ide.isNotEmpty()) movimento.EnderecoEntrega = EnderecoPessoaBLL.get(movimento.EntregaEndereco__Ide);
            if (movimento.CobrancaEndereco__Ide.isNotEmpty()) movimento.EnderecoCobranca = EnderecoPessoaBLL.get(movimento.CobrancaEndereco__Ide);
            if (movimento.PessoaContatoRecebedor__Ide.isNotEmpty()) movimento.Recebedor = Cli_For_ContatoBLL.get(movimento.PessoaContatoRecebedor__Ide);
            if (movimento.PessoaContato__Ide.isNotEmpty()) movimento.PessoaContato = Cli_For_ContatoBLL.get(movimento.PessoaContato__Ide);
            // An employee no longer found (deleted) leaves the header's own key, which saving keeps.
            if (movimento.TicketImpressoPor__Ide.isNotEmpty() && FuncionarioBLL.get(movimento.TicketImpressoPor__Ide) is Funcionario ticket && ticket.Ide.isNotEmpty()) movimento.TicketImpressoPor = ticket;
            if (movimento.ConferidoPor__Ide.isNotEmpty() && FuncionarioBLL.get(movimento.ConferidoPor__Ide) is Funcionario conferente && conferente.Ide.isNotEmpty()) movimento.ConferidoPor = conferente;
            return movimento;
        }

        /// <summary>
        /// Loads what hangs on a movement header: the records it names (fillCabecalho), items (with
        /// their scheduled deliveries), payments, table, service order, referenced documents,
        /// delivery and the exchange (troca). An empty header stays empty.
        /// </summary>
        public static Movimento fill(Movimento movimento)
        {
            if (movimento == null || movimento.Ide.isEmpty()) return movimento ?? new Movimento();

            fillCabecalho(movimento);
            movimento.Produtos = Movimento_ProdutoBLL.listJoinCompleto(movimento.Ide);
            // Each scheduled delivery is attached to every item whose Ide equals its
            // MovimentoProduto__Ide. Items with no delivery keep whatever value they already had.
            foreach (var entrega in MovimentoProdutoEntregaBLL.list(movimento.Ide))
                movimento.Produtos.Where(i => i.Ide.Equals(entrega.MovimentoProduto__Ide)).ToList().ForEach(i => i.MovimentoProdutoEntrega = entrega);
            movimento.Financeiro = Movimento_FinanceiroBLL.listByMovimento(movimento.Ide);
            if (movimento.Movimento_Mesa__Ide.isNotEmpty()) movimento.Movimento_Mesa = Movimento_MesaBLL.get(movimento.Movimento_Mesa__Ide);
            if (movimento.Movimento_OS__Ide.isNotEmpty()) movimento.Movimento_OS = Movimento_OSBLL.get(movimento.Movimento_OS__Ide);
            // The delivery is set only when the list call returns an entry for that key; otherwise
            // the current value stays.
            if (movimento.Delivery__Ide.isNotEmpty() && DeliveryBLL.list(new List<Guid> { movimento.Delivery__Ide }).FirstOrDefault() is Delivery delivery) movimento.Delivery = delivery;
            if (movimento.MovimentoConferenciaPedido__Ide.isNotEmpty()) movimento.MovimentoConferenciaPedido = MovimentoConferenciaPedidoBLL.get(movimento.MovimentoConferenciaPedido__Ide);
            movimento.DocumentosReferenciados = MovimentoDocumentoReferenciadoBLL.list(movimento.Ide);
            movimento.Delivery_Status_History = Movimento_Delivery_StatusBLL.listByMovimentoIde(movimento.Ide);
            // The exchange is read through get, which fills it completely. The isNotEquals check
            // keeps a movement that names itself as its own exchange from loading itself again.
            if (movimento.Troca__Ide.isNotEmpty() && movimento.Troca__Ide.isNotEquals(movimento.Ide)) movimento.Troca = get(movimento.Troca__Ide);
            // This flag marks that the dependent records above have been loaded onto the header.
            movimento.Items_Carregados = true;
            return movimento;
        }

        /// <summary>
        /// The callback works on a DAL that already holds the select, joins and join parameters.
        /// getJoin reads a single header. carregarItens then chooses between the full fill and
        /// fillCabecalho, which loads only the header's referenced records.
        /// </summary>
        private static Movimento getComplete(Action<MovimentoDAL> filtro, bool carregarItens = true)
        {
            var db = createDalForMovimentoComplete();
            filtro(db);
            var movimento = db.getJoin();
            return carregarItens ? fill(movimento) : fillCabecalho(movimento);
        }

        /// <summary>
        /// The movement by its Ide: only the header (with its joined records) when compRetorno is
        /// Movimento.LerRateios.SOMENTE_CABECALHO, complete for any other value. Deleted movements
        /// are returned as well.
        /// </summary>
        public static Movimento get(Guid ide, int compRetorno = 0)
        {
            // An empty key returns a new empty Movimento without touching the database.
            if (ide.isEmpty()) return new Movimento();
            return getComplete(db =>
            {
                // where is assigned rather than appended because the complete DAL starts with no
                // condition. The Ide parameter is added to the list that already holds the join
                // parameters.
                db.where = SqlFilter.equal(() => db.tbl.Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide));
            }, compRetorno != (int)Movimento.LerRateios.SOMENTE_CABECALHO);
        }

        /// <summary>The branch's movement of this sequence number (not deleted).</summary>
        public static Movimento get(int filial, int sequencia)
        {
            // Deleted movements are excluded by binding Status to Apagado in a notEqual condition,
            // and Filial__Codigo and Sequencia must both match.
            return getComplete(db =>
            {
                db.where = $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND {SqlFilter.equal(() => db.tbl.Sequencia)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param.AddRange(new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), SqlDbType.Int, sequencia),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
                });
            });
        }

        /// <summary>The branch's movement whose NF-e (or NFC-e) of this model and series has this number.</summary>
        public static Movimento get(int filial, int modelo, int serie, int numeroNota)
        {
            // Only the invoice's Movimento__Ide is used. When it is empty, no invoice matched and
            // an empty Movimento is returned; otherwise the movement is read completely by its
            // key.
            var nfe = Movimento_NFeBLL.getByNumero(filial, modelo, serie, numeroNota);
            return nfe.Movimento__Ide.isEmpty() ? new Movimento() : get(nfe.Movimento__Ide);
        }

        /// <summary>
        /// The movement, which must exist, not be deleted and (with isConsiderarData) be of the
        /// current working day; isCombinado allows one already posted as a combo launch.
        /// </summary>
        public static Movimento getAndValidMovimento(Guid ide, bool isCombinado = false, bool isConsiderarData = false)
        {
            var movimento = get(ide);
            // get returns deleted movements too, so this Status check is what refuses them.
            if (movimento.Ide.isEmpty() || movimento.Status.Equals(Registro.Status.Apagado.toInt()))
                throw new ExceptionFP("Movimento não encontrado.");
            // Only a date before yesterday counts as another day. For example, on the 10th a
            // movement of the 8th fails while one of the 9th passes. The check also applies only
            // to movements that are not posted and have no table.
            if (isConsiderarData && movimento.Data.Date < DateTime.Now.Date.AddDays(-1) && movimento.isNotEfetivado() && movimento.Movimento_Mesa.Ide.isEmpty())
                throw new ExceptionFP("O movimento é de outro dia.");
            // Without isCombinado a cancelled movement is refused; with it, a cancelled movement
            // is returned.
            if (!isCombinado && movimento.isCancelado())
                throw new ExceptionFP("O movimento está cancelado.");
            return movimento;
        }

        /// <summary>The header with its table (Movimento_Mesa and Mesa).</summary>
        public static Movimento getWithMovMesa(Guid ide)
        {
            var db = new MovimentoDAL();
            // The LEFT joins keep a movement that has no table, and Mesa is reached through
            // Movimento_Mesa.
            db.select = $"{db.tbl.allFields()}, {db.tbl.Movimento_MesaDR.allFields()}, {db.tbl.Movimento_MesaDR.MesaDR.allFields()}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_Mesa__Ide, () => db.tbl.Movimento_MesaDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_MesaDR.MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Mesa__Ide, () => db.tbl.Movimento_MesaDR.MesaDR.Ide)}";
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            // param gets a new list because this DAL was not built with join parameters.
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.getWithMovMesa();
        }

        #endregion

        #region Integrações

        /// <summary>
        /// Looks up one header column with the given SQL type, excluding deleted movements. The
        /// field expression supplies both the condition text and the parameter name.
        /// </summary>
        private static Movimento getByField<T>(System.Linq.Expressions.Expression<Func<int>> field, SqlDbType tipo, T valor, bool carregarItens)
        {
            return getComplete(db =>
            {
                db.where = $"{SqlFilter.equal(field)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(field), tipo, valor));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            }, carregarItens);
        }

        /// <summary>The iFood marketplace order's movement (header only).</summary>
        public static Movimento getByReferenceIfood(string referenceIfood)
        {
            // tbl exists only to build the field expression handed to getByField.
            var tbl = new MovimentoDR();
            return getByField(() => tbl.ReferenceIfood, SqlDbType.VarChar, referenceIfood, false);
        }

        /// <summary>
        /// Reads the header first, then fill loads its items, payments and the other dependent
        /// records.
        /// </summary>
        public static Movimento getByReferenceIfoodWithFill(string referenceIfood) => fill(getByReferenceIfood(referenceIfood));

        /// <summary>The movement whose delivery is the iFood courier request of this id (header only).</summary>
        public static Movimento getByReferenceIfoodInDelivery(string idSolicitacaoEntregador)
        {
            // The courier request id arrives as text and is turned into a Guid. When no delivery
            // is found, an empty Movimento is returned without querying movements.
            var idDelivery = DeliveryBLL.getIdIfood(idSolicitacaoEntregador.toGuid());
            if (idDelivery.Ide.isEmpty()) return new Movimento();
            var tbl = new MovimentoDR();
            return getByField(() => tbl.Delivery__Ide, SqlDbType.UniqueIdentifier, idDelivery.Ide, false);
        }

        public static Movimento getByReferenceIfoodInDeliveryWithFill(string idSolicitacaoEntregador) => fill(getByReferenceIfoodInDelivery(idSolicitacaoEntregador));

        /// <summary>The iFood reference of the movement of this order, empty when no movement has it.</summary>
        public static string verifyIdIfoodinMovimento(string referenceIfood) => getByReferenceIfood(referenceIfood).ReferenceIfood ?? string.Empty;

        /// <summary>
        /// True when no non-deleted movement has this reference, because an empty header's null
        /// ReferenceIfood falls back to an empty string.
        /// </summary>
        public static bool notExistByReferenceIfood(string referenceIfood) => verifyIdIfoodinMovimento(referenceIfood).isEmpty();

        public static Movimento getByNroPedidoTelriBex(string nroPedido)
        {
            var tbl = new MovimentoDR();
            // The order number arrives as text and is bound as Int through toInt. Unlike the other
            // integration lookups here, this one also loads the items.
            return getByField(() => tbl.NroPedidoTelriBex, SqlDbType.Int, nroPedido.toInt(), true);
        }

        /// <summary>Whether another movement (not ideMovimento) already has this CCM order number.</summary>
        public static bool existsByNroPedidoCCM(Guid ideMovimento, int nroPedido)
        {
            var tbl = new MovimentoDR();
            var movimento = getByField(() => tbl.NroPedidoCcm, SqlDbType.Int, nroPedido, false);
            // A match on ideMovimento itself does not count, so re-saving a movement with its own
            // order number passes.
            return movimento.Ide.isNotEmpty() && movimento.Ide.isNotEquals(ideMovimento);
        }

        #endregion

        #region Listas

        /// <summary>
        /// Reads every matching header in one query. Items, payments and delivery data are then
        /// loaded for the whole list in batch calls, which are skipped when nothing was found or
        /// carregarItens is false.
        /// </summary>
        private static List<Movimento> listComplete(Action<MovimentoDAL> filtro, bool carregarItens = true)
        {
            var db = createDalForMovimentoComplete();
            filtro(db);
            var list = db.listJoinOrderBy();
            if (carregarItens && list.Any())
            {
                Movimento_ProdutoBLL.fillMovimentoProdutoInMovimento(list);
                Movimento_FinanceiroBLL.fillMovimentoFinanceiroInMovimento(list);
                fillEntregaInMovimento(list);
            }
            return list;
        }

        /// <summary>
        /// The listed movements' delivery address, receiver and delivery (with its courier, a batch
        /// has none), each kind read once for the whole list.
        /// </summary>
        private static void fillEntregaInMovimento(List<Movimento> list)
        {
            var enderecos = new EnderecoPessoaDAL();
            // Empty keys are dropped and duplicates removed before each IN list is built.
            enderecos.where = SqlFilter.inForGuid(() => enderecos.tbl.Ide, list.Select(i => i.EntregaEndereco__Ide).Where(i => i.isNotEmpty()).Distinct().ToList());
            var recebedores = new Cli_For_ContatoDAL();
            recebedores.where = SqlFilter.inForGuid(() => recebedores.tbl.Ide, list.Select(i => i.PessoaContatoRecebedor__Ide).Where(i => i.isNotEmpty()).Distinct().ToList());
            // Each of these DALs is queried only when at least one movement carries that key;
            // otherwise an empty list is used.
            var listEnderecos = list.Any(i => i.EntregaEndereco__Ide.isNotEmpty()) ? enderecos.list() : new List<EnderecoPessoa>();
            var listRecebedores = list.Any(i => i.PessoaContatoRecebedor__Ide.isNotEmpty()) ? recebedores.list() : new List<Cli_For_Contato>();
            var listDeliverys = DeliveryBLL.list(list.Select(i => i.Delivery__Ide).Where(i => i.isNotEmpty()).Distinct().ToList());
            foreach (var movimento in list)
            {
                // A movement with no match in the loaded lists keeps the value it already had.
                movimento.EnderecoEntrega = listEnderecos.FirstOrDefault(i => i.Ide.Equals(movimento.EntregaEndereco__Ide)) ?? movimento.EnderecoEntrega;
                movimento.Recebedor = listRecebedores.FirstOrDefault(i => i.Ide.Equals(movimento.PessoaContatoRecebedor__Ide)) ?? movimento.Recebedor;
                movimento.Delivery = listDeliverys.FirstOrDefault(i => i.Ide.Equals(movimento.Delivery__Ide)) ?? movimento.Delivery;
            }
        }

        /// <summary>The movements a stock transfer generated (its exit and its entry).</summary>
        public static List<Movimento> getByTransferencia(Guid ideTransferencia)
        {
            // After listComplete's batch load, Select(fill) reads each movement's dependent
            // records again one by one.
            return listComplete(db =>
            {
                db.where = $"{SqlFilter.equal(() => db.tbl.Transferencia__Ide)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Transferencia__Ide), SqlDbType.UniqueIdentifier, ideTransferencia));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            }).Select(fill).ToList();
        }

        /// <summary>The header of the movement whose exchange (troca) is this movement.</summary>
        public static Movimento getOnlyMovimentoByTrocaIde(Guid ideTroca)
        {
            // The Ide <> ideTroca condition keeps the exchange movement itself out of the result
            // when its Troca__Ide is its own Ide. Only the header is read, with no joins and no
            // fill.
            var db = new MovimentoDAL();
            db.where = $"{SqlFilter.equal(() => db.tbl.Troca__Ide)} AND {SqlFilter.notEqual(() => db.tbl.Ide)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Troca__Ide), SqlDbType.UniqueIdentifier, ideTroca),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideTroca),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.get();
        }

        /// <summary>The open orders of the tabs (comandas) associated with a table.</summary>
        public static List<Movimento> listMovimentosWithComandas(Movimento_Mesa movimentoMesa)
        {
            // A related tab adds a movement only while that movement is open; an empty Ide from
            // the lookup skips the tab.
            var comandas = Movimento_MesaBLL.listComandasRelacionadas(movimentoMesa.Ide);
            var list = new List<Movimento>();
            foreach (var comanda in comandas)
            {
                var ide = Movimento_MesaBLL.getMovimentoIdeByMovimentoMesaIfOpen(comanda.Ide);
                if (ide.isNotEmpty()) list.Add(getWithMovMesa(ide));
            }
            return list;
        }

        /// <summary>The movements of these deliveries (delivery routes), complete.</summary>
        public static List<Movimento> listMovimentosByDelivery(List<Guid> idesDelivery)
        {
            // An empty key list returns at once without building an IN over no values.
            if (!idesDelivery.Any()) return new List<Movimento>();
            return listComplete(db =>
            {
                db.where = $"{SqlFilter.inForGuid(() => db.tbl.Delivery__Ide, idesDelivery)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            });
        }

        /// <summary>The movements on the couriers' deliveries (only the ones still out when emRota).</summary>
        public static List<Movimento> listMovimentosByEntregador(List<Guid> idesEntregador, bool emRota)
        {
            if (!idesEntregador.Any()) return new List<Movimento>();
            // After loading, a movement whose delivery has an empty courier key gets it from
            // DeliveryBLL.get, which costs one extra read per such movement.
            return listComplete(db =>
            {
                // The INNER join is appended to the complete join, so movements with no delivery
                // are left out. The courier filter then runs against the joined delivery table.
                db.join += $" {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.DeliveryDR.TABLE_ALIAS, () => db.tbl.Delivery__Ide, () => db.tbl.DeliveryDR.Ide)}";
                db.where = $"{SqlFilter.inForGuid(() => db.tbl.DeliveryDR.Entregador__Ide, idesEntregador)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
                if (emRota)
                {
                    // With emRota only movements whose delivery status is Entregando are kept.
                    db.where += $" AND {SqlFilter.equal(() => db.tbl.Delivery_Status)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Delivery_Status), SqlDbType.Int, Movimento_Delivery_Status.DELIVERY_STATUS.Entregando.toInt()));
                }
            }).Select(i => { i.Delivery.Entregador__Ide = i.Delivery.Entregador__Ide.isEmpty() ? DeliveryBLL.get(i.Delivery__Ide).Entregador__Ide : i.Delivery.Entregador__Ide; return i; }).ToList();
        }

        /// <summary>
        /// The flag column is bound as Bit true, deleted movements are excluded, and the items are
        /// loaded through listComplete.
        /// </summary>
        private static List<Movimento> listPendentes(System.Linq.Expressions.Expression<Func<int>> flag)
        {
            return listComplete(db =>
            {
                db.where = $"{SqlFilter.equal(flag)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(flag), SqlDbType.Bit, true));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            });
        }

        /// <summary>CCM orders whose status is still to be sent back to CCM.</summary>
        public static List<Movimento> listPedidosCcmPedidoPendentes() { var tbl = new MovimentoDR(); return listPendentes(() => tbl.PendenteCcmPedido); }

        /// <summary>TelriBex orders whose status is still to be sent back.</summary>
        public static List<Movimento> listPedidosTelriBexPendentes() { var tbl = new MovimentoDR(); return listPendentes(() => tbl.PendenteTelriBex); }

        /// <summary>The movements of the branch whose NF-e is waiting in a multi-NF batch.</summary>
        public static List<Guid> listIdeForMultiNf(int filial)
        {
            // A movement with several pending invoices appears once because of Distinct, and
            // entries without a movement key are dropped.
            return Movimento_NFeBLL.listPendenteMultiNf(filial).Select(i => i.Movimento__Ide).Where(i => i.isNotEmpty()).Distinct().ToList();
        }

        /// <summary>Counts the stock counts not yet posted.</summary>
        public static int countContagemEmAberto()
        {
            var db = new MovimentoDAL();
            // field turns the query into COUNT(1). execScalarDecimal returns the count as a
            // decimal, which is cast back to int.
            db.field = "COUNT(1)";
            // Only the logged-in branch's CONTAGEM movements that are not posted and not deleted
            // are counted.
            db.where = $"{SqlFilter.equal(() => db.tbl.Tipo)} AND {SqlFilter.equal(() => db.tbl.Efetivado)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.equal(() => db.tbl.Filial__Codigo)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.CONTAGEM.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo)
            };
            return (int)db.execScalarDecimal();
        }

        /// <summary>The total of the branch's sales not yet posted (open orders and tables).</summary>
        public static decimal countTotalVendasEmAberto()
        {
            var db = new MovimentoDAL();
            // Sums Total_Final over the logged-in branch's SAIDA movements that are neither posted
            // nor reversed and not deleted.
            db.field = $"SUM({SqlField.tableAndField(() => db.tbl.Total_Final)})";
            db.where = $"{SqlFilter.equal(() => db.tbl.Tipo)} AND {SqlFilter.equal(() => db.tbl.Efetivado)} AND {SqlFilter.equal(() => db.tbl.Desefetivado)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.equal(() => db.tbl.Filial__Codigo)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo)
            };
            return db.execScalarDecimal();
        }

        #endregion

        #region Resumos da sessão de caixa

        /// <summary>The posted, not cancelled sales whose sale entry is in one of the cash sessions.</summary>
        private static string joinVendasDaSessao(MovimentoDAL db, Financeiro_CaixaDR caixaDR, List<Guid> idesCaixaMov)
        {
            // The parameters go onto db.param as a side effect, so the query that embeds the
            // returned text must run with this DAL's parameter list.
            db.param.AddRange(new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => caixaDR.Tipo_Movimentacao), SqlDbType.VarChar, Financeiro_Caixa.TIPO_MOVIMENTACAO.VENDA.toStringDescription())
            });
            // The fragment begins with the movement table alias so callers can put it right after
            // FROM. A movement qualifies when a VENDA cash entry in one of the sessions points to
            // it and it is posted, not reversed and not deleted.
            return $@"{db.tbl.TABLE_ALIAS} WHERE {SqlField.tableAndField(() => db.tbl.Ide)} IN (SELECT {SqlField.tableAndField(() => caixaDR.Movimento__Ide)} FROM {caixaDR.TABLE_ALIAS}
                        WHERE {SqlFilter.inForGuid(() => caixaDR.Caixa_MovIde, idesCaixaMov)} AND {SqlFilter.equal(() => caixaDR.Tipo_Movimentacao)})
                      AND {SqlFilter.equal(() => db.tbl.Efetivado)} AND {SqlFilter.equal(() => db.tbl.Desefetivado)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
        }

        private static decimal sumVendasDaSessao(List<Guid> idesCaixaMov, Func<MovimentoDAL, string> campo, Func<MovimentoDAL, string> filtroExtra = null)
        {
            // No sessions means 0 without querying.
            if (!idesCaixaMov.Any()) return 0;
            var db = new MovimentoDAL();
            var caixaDR = new Financeiro_CaixaDR();
            string vendas = joinVendasDaSessao(db, caixaDR, idesCaixaMov);
            db.field = $"SUM({campo(db)})";
            // The outer query sums over movements whose Ide is in the subquery. When filtroExtra
            // is given, it is ANDed inside the subquery after the session conditions.
            db.where = $"{SqlField.tableAndField(() => db.tbl.Ide)} IN (SELECT {SqlField.tableAndField(() => db.tbl.Ide)} FROM {vendas}{(filtroExtra == null ? string.Empty : " AND " + filtroExtra(db))})";
            return db.execScalarDecimal();
        }

        /// <summary>The delivery fees (freight) of the sessions' posted sales.</summary>
        public static decimal getTotalDeliveryByCaixaMov(List<Guid> idesCaixaMov) =>
            sumVendasDaSessao(idesCaixaMov, db => SqlField.tableAndField(() => db.tbl.Valor_Frete), db => $"{SqlField.tableAndField(() => db.tbl.Delivery__Ide)} <> '{Guid.Empty}'");

        /// <summary>The total of the sessions' posted sales that came from iFood.</summary>
        public static decimal getTotalVendasIfood(List<Guid> idesCaixaMov) =>
            sumVendasDaSessao(idesCaixaMov, db => SqlField.tableAndField(() => db.tbl.Total_Final), db => $"{SqlField.tableAndField(() => db.tbl.IdIfood)} <> '{Guid.Empty}'");

        /// <summary>Sales and commission per seller in the sessions (from the items' sellers).</summary>
        public static List<Movimento> listResumoVendedorByCaixaMov(List<Guid> idesCaixaMov)
        {
            if (!idesCaixaMov.Any()) return new List<Movimento>();
            var db = new MovimentoDAL();
            var caixaDR = new Financeiro_CaixaDR();
            // A new Movimento_ProdutoDR is assigned onto db.tbl and kept as mp, so the item fields
            // can be referenced from this DAL.
            var mp = db.tbl.Movimento_ProdutoDR = new Movimento_ProdutoDR();
            string vendas = joinVendasDaSessao(db, caixaDR, idesCaixaMov);
            db.select = $@"{SqlField.get(() => db.tbl.VendedorDR.Ide)}, {SqlField.get(() => db.tbl.VendedorDR.Apelido)},
                           SUM({SqlField.tableAndField(() => mp.Valor_Final)}) AS {SqlField.onlyAlias(() => mp.Valor_Final)},
                           SUM({SqlField.tableAndField(() => mp.Comissao)}) AS {SqlField.onlyAlias(() => mp.Comissao)}";
            // The join text begins with the item table alias and then INNER joins the seller on
            // the item's Vendedor__Ide. The seller therefore comes from each item, not from the
            // movement header.
            db.join = $@"{mp.TABLE_ALIAS} {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.VendedorDR.TABLE_ALIAS, () => mp.Vendedor__Ide, () => db.tbl.VendedorDR.Ide)}";
            // Only items of the types returned by getTipoEntradaSaida are counted. Values and
            // commissions are summed per seller Ide and Apelido and ordered by Apelido.
            db.where = $@"{SqlField.tableAndField(() => mp.Movimento__Ide)} IN (SELECT {SqlField.tableAndField(() => db.tbl.Ide)} FROM {vendas})
                          AND {SqlFilter.inForString(() => mp.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
            db.groupby = $"{SqlField.tableAndField(() => db.tbl.VendedorDR.Ide)}, {SqlField.tableAndField(() => db.tbl.VendedorDR.Apelido)}";
            db.orderby = SqlField.tableAndField(() => db.tbl.VendedorDR.Apelido);
            return db.listResumoVendedorByCaixaMov();
        }

        /// <summary>Sales and commission per way of consumption (table, counter, delivery) in the sessions.</summary>
        public static List<Movimento> listResumoModoConsumoByCaixaMov(List<Guid> idesCaixaMov)
        {
            if (!idesCaixaMov.Any()) return new List<Movimento>();
            var db = new MovimentoDAL();
            var caixaDR = new Financeiro_CaixaDR();
            var mesaDR = db.tbl.Movimento_MesaDR.MesaDR;
            string vendas = joinVendasDaSessao(db, caixaDR, idesCaixaMov);
            // Each sale row brings its table Ide, delivery status and totals, and the mode of
            // consumption is worked out per row in memory by getModo_Consumo.
            db.select = $@"{SqlField.get(() => mesaDR.Ide)}, {SqlField.get(() => db.tbl.Delivery_Status)}, {SqlField.get(() => db.tbl.Total_Final)}, {SqlField.get(() => db.tbl.Total_Comissao)}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_Mesa__Ide, () => db.tbl.Movimento_MesaDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, mesaDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Mesa__Ide, () => mesaDR.Ide)}";
            db.where = $"{SqlField.tableAndField(() => db.tbl.Ide)} IN (SELECT {SqlField.tableAndField(() => db.tbl.Ide)} FROM {vendas})";

            // Rows are mapped to their mode, then grouped and summed. For example, two table sales
            // of 30 and 20 become one table entry with a sale value of 50.
            return db.listResumoModoConsumoByCaixaMov()
                .Select(i => new Movimento { Modo_Consumo = i.getModo_Consumo, ValorTotalComissao = i.Total_Comissao, ValorTotalVenda = i.Total_Final })
                .GroupBy(i => i.Modo_Consumo)
                .Select(i => new Movimento { Modo_Consumo = i.Key, ValorTotalComissao = i.Sum(j => j.ValorTotalComissao), ValorTotalVenda = i.Sum(j => j.ValorTotalVenda) })
                .ToList();
        }

        /// <summary>Quantity and amount sold per product in the sessions.</summary>
        public static List<Movimento_Produto> listResumoProdutosVendidosByCaixaMov(List<Guid> idesCaixaMov)
        {
            if (!idesCaixaMov.Any()) return new List<Movimento_Produto>();
            var movDb = new MovimentoDAL();
            var caixaDR = new Financeiro_CaixaDR();
            // The movement DAL here only produces the session fragment and its parameters; it
            // never runs a query of its own.
            string vendas = joinVendasDaSessao(movDb, caixaDR, idesCaixaMov);

            var db = new Movimento_ProdutoDAL();
            var classeDR = db.tbl.ProdutoDR.ClasseDR;
            db.select = $@"{SqlField.get(() => db.tbl.ProdutoDR.Codigo)}, {SqlField.get(() => db.tbl.ProdutoDR.Nome)}, {SqlField.get(() => classeDR.Codigo)}, {SqlField.get(() => classeDR.Nome)},
                           SUM({SqlField.tableAndField(() => db.tbl.Valor_Final)}) AS {SqlField.onlyAlias(() => db.tbl.Valor_Final)},
                           SUM({SqlField.tableAndField(() => db.tbl.Qtde)}) AS {SqlField.onlyAlias(() => db.tbl.Qtde)}";
            // The class is LEFT joined, so products without a class are still summed with an empty
            // class.
            db.join = db.tbl.joinProduto() + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, classeDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Classe__Ide, () => classeDR.Ide, "");
            db.where = $@"{SqlField.tableAndField(() => db.tbl.Movimento__Ide)} IN (SELECT {SqlField.tableAndField(() => movDb.tbl.Ide)} FROM {vendas})
                          AND {SqlFilter.inForString(() => db.tbl.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
            // The item query embeds the movement fragment, so it must carry the parameters that
            // joinVendasDaSessao added to the movement DAL.
            db.param = movDb.param;
            db.groupby = $"{SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo)}, {SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome)}, {SqlField.tableAndField(() => classeDR.Codigo)}, {SqlField.tableAndField(() => classeDR.Nome)}";
            db.orderby = SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome);
            return db.listResumoProdutosVendidosByCaixaMov();
        }

        #endregion

        #region Consultas simples

        /// <summary>
        /// Refuses a movement already posted in the database (its callers call it as a check);
        /// false when it is not.
        /// </summary>
        public static bool isEfetivado(Movimento movimento, bool validTotal = false)
        {
            // Returns false only for a new movement or one not posted in the database. A posted
            // movement always throws, so true is never returned.
            if (movimento.Ide.isEmpty() || !isEfetivadoDb(movimento.Ide)) return false;
            // With validTotal, only the stored header is read again. A Total_Final different from
            // the in-memory value reports a change made on another terminal instead of the plain
            // already-posted message.
            if (validTotal && movimento.Total_Final != get(movimento.Ide, (int)Movimento.LerRateios.SOMENTE_CABECALHO).Total_Final)
                throw new ExceptionFP("O movimento foi alterado em outro terminal. Recarregue o movimento.");
            throw new ExceptionFP("Movimento já efetivado");
        }

        /// <summary>Whether the stored movement is posted (not reversed).</summary>
        public static bool isEfetivadoDb(Guid ide)
        {
            var db = new MovimentoDAL();
            db.field = "COUNT(1)";
            // Posted means Efetivado is true and Desefetivado is false, so a reversed movement
            // does not count.
            db.where = $"{SqlFilter.equal(() => db.tbl.Ide)} AND {SqlFilter.equal(() => db.tbl.Efetivado)} AND {SqlFilter.equal(() => db.tbl.Desefetivado)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, false)
            };
            return db.execScalarDecimal() > 0;
        }

        /// <summary>Refuses a movement already posted (stored).</summary>
        public static void validEfetivadoDb(Guid ide)
        {
            if (isEfetivadoDb(ide)) throw new ExceptionFP("O movimento já está efetivado.");
        }

        /// <summary>The discounts of the movement's payment forms (sum over its items).</summary>
        public static decimal getFormaPagamentoTotalDesconto(Guid ideMovimento) => Movimento_ProdutoBLL.listJoinCompleto(ideMovimento).Sum(i => i.FormaPagamentoDesconto);

        /// <summary>The interest of the movement's payment forms (sum over its items).</summary>
        public static decimal getFormaPagamentoTotalJuros(Guid ideMovimento) => Movimento_ProdutoBLL.listJoinCompleto(ideMovimento).Sum(i => i.FormaPagamentoJuros);

        /// <summary>"S" when the text the movement shows is its sequence number, "I" when it is its Ide.</summary>
        public static string getTypeSeqOrIde(string seqOrIde) => Guid.TryParse(seqOrIde, out _) ? "I" : "S";

        /// <summary>
        /// Counts the non-deleted movements that match the caller's single condition and parameter.
        /// Any count above zero means a movement exists.
        /// </summary>
        private static bool existeMovimento(Func<MovimentoDAL, string> where, SqlParameter param)
        {
            var db = new MovimentoDAL();
            db.field = "COUNT(1)";
            db.where = $"{where(db)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter> { param, SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
            return db.execScalarDecimal() > 0;
        }

        /// <summary>
        /// True when any non-deleted movement references this customer.
        /// </summary>
        public static bool valExisteMovByCliente(Guid ideCliente)
        {
            var tbl = new MovimentoDR();
            return existeMovimento(db => SqlFilter.equal(() => tbl.Cli_For__Ide), SqlDbParameter.create(SqlFilter.get(() => tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, ideCliente));
        }

        /// <summary>
        /// True when any non-deleted movement names this employee as its seller.
        /// </summary>
        public static bool valExisteMovByFuncionario(Funcionario funcionario)
        {
            var tbl = new MovimentoDR();
            return existeMovimento(db => SqlFilter.equal(() => tbl.Vendedor__Ide), SqlDbParameter.create(SqlFilter.get(() => tbl.Vendedor__Ide), SqlDbType.UniqueIdentifier, funcionario.Ide));
        }

        /// <summary>
        /// True when any non-deleted movement uses this operation.
        /// </summary>
        public static bool valExisteMovByOperacao(Guid ideOperacao)
        {
            var tbl = new MovimentoDR();
            return existeMovimento(db => SqlFilter.equal(() => tbl.Operacao__Ide), SqlDbParameter.create(SqlFilter.get(() => tbl.Operacao__Ide), SqlDbType.UniqueIdentifier, ideOperacao));
        }

        /// <summary>
        /// True when any non-deleted movement belongs to this Romaneio__Ide.
        /// </summary>
        public static bool valExistsRomaneio(Guid ideRomaneio)
        {
            var tbl = new MovimentoDR();
            return existeMovimento(db => SqlFilter.equal(() => tbl.Romaneio__Ide), SqlDbParameter.create(SqlFilter.get(() => tbl.Romaneio__Ide), SqlDbType.UniqueIdentifier, ideRomaneio));
        }

        #endregion
    }
}
