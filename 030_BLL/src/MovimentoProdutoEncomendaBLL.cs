/*
 * Manages order records tied to the product lines of a stock movement through static methods that
 * either change those records in memory or read and write them through
 * MovimentoProdutoEncomendaDAL. On outgoing movements createListEncomenda attaches one record per
 * selected line, the quantity helpers split or merge quantities between line and record, and save
 * or saveProdutosEncomendadosList persist them. Removal is soft: updates set Status to REMOVIDO,
 * and the read queries keep only NORMAL rows. Delivery state lives in Situacao, changed in memory
 * by entregarProdutos and the undo helpers, while listMovimentosByEncomenda builds a paged search
 * of movements that carry orders.
 */
using DALCore;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Entity.Models.Input.PedidoInputModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;
using Entity.Enumerators.MovimentoProdutoEncomendaEnumerators;
using static Entity.Movimento;

namespace BLL
{
	/// <summary>
	/// Holds no state: every member is static and each database call builds its own DAL instance,
	/// so calls share nothing but the objects passed in.
	/// </summary>
	public class MovimentoProdutoEncomendaBLL
	{         
        /// <summary>
        /// Runs at the start of save: an order needs a responsible person and an expected delivery
        /// date, and a missing one raises a plain Exception carrying the message.
        /// </summary>
        public static void isValid(MovimentoProdutoEncomenda obj)
        {
            if(obj.PessoaResponsavel.isEmpty())
              throw new Exception("Responsável é obrigatório");

            if (obj.DataPrevisaoEntrega.isDefaultDate())
                throw new Exception("Previsão entrega é obrigatória");
        }

        /// <summary>
        /// Does nothing for movements that are not outgoing. The four values go into one template
        /// whose fields are copied onto each selected line's order, so every line in the batch gets
        /// the same responsible person, note, type and expected date. Nothing is written to the
        /// database here.
        /// </summary>
        public static void createListEncomenda(Movimento movimento, List<Movimento_Produto> listMovProdutoSelected, string responsavel, string obs, int tipo, DateTime previsaoEntrega)
        {
            if(movimento.isSaida())
            { 
                var encomendaTemp = new MovimentoProdutoEncomenda()
                {
                    PessoaResponsavel = responsavel,
                    Observacao = obs,
                    Tipo = tipo,
                    DataPrevisaoEntrega = previsaoEntrega
                };

                foreach (var movProduto in listMovProdutoSelected)
                    createEncomenda(movimento, movProduto, encomendaTemp);
            }
        }

        /// <summary>
        /// Reuses the line's current order unless it is missing or flagged deleted, in which case a
        /// fresh one replaces it on the line. Links (movement, line, product, grade, branch) and
        /// the quantity come from the movement and line, and the shared fields come from the
        /// template.
        /// </summary>
        private static void createEncomenda(Movimento movimento, Movimento_Produto movimentoProduto, MovimentoProdutoEncomenda encomendaBase)
        {
            var encomenda = movimentoProduto.MovimentoProdutoEncomenda != null && !movimentoProduto.MovimentoProdutoEncomenda.Status.isApagado()
                            ? movimentoProduto.MovimentoProdutoEncomenda : new MovimentoProdutoEncomenda();

            // An existing Ide is kept, so a reused order retains its identity; a new order gets a
            // generated one.
            encomenda.Ide = encomenda.Ide.genGuidIfEmpty();
            encomenda.Movimento__Ide = movimento.Ide;
            encomenda.MovimentoProduto__Ide = movimentoProduto.Ide;

            encomenda.Produto__Ide = movimentoProduto.Produto__Ide;
            encomenda.ProdutoGrade__Ide = movimentoProduto.ProdutoGrade__Ide;
            // The order quantity starts equal to the line quantity;
            // ajustaQtdeMovProdutoNaoEncomendado can later shrink one side.
            encomenda.Qtde = movimentoProduto.Qtde;
            encomenda.Tipo = encomendaBase.Tipo;
            // The creation date is set only on the first pass and left alone when an existing
            // order is reused.
            encomenda.DataCriacao = encomenda.DataCriacao.isDefaultDate() ? DateTime.Now : encomenda.DataCriacao; 
            encomenda.DataPrevisaoEntrega = encomendaBase.DataPrevisaoEntrega;
            encomenda.PessoaResponsavel = encomendaBase.PessoaResponsavel;
            encomenda.Observacao = encomendaBase.Observacao;
            encomenda.Filial = movimento.Filial__Codigo;

            movimentoProduto.MovimentoProdutoEncomenda = encomenda;            
        }

        /// <summary>
        /// Loads the movement's NORMAL-status orders in one query and matches them to lines by
        /// MovimentoProduto__Ide. A line with no match gets an empty order object, so
        /// MovimentoProdutoEncomenda is never null afterwards for these lines.
        /// </summary>
        public static void fillMovimentoProdutoEncomenda(Movimento movimento)
        {
            var listEncomendas = listByMovimento(movimento.Ide);
            foreach (var movProduto in movimento.ProdutosOnlyEntradaSaida)
                movProduto.MovimentoProdutoEncomenda = listEncomendas.FirstOrDefault(i => i.MovimentoProduto__Ide.Equals(movProduto.Ide)) ?? new MovimentoProdutoEncomenda();
        }

        public static void ajustaQtdeMovProdutoNaoEncomendado(Movimento movimento)
        {
            foreach (var movProduto in movimento.ProdutosOnlyEntradaSaida.Where(i => i.hasEncomenda()))
            {
                if (movProduto.Qtde <= movProduto.MovimentoProdutoEncomenda.Qtde)
                    movProduto.MovimentoProdutoEncomenda.Qtde = movProduto.Qtde;
                else
                    movProduto.Qtde = movProduto.Qtde - movProduto.MovimentoProdutoEncomenda.Qtde;
            }
        }

        public static void ajustaQtdeEncomenda(MovimentoProdutoEncomenda encomenda, Movimento_Produto movimentoProduto)
        {
            movimentoProduto.Qtde = encomenda.Qtde = encomenda.Qtde + movimentoProduto.Qtde;
        }

        /// <summary>
        /// Validation runs before anything is touched, so an invalid order throws with
        /// DataAlteracao unchanged. Under a sync-bridge login the existing DataAlteracao is kept
        /// instead of being replaced with the local time.
        /// </summary>
        public static void save(MovimentoProdutoEncomenda obj)
        {
            isValid(obj);            
            if(Login.get.IsSyncBridge == false)
                obj.DataAlteracao = DateTime.Now;

            var db = new DAL.MovimentoProdutoEncomendaDAL();            
            db.saveLastModified(obj);
        }

        
        /// <summary>
        /// Persists the result of an order edit: orders of lines still ordered are saved, and those
        /// of lines no longer ordered or deleted are soft-removed. An exception from save stops the
        /// run before the removal steps.
        /// </summary>
        public static void saveProdutosEncomendadosList(List<Movimento_Produto> listMovProdutoEncomendados, List<Movimento_Produto> listMovProdutoNaoEncomendados, List<Movimento_Produto> listMovProdutoApagado)
        {
            saveProdutosEncomendados(listMovProdutoEncomendados);
            delCancelamentoProdutosNaoEncomendados(listMovProdutoNaoEncomendados);
            delCancelamentoProdutosNaoEncomendados(listMovProdutoApagado);
            
        }

        /// <summary>
        /// Saves each line's attached order in list order; one order failing validation ends the
        /// loop, and orders saved before it stay saved.
        /// </summary>
        private static void saveProdutosEncomendados(List<Movimento_Produto> listMovProdutoEncomendados)
        {
            foreach (var movProdutoEncomenda in listMovProdutoEncomendados.Select(i => i.MovimentoProdutoEncomenda))
                save(movProdutoEncomenda);
        }

        /// <summary>
        /// Only orders with a non-default DataAlteracao are treated as stored, since save stamps it
        /// outside sync-bridge mode; lines whose order was never saved are dropped so no update is
        /// issued for them. The rest get Status REMOVIDO and a fresh DataAlteracao in one update
        /// keyed by their Ide list.
        /// </summary>
        private static void delCancelamentoProdutosNaoEncomendados(List<Movimento_Produto> listMovProdutoNaoEncomendados)
        {
            listMovProdutoNaoEncomendados = listMovProdutoNaoEncomendados.Where(i => i.MovimentoProdutoEncomenda != null && i.MovimentoProdutoEncomenda.DataAlteracao.isNotDefaultDate()).ToList();
            // An empty filtered list skips the update entirely, so no statement runs with an empty
            // IN list.
            if (listMovProdutoNaoEncomendados.isNotEmpty())
            {
                var db = new DAL.MovimentoProdutoEncomendaDAL();
                db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.Status)},
                              {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
                db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, listMovProdutoNaoEncomendados.Select(i => i.getIdeMovProdutoEncomenda()).ToList()) ?? "";
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.REMOVIDO.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now)
                };
                db.updateField();
            }
        }

        /// <summary>
        /// Soft-removes orders whose line is cancelled; the existence check skips the update when
        /// the movement has no order rows at all.
        /// </summary>
        public static void delEncomendaByMovProdutoApagado(Movimento movimento)
        {
            var listMovProdutoApagado = movimento.Produtos.Where(i => i.isCancelado()).ToList();
            
            if (listMovProdutoApagado.isNotEmpty())
            {
                if (existsAnyEncomendaByMovimento(movimento.Ide))
                {
                    var db = new DAL.MovimentoProdutoEncomendaDAL();
                    db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.Status)},
                              {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
                    // Status is both set and filtered, so the filter parameter takes the "Old"
                    // suffix to keep its name apart: only orders still NORMAL become REMOVIDO, and
                    // already removed ones keep their earlier DataAlteracao.
                    db.where = $"{SqlFilter.inForGuidOnlyField(() => db.tbl.MovimentoProduto__Ide, listMovProdutoApagado.Select(i => i.Ide).ToList())} AND\r\n                              {SqlFilter.equalOnlyField(() => db.tbl.Status, "Old")}";
                    db.param = new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.REMOVIDO.toInt()),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, "Old"), SqlDbType.Int, Registro.Status.NORMAL.toInt())
                    };
                    db.updateField();
                }
            }
        }

        /// <summary>
        /// Soft-removes every order of an outgoing movement in one update keyed by Movimento__Ide;
        /// entry movements are left alone, matching createListEncomenda, which only creates orders
        /// on outgoing ones. There is no Status filter here, so rows already REMOVIDO get their
        /// DataAlteracao refreshed too.
        /// </summary>
        public static void delByMovimento(Movimento movimento)
        {
            if(movimento.isSaida())
            {
                if (existsAnyEncomendaByMovimento(movimento.Ide))
                {
                    var db = new DAL.MovimentoProdutoEncomendaDAL();
                    db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.Status)},
                              {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
                    db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide) ?? "";
                    db.param = new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimento.Ide),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.REMOVIDO.toInt()),
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now)
                    };
                    db.updateField();
                }
            }
        }

        /// <summary>
        /// Reports whether the DAL finds any order row for the movement; the three movement-wide
        /// update methods call it first to skip an update that would match nothing.
        /// </summary>
        private static bool existsAnyEncomendaByMovimento(Guid movimentoIde)
        {
            var db = new DAL.MovimentoProdutoEncomendaDAL();
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimentoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.NORMAL.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Marks every order of the movement CANCELADO through Situacao, not Status, so the rows
        /// stay NORMAL and listByMovimento still returns them. It runs for any movement type and
        /// writes straight to the database.
        /// </summary>
        public static void cancelarAllEncomendas(Movimento movimento)
        {
            if (existsAnyEncomendaByMovimento(movimento.Ide))
            {
                var db = new DAL.MovimentoProdutoEncomendaDAL();
                db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.Situacao)},
                              {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)}";
                db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide) ?? "";
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimento.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.Int, SituacaoEncomendaEnumerator.CANCELADO.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now)
                };
                db.updateField();
            }
        }

        /// <summary>
        /// Works in memory only: orders not yet delivered become ENTREGUE with the current time,
        /// while orders already delivered keep their original delivery date. The change reaches the
        /// database only when the orders are saved.
        /// </summary>
        public static void entregarProdutos(List<MovimentoProdutoEncomenda> listMovProdutoEncomendado)
        {
            foreach (var movProdutoEncomenda in listMovProdutoEncomendado.Where(i => i.isNotEntregue()))
            {
                movProdutoEncomenda.Situacao = SituacaoEncomendaEnumerator.ENTREGUE.toInt();
                movProdutoEncomenda.DataEntrega = DateTime.Now;
            }
        }

        /// <summary>
        /// Resets every given order, delivered or not, to SEM_STATUS with the default delivery
        /// date; changes stay in memory.
        /// </summary>
        public static void desfazerProdutosEntregues(List<MovimentoProdutoEncomenda> listMovProdutoEncomendado)
        {
            foreach (var movProdutoEncomenda in listMovProdutoEncomendado)
                desfazerEntregaOrEncomenda(movProdutoEncomenda);
        }

        /// <summary>
        /// Shared reset for undoing a delivery or an order: Situacao returns to SEM_STATUS, the
        /// value list() searches for, and DataEntrega goes back to the default date.
        /// </summary>
        private static void desfazerEntregaOrEncomenda(MovimentoProdutoEncomenda movProdutoEncomenda)
        {
            movProdutoEncomenda.Situacao = SituacaoEncomendaEnumerator.SEM_STATUS.toInt();
            movProdutoEncomenda.DataEntrega = Tool.getDefaultDateTime();
        }

        /// <summary>
        /// Takes each line off the caller's list of ordered lines, so saveProdutosEncomendadosList
        /// given that list won't save its order, and resets the order's delivery state. The first
        /// list is changed in place; Remove uses the element's equality, and when an item isn't
        /// found the reset still runs.
        /// </summary>
        public static void desfazerEncomenda(List<Movimento_Produto> listMovProdutoEncomendados, List<Movimento_Produto> produtosParaDesfazerEncomenda)
        {
            foreach (var movProdutoEncomendado in produtosParaDesfazerEncomenda)
            {
                listMovProdutoEncomendados.Remove(movProdutoEncomendado);
                desfazerEntregaOrEncomenda(movProdutoEncomendado.MovimentoProdutoEncomenda);
            }
        }

        /// <summary>
        /// Returns the movement's orders whose Status is NORMAL, so soft-removed ones never come
        /// back; orders with Situacao CANCELADO are still included.
        /// </summary>
        public static List<MovimentoProdutoEncomenda> listByMovimento(Guid movimentoIde)
        {
            var db = new DAL.MovimentoProdutoEncomendaDAL();
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide)} AND
                          {SqlFilter.equalOnlyField(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimentoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.NORMAL.toInt())
            };
            return db.list();
        }

        /// <summary>
        /// Finds open orders for the logged-in branch: Status NORMAL, Situacao SEM_STATUS, and
        /// product and grade each inside the distinct sets taken from the given lines. The two IN
        /// lists are independent, so a row matches when its product is in one set and its grade in
        /// the other, even if no single line has that pair.
        /// </summary>
        private static List<MovimentoProdutoEncomenda> list(List<Movimento_Produto> listMovProd)
        {
            var db = new DAL.MovimentoProdutoEncomendaDAL();
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Status)} AND
                          {SqlFilter.equalOnlyField(() => db.tbl.Situacao)} AND
                          {SqlFilter.equalOnlyField(() => db.tbl.Filial)} AND
                          {SqlFilter.inForGuidOnlyField(() => db.tbl.Produto__Ide, listMovProd.Select(i => i.Produto__Ide).Distinct().ToList())} AND
                          {SqlFilter.inForGuidOnlyField(() => db.tbl.ProdutoGrade__Ide, listMovProd.Select(i => i.ProdutoGrade__Ide).Distinct().ToList())}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.NORMAL.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.Int, SituacaoEncomendaEnumerator.SEM_STATUS.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, Login.get.Filial.Codigo)
            };
            return db.list();
        }

        /// <summary>
        /// An empty line list returns an empty result without querying, which also keeps list()
        /// from building empty IN lists. Open orders are grouped by product and grade: each new
        /// pair opens a group whose code, ids and name come from the matching input line, and later
        /// orders for that pair are appended. Three orders for one product and grade plus one for
        /// another give two groups, the first holding three orders.
        /// </summary>
        public static List<ProdutoEncomendadoPorClientes> listProdutosEncomendadosToEntrada(List<Movimento_Produto> listProduto)
        {
            var listMovProdutoEncomenda = listProduto.isEmpty() ? new List<MovimentoProdutoEncomenda>() : list(listProduto);
            var listEncomendaPorCliente = new List<ProdutoEncomendadoPorClientes>();
            
            foreach (var movProdutoEncomenda in listMovProdutoEncomenda)
            {
                var encomendaPorCliente = listEncomendaPorCliente.FirstOrDefault(i => i.Produto__Ide.Equals(movProdutoEncomenda.Produto__Ide) && i.ProdutoGrade__Ide.Equals(movProdutoEncomenda.ProdutoGrade__Ide));
                // The lookup uses the product and grade pair and takes the first matching line,
                // whose quantity mask is copied onto the order.
                var produto = listProduto.FirstOrDefault(i => i.Produto__Ide.Equals(movProdutoEncomenda.Produto__Ide) && i.ProdutoGrade__Ide.Equals(movProdutoEncomenda.ProdutoGrade__Ide));
                movProdutoEncomenda.maskQtde = produto.Produto.getMaskQtde;
                
                if (encomendaPorCliente == null)
                {
                    encomendaPorCliente = new ProdutoEncomendadoPorClientes();
                    encomendaPorCliente.Codigo = produto.Produto.getCodigo_PadraoFilial;
                    encomendaPorCliente.Produto__Ide = produto.Produto__Ide;
                    encomendaPorCliente.ProdutoGrade__Ide = produto.ProdutoGrade__Ide;
                    encomendaPorCliente.Nome = produto.getNomeWithDimensao;
                    encomendaPorCliente.MovimentoProdutoEncomenda.Add(movProdutoEncomenda);
                    listEncomendaPorCliente.Add(encomendaPorCliente);
                }
                else                
                    encomendaPorCliente.MovimentoProdutoEncomenda.Add(movProdutoEncomenda);                
            }
            
            // Groups come back sorted by the product name with dimension, not in query order.
            var listOrdenada = listEncomendaPorCliente.OrderBy(i => i.Nome).ToList();
            return listOrdenada;
        }

        /// <summary>
        /// Builds one group from a line and a single order and copies the line's quantity mask onto
        /// the order, the same steps listProdutosEncomendadosToEntrada performs inline.
        /// </summary>
        private static ProdutoEncomendadoPorClientes createEncomendaPorCliente(Movimento_Produto mp, MovimentoProdutoEncomenda movProdutoEncomenda)
        {
            var encomendaPorCliente = new ProdutoEncomendadoPorClientes();
            encomendaPorCliente.Codigo = mp.Produto.getCodigo_PadraoFilial;
            encomendaPorCliente.Produto__Ide = mp.Produto__Ide;
            encomendaPorCliente.ProdutoGrade__Ide = mp.ProdutoGrade__Ide;
            encomendaPorCliente.Nome = mp.getNomeWithDimensao;
            encomendaPorCliente.MovimentoProdutoEncomenda.Add(movProdutoEncomenda);
            movProdutoEncomenda.maskQtde = mp.Produto.getMaskQtde;
            return encomendaPorCliente;            
        }


        /* Exibe os movimentos de acordo com a situação da encomenda.        
         * 1 = Aberta  
         * 2 = Entregue  
         * 3 = Cancelado*/
        public static List<BuscaMovimentoViewModel> listMovimentosByEncomenda(string orderby, int skip, int take, DateRangeVr dataPrevisaoEntregaOrMovimento, int filial, int situacaoEncomenda, 
                                                                              int tipoData, Guid cliente = new Guid(), int sequencia = 0, Guid vendedor = new Guid(), int efetivacao = 0)
        {            
            // Builds a grouped, paged search returning one row per movement, with movement,
            // customer and seller data and the earliest expected delivery date among its matching
            // orders. The orders table is left-joined, but its Status and Situacao are tested in
            // the where clause, so movements without a matching order row drop out, and the IN
            // list leaves cancelled orders out.
            var db = new DAL.MovimentoDAL();
            db.select = $@"{SqlField.get(() => db.tbl.Ide)}, 
                           {SqlField.get(() => db.tbl.Sequencia)}, 
                           {SqlField.get(() => db.tbl.Filial__Codigo)},
                           {SqlField.get(() => db.tbl.Data)}, 
                           {SqlField.get(() => db.tbl.Cli_ForDR.Ide)}, 
                           {SqlField.get(() => db.tbl.Cli_ForDR.Nome)},
                           {SqlFunction.getMinimo(() => db.tbl.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega)} AS {SqlField.asTableAndField(() => db.tbl.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega)},
                           {SqlField.get(() => db.tbl.Cli_ForDR.Cidade)},
                           {SqlField.get(() => db.tbl.VendedorDR.Nome)}";
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoProdutoEncomendaDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.MovimentoProdutoEncomendaDR.Movimento__Ide, "")}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.VendedorDR.TABLE_ALIAS, () => db.tbl.Vendedor__Ide, () => db.tbl.VendedorDR.Ide, "")}";
            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoProdutoEncomendaDR.Status)} AND
                          {SqlFilter.inForIntOnlyField(() => db.tbl.MovimentoProdutoEncomendaDR.Situacao, new List<int>(){ SituacaoEncomendaEnumerator.ENTREGUE.toInt(), SituacaoEncomendaEnumerator.SEM_STATUS.toInt() })}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.REMOVIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoEncomendaDR.Status), SqlDbType.Int, Registro.Status.REMOVIDO.toInt())
            };

            // Each optional filter appends an AND clause and its parameter only when its value is
            // set: filial and sequencia when non-zero, cliente and vendedor when not the empty
            // Guid, situacaoEncomenda when non-zero, where it narrows the Situacao IN list to one
            // value.
            if (filial.isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Filial__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial));
            }

            if (cliente.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente));
            }

            if (sequencia.isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), SqlDbType.Int, sequencia));
            }
            
            if (situacaoEncomenda.isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.MovimentoProdutoEncomendaDR.Situacao)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoEncomendaDR.Situacao), SqlDbType.Int, situacaoEncomenda));
            }

            // A tipoData of zero filters the orders' expected delivery date; any other value
            // filters the movement date. One bound alone gives an open-ended range, and no bound
            // adds no date filter.
            if(tipoData.isZero())
            {
                if (dataPrevisaoEntregaOrMovimento.StartDate.isNotDefaultDate() && dataPrevisaoEntregaOrMovimento.EndDate.isNotDefaultDate())
                {
                    // Expected delivery bounds are passed as given, time of day included; the
                    // between parameters take the "IN" and "FN" suffixes for start and end.
                    db.where += $" AND ({SqlFilter.between(() => db.tbl.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega, "IN"), SqlDbType.DateTime, dataPrevisaoEntregaOrMovimento.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega, "FN"), SqlDbType.DateTime, dataPrevisaoEntregaOrMovimento.EndDate));
                }
                else if (dataPrevisaoEntregaOrMovimento.StartDate.isNotDefaultDate())
                {
                    db.where += $" AND ({SqlFilter.greaterEqual(() => db.tbl.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega), SqlDbType.DateTime, dataPrevisaoEntregaOrMovimento.StartDate));
                }
                else if (dataPrevisaoEntregaOrMovimento.EndDate.isNotDefaultDate())
                {
                    db.where += $" AND ({SqlFilter.lessEqual(() => db.tbl.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega), SqlDbType.DateTime, dataPrevisaoEntregaOrMovimento.EndDate));
                }
            }
            else
            {
                // Movement date bounds are widened to whole days: the start is cut to midnight and
                // the end moved to the end of its day, so a start at 14:30 still includes that
                // morning and movements made late on the end day are kept.
                if (dataPrevisaoEntregaOrMovimento.StartDate.isNotDefaultDate() && dataPrevisaoEntregaOrMovimento.EndDate.isNotDefaultDate())
                {
                    db.where += $" AND ({SqlFilter.between(() => db.tbl.Data)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, dataPrevisaoEntregaOrMovimento.StartDate.Date));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, dataPrevisaoEntregaOrMovimento.EndDate.endOfDay()));
                }
                else if (dataPrevisaoEntregaOrMovimento.StartDate.isNotDefaultDate())
                {
                    db.where += $" AND ({SqlFilter.greaterEqual(() => db.tbl.Data)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.DateTime, dataPrevisaoEntregaOrMovimento.StartDate.Date));
                }
                else if (dataPrevisaoEntregaOrMovimento.EndDate.isNotDefaultDate())
                {
                    db.where += $" AND ({SqlFilter.lessEqual(() => db.tbl.Data)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.DateTime, dataPrevisaoEntregaOrMovimento.EndDate.endOfDay()));
                }
            }
            
            if (vendedor.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Vendedor__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vendedor__Ide), SqlDbType.UniqueIdentifier, vendedor));
            }

            // EMBALADOS adds no effectivation filter. DESEFETIVADOS keeps only movements with
            // Desefetivado true; any other value requires Desefetivado false, with Efetivado true
            // for APENAS_EMBALADOS and false otherwise.
            if(efetivacao.isNotEquals(TIPO_BUSCA_MOVIMENTO.EMBALADOS.toInt()))
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Desefetivado)}";

                if (efetivacao.Equals(TIPO_BUSCA_MOVIMENTO.DESEFETIVADOS.toInt()))
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, true));
                else
                {
                    db.where += $" AND {SqlFilter.equal(() => db.tbl.Efetivado)}";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, efetivacao.Equals(TIPO_BUSCA_MOVIMENTO.APENAS_EMBALADOS.toInt())));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, false));
                }
            }
            
            // Groups by every selected column except the aggregated expected date, so the order
            // join collapses to one row per movement and the minimum picks its earliest expected
            // date.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.Ide)},
                             {SqlField.tableAndField(() => db.tbl.Sequencia)},
                             {SqlField.tableAndField(() => db.tbl.Filial__Codigo)},
                             {SqlField.tableAndField(() => db.tbl.Data)},
                             {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Ide)},
                             {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Nome)},
                             {SqlField.tableAndField(() => db.tbl.Cli_ForDR.Cidade)},
                             {SqlField.tableAndField(() => db.tbl.VendedorDR.Nome)}";
            // An empty orderby falls back to descending Sequencia, highest sequence first; skip
            // and take then page that ordering.
            db.orderby = orderby.isNotEmpty() ? orderby : SqlOrderBy.descending(() => db.tbl.Sequencia) ?? "";
            db.skip = skip;
            db.take = take;

            // Runs the query and maps each row into BuscaMovimentoViewModel through the table's
            // index builder and fill delegate for this search.
            return db.listJoinGroupOrderByPaginationFill<BuscaMovimentoViewModel>(db.tbl.buildIndexBuscarMovimentoEncomenda, db.tbl.fillJoinBuscarMovimentoEncomenda);
        }

    }
}
