/*
 * Applies business rules and runs queries for price tables (TabelaPreco): validation, upsert,
 * deletion, cloning, many filtered listings, and recalculating a calculated table from its base
 * table. Each query builds a new TabelaPrecoDAL, sets a where string from SqlFilter helpers, and
 * fills a matching SqlParameter list whose names come from SqlFilter.get; most queries also
 * exclude rows whose Status is Excluido. Writes go through save, which runs isValid and then
 * updates or inserts depending on valExists. saveTransaction, del and cloneTabelaPrecoTransaction
 * wrap their work in DbHelper.instance transactions that roll back and rethrow on any exception.
 * Session state such as sync flags and default table ids is read from Login.get and is not kept in
 * the class.
 */
using DALCore.DataRecords;
using DAL;
using DAL.DataRecords;
using DALCore;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators.EstoqueEnumerators;
using Entity.Models.View.ProdutoPrecoViewModels;
using Util;
using Util.Enumerators;
using Util.Extensions;
using Util.Exceptions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DAL.Repositorys;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Entity.Models;
using BLL.Configs;
using static Util.Enumerators.Registro;
using TabelaPrecoEnumerators = Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators;

namespace BLL
{
    /// <summary>
    /// Every member is static except getPrecoFromTabelaCalculada, which needs an instance to be
    /// called.
    /// </summary>
    public class TabelaPrecoBLL
    {
        /// <summary>
        /// Throws ExceptionFP at the first rule the table breaks, in the order written. Two of the
        /// checks query the database (validNomeExiste and hasTabelaBase) and compare against
        /// obj.Ide, so the Ide should already be set; save does this by generating it before
        /// calling here.
        /// </summary>
        public static void isValid(TabelaPreco obj)
        {
            if (string.IsNullOrWhiteSpace(obj.Nome))
                throw new ExceptionFP("Nome é obrigatório");

            // The duplicate-name check is skipped when the table is marked Excluido, so the soft
            // delete in del can save a table even if another table now uses its name.
            if (!obj.Status.Equals(Status.Excluido.toInt()) && validNomeExiste(obj))
                throw new ExceptionFP("Nome já existe, escolha um nome diferente");

            // A custo médio table must also be a cost table. For example, CustoMedio = true with
            // Custo = false is rejected.
            if (obj.CustoMedio && !obj.Custo)
                throw new ExceptionFP("A tabela de custo médio não está marcada como custo.");

            // The only custo médio table that cannot be made inactive is the one whose Ide equals
            // the session's TabelaPrecoCustoMedioPadrao__Ide. Other custo médio tables may be
            // inactivated.
            if (obj.CustoMedio && obj.Inativo && obj.Ide.Equals(Login.get.TabelaPrecoCustoMedioPadrao__Ide))
                throw new ExceptionFP("Não é possível inativar. Está configurada como tabela de custo médio padrão da filial.");

            // A calculated table needs both a calculation type other than Nenhum and a base table.
            // These two checks apply only when isTabelaCalculada holds.
            if (obj.isTabelaCalculada() && obj.TipoCalculo.Equals(TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator.Nenhum.toInt()))
                throw new ExceptionFP("Tipo cálculo é obrigatório");

            if (obj.isTabelaCalculada() && obj.TabelaBase__Ide.isEmpty())
                throw new ExceptionFP("Tabela de preço base é obrigatória.");

            if (obj.MargemPadrao.isLessThanZero())
                throw new ExceptionFP("Margem não pode ser negativa");

            // Every table, simple or calculated, must have a mode other than Nenhum.
            if (obj.ModoTabela.Equals(TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Nenhum.toInt()))
                throw new ExceptionFP("Modo tabela obrigatório");

            // Blocks making a table inactive while an active, non-deleted calculated table uses it
            // as its base (see hasTabelaBase). The check runs only when isTabelaPadrao holds.
            if (obj.Inativo && obj.isTabelaPadrao() && hasTabelaBase(obj.Ide))
                throw new ExceptionFP("Não pode inativar tabela base de calculada");
        }
        /// <summary>
        /// Checks by Ide alone, with no Status filter. A soft-deleted row still counts, so save
        /// updates it in place instead of inserting another row with the same Ide.
        /// </summary>
        public static bool valExists(TabelaPreco obj)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Ide, null) + "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.exists();
        }
        /// <summary>
        /// Runs each reference check in order and throws at the first one found: product prices,
        /// stock movements, the configured default cost table, the session's default custo médio
        /// table, the iFood bridge default table, and any table that names this one as its base.
        /// del calls it before its transaction begins.
        /// </summary>
        static void validDelete(Guid tabelaIde)
        {
            if (ProdutoPrecoBLL.valExistsByTabela(tabelaIde))
                throw new ExceptionFP("Não é possível excluir esta tabela. Ela está relacionada a um ou mais produtos.");

            if (Movimento_ProdutoBLL.valExisteMovProdutoByTabelaPreco(tabelaIde))
                throw new ExceptionFP("Não é possível excluir esta tabela. Ela está relacionada a um ou mais movimentos.");

            if (ConfiguracaoBLL.IsTabelaPadrao(tabelaIde))
                throw new ExceptionFP("Não é possível excluir esta tabela. Ela está configurada como tabela de custo padrão.");

            if (tabelaIde.Equals(Login.get.TabelaPrecoCustoMedioPadrao__Ide))
                throw new ExceptionFP("Não é possível excluir esta tabela. Ela está configurada como tabela de custo médio padrão da filial.");

            if (Bridge_ConfigBLL.isTabelaPadraoIfood(tabelaIde))
                throw new ExceptionFP("Não é possível excluir esta tabela. Ela está configurada como tabela de custo padrão no iFood.");

            if (valExistsByTabelaBase(tabelaIde))
                throw new ExceptionFP("Tabela está associada com base em outra calculada");
        }
        /// <summary>
        /// Returns true when a different, non-deleted table (Ide not equal) has exactly this Nome.
        /// Excluding the table's own Ide lets a table be re-saved under its current name without
        /// colliding with itself.
        /// </summary>
        public static bool validNomeExiste(TabelaPreco obj)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Ide) + $" AND " +
                       SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status) + $" AND " +
                       SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Nome);
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Nome), SqlDbType.VarChar, obj.Nome.ToString()),
            };
            return db.exists();
        }
        /// <summary>
        /// Upserts one table after validation, with no transaction or permission check of its own.
        /// saveTransaction adds both of these around it.
        /// </summary>
        public static void save(TabelaPreco obj)
        {
            // The Ide is generated before isValid so that the Ide exclusion in validNomeExiste and
            // the existence test in valExists have a real value to compare. A new table arrives at
            // valExists with a fresh Guid and is therefore inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            isValid(obj);

            // During bridge sync the incoming DataAlteracao and SaveWeb values are kept. A local
            // save stamps the current time and sets SaveWeb to false.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            // For a calculated table using MarkupPadrao, MargemPadrao is stored as zero whatever
            // was entered. This happens after isValid, so the negative-margin rule was checked
            // against the value as entered.
            if (obj.isTabelaCalculada() && obj.TipoCalculo.Equals(TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator.MarkupPadrao.toInt()))
                obj.MargemPadrao = decimal.Zero;

            TabelaPrecoDAL db = new TabelaPrecoDAL();

            if (valExists(obj))
                db.update(obj);
            else
                db.insert(obj);
        }
        public static void saveTransaction(TabelaPreco obj)
        {
            try
            {
                // The transaction begins before the permission check and the log write. A failure
                // in either of them, or in save, therefore reaches the Rollback below and is
                // rethrown unchanged.
                DbHelper.instance.BeginTransaction();
                PermissionValidatorBLL.valPermissao(Tela.Tabela_Preco, TipoPermissionEnumerator.Gravar);
                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Tabela_Preco.logGravou(codigo: obj.Nome), Tela.Tabela_Preco);
                save(obj);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
        /// <summary>
        /// Deletes a table by Ide. validDelete and the Apagar permission check run before
        /// BeginTransaction, so only the log write and the removal itself are inside the
        /// transaction.
        /// </summary>
        public static void del(Guid ide)
        {
            try
            {
                TabelaPrecoDAL db = new TabelaPrecoDAL();

                validDelete(ide);

                PermissionValidatorBLL.valPermissao(Tela.Tabela_Preco, TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Tabela_Preco.logApagou(codigo: ide.ToString()), Tela.Tabela_Preco);
                // With the bridge off, the row is removed physically. With it on, the table is
                // loaded, marked Excluido, and passed through save, so the usual stamping and
                // validation apply; validation skips the name check because the status is
                // Excluido.
                if (!Login.get.BridgeOn)
                {
                    db.where = $"({SqlFilter.equalOnlyField<TabelaPrecoDR>(p => db.tbl.Ide)})";
                    db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide), };
                    db.del();
                }
                else
                {
                    var tabela = @get(ide);
                    tabela.Status = Status.Excluido.toInt();
                    save(tabela);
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
        /// Returns true when any non-deleted table names tabelaIde as its TabelaBase__Ide. Unlike
        /// hasTabelaBase it ignores ModoTabela and Inativo, so inactive or non-calculated tables
        /// that refer to it also block deletion.
        /// </summary>
        public static bool valExistsByTabelaBase(Guid tabelaIde)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = $@"({SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.TabelaBase__Ide)}) AND
                          ({SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status)})";
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.TabelaBase__Ide), SqlDbType.UniqueIdentifier, tabelaIde),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt())
            };
            return db.exists();
        }
        /// <summary>
        /// Resolves the name through get(string), which excludes deleted tables, and deletes the
        /// Ide it finds.
        /// </summary>
        public static void del(string nomeTabela)
        {
            del(@get(nomeTabela).Ide);
        }
        /// <summary>
        /// Fetches a non-deleted table by Ide. getAndValidTabelaPadrao treats an empty Ide in the
        /// result as "not found".
        /// </summary>
        public static TabelaPreco @get(Guid ide)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = $"({SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Ide)}) AND ({SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status)})";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                                                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };
            return db.get();
        }
        /// <summary>
        /// Looks up by IdMercos with no Status filter, so a soft-deleted table can be returned.
        /// cloneTabelaPrecoTransaction resets IdMercos to 0, so a clone never matches its source's
        /// id here.
        /// </summary>
        public static TabelaPreco getByIdMercos(int id)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.IdMercos) + "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.IdMercos), SqlDbType.Int, id) };
            return db.get();
        }
        /// <summary>
        /// Reads the Tabela_Padrao_Custo id from Tabela_Preco_ConfigBLL.get() and loads it with
        /// get(Guid). A configured table that has been deleted is therefore not returned.
        /// </summary>
        public static TabelaPreco getTabela_Padrao_Custo()
        {
            return @get(Tabela_Preco_ConfigBLL.get().Tabela_Padrao_Custo);
        }
        /// <summary>
        /// Matches the name with upperEqual, whereas validNomeExiste uses equal. Deleted tables are
        /// excluded.
        /// </summary>
        public static TabelaPreco @get(string nome)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = $"({SqlFilter.upperEqual<TabelaPrecoDR>(p => db.tbl.Nome)}) AND ({SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status)})";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Nome), SqlDbType.VarChar, nome),
                                                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };
            return db.get();
        }
        /// <summary>
        /// Wraps get(Guid) and turns a not-found result (empty Ide) into an ExceptionFP, so callers
        /// never receive an empty table.
        /// </summary>
        public static TabelaPreco getAndValidTabelaPadrao(Guid ide)
        {
            var tabelaPreco = @get(ide);

            if (tabelaPreco.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar a tabela de preço selecionada.");

            return tabelaPreco;
        }
        /// <summary>
        /// Derives a product's price in a calculated table from its price in the base table.
        /// MarkupPorCusto applies MargemPadrao as a markup through calcPrecoByMarkup, and
        /// DescontoPorCusto applies it as a percentage discount through applyDescontoPerc. Both
        /// pass the product's Qtde_Decimal and custom rounding. Any other TipoCalculo, MarkupPadrao
        /// included, falls through to zero, so a zero result can also mean the type is not handled
        /// here.
        /// </summary>
        public decimal getPrecoFromTabelaCalculada(TabelaPreco tabelaCalculada, Entity.ProdutoPreco produtoPrecoBase)
        {
            if (tabelaCalculada.TipoCalculo.Equals(TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator.MarkupPorCusto.toInt()))
                return produtoPrecoBase.Preco.calcPrecoByMarkup(tabelaCalculada.MargemPadrao, produtoPrecoBase.Produto.Qtde_Decimal, TipoArredondamento.Customizado);

            else if (tabelaCalculada.TipoCalculo.Equals(TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator.DescontoPorCusto.toInt()))
                return produtoPrecoBase.Preco.applyDescontoPerc(tabelaCalculada.MargemPadrao, produtoPrecoBase.Produto.Qtde_Decimal, TipoArredondamento.Customizado);

            return decimal.Zero;
        }
        /// <summary>
        /// Returns a page of non-deleted tables filtered by Nome. An empty order_by sorts by Nome
        /// ascending, and skip and take are passed to the DAL for paging.
        /// </summary>
        public static List<TabelaPreco> list(string search_criteria, string order_by = "", int skip = 0, int take = 0)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.skip = skip;
            db.take = take;
            db.where = $"({SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status)})";
            db.orderby = (!string.IsNullOrEmpty(order_by) ? order_by : SqlOrderBy.ascending<TabelaPrecoDR>(p => db.tbl.Nome)) + "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };

            if (!string.IsNullOrEmpty(search_criteria))
            {
                // search_criteria is known to be non-empty at this point, so Substring(0, 1) is
                // valid. A leading '*' switches to multi-term search: the rest is uppercased and
                // split on '*', so '*ab*cd' gives ['AB','CD'] for likeAll, and a lone '*' gives
                // one empty term. Any other text is a prefix: 'Var' is bound as 'Var%'.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    var list_param = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $" AND " + SqlFilter.likeAll<TabelaPrecoDR>(p => db.tbl.Nome, list_param, treatSpecialCharacters: true);
                }
                else
                {
                    db.where += $" AND " + SqlFilter.like<TabelaPrecoDR>(p => db.tbl.Nome, null, null, "", true);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            return db.listOrderByPagination();
        }
        /// <summary>
        /// Each flag adds a filter only when it is false. mostrarCusto false keeps Custo = false,
        /// mostrarCustoMedio false keeps CustoMedio = false, listarInativos false drops inactive
        /// tables, and mostrarCalculadas false keeps only Simples mode. A true flag adds nothing,
        /// so mostrarCusto = true returns cost and sale tables together.
        /// </summary>
        public static List<TabelaPreco> listAll(bool mostrarCusto = false, bool listarInativos = false, bool mostrarCustoMedio = true, bool mostrarCalculadas = true)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status) + "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };

            if (!mostrarCusto)
            {
                db.where += " AND " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Custo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Custo), SqlDbType.Bit, mostrarCusto));
            }

            if (!mostrarCustoMedio)
            {
                db.where += " AND " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.CustoMedio);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.CustoMedio), SqlDbType.Bit, mostrarCustoMedio));
            }

            if (!listarInativos)
            {
                db.where += " AND " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, true));
            }

            if(!mostrarCalculadas)
            {
                db.where += " AND " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.ModoTabela);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.ModoTabela), SqlDbType.Int, TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Simples.toInt()));
            }

            // Sorting on the Custo bit first lists sale tables (0) before cost tables (1), each
            // group then ordered by name.
            db.orderby = SqlOrderBy.ascending<TabelaPrecoDR>(p => db.tbl.Custo) + @",
                            " + SqlOrderBy.ascending<TabelaPrecoDR>(p => db.tbl.Nome);
            return db.listOrderBy();
        }
        /// <summary>
        /// Applies the same search rules as list and the same cost and inactive flags as listAll,
        /// but selects only six columns. Each row is mapped through fillForWeb into the web search
        /// view model, and skip and take come from the input model.
        /// </summary>
        public static List<ApiWs.ViewModel.TabelaPrecoDataWebSearchViewModel> listForMobile(ApiWs.InputModel.TabelaPrecoWebSearchInputModel inputModel)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.select = $@"
                {SqlField.get<TabelaPrecoDR>(p => db.tbl.Ide)},
                {SqlField.get<TabelaPrecoDR>(p => db.tbl.Nome)},
                {SqlField.get<TabelaPrecoDR>(p => db.tbl.Custo)},
                {SqlField.get<TabelaPrecoDR>(p => db.tbl.Inativo)},
                {SqlField.get<TabelaPrecoDR>(p => db.tbl.MargemPadrao)},
                {SqlField.get<TabelaPrecoDR>(p => db.tbl.CustoMedio)}";
            db.where = SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status) + "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };

            // FilterDescricao is checked as non-empty before Substring(0, 1). A value of just '*'
            // therefore gives a single empty term for likeAll.
            if (inputModel.FilterDescricao.isNotEmpty())
            {
                if (inputModel.FilterDescricao.Substring(0, 1).Equals("*"))
                {
                    var list_param = inputModel.FilterDescricao.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $" AND (" + SqlFilter.likeAll<TabelaPrecoDR>(p => db.tbl.Nome, list_param, treatSpecialCharacters: true) + ")";
                }
                else
                {
                    db.where += $" AND (" + SqlFilter.like<TabelaPrecoDR>(p => db.tbl.Nome, null, null, "", false) +")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Nome), SqlDbType.VarChar, inputModel.FilterDescricao + "%"));
                }
            }

            if (!inputModel.MostrarCusto)
            {
                db.where += " AND " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Custo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Custo), SqlDbType.Bit, inputModel.MostrarCusto));
            }

            if (!inputModel.FilterInativo)
            {
                db.where += " AND " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, true));
            }

            db.orderby = SqlOrderBy.ascending<TabelaPrecoDR>(p => db.tbl.Nome) + "";
            db.skip = inputModel.Skip;
            db.take = inputModel.Take;

            return db.listOrderByPagination(dr => db.tbl.buildIndexForWeb(dr), (dr) => fillForWeb(db.tbl, dr));
        }
        /// <summary>
        /// Reads exactly the columns named in listForMobile's select, so a property added here
        /// needs its column added there, and the reverse.
        /// </summary>
        static ApiWs.ViewModel.TabelaPrecoDataWebSearchViewModel fillForWeb(TabelaPrecoDR tbl, SqlDataReader dr)
        {
            return new ApiWs.ViewModel.TabelaPrecoDataWebSearchViewModel
            {
                Ide = dr.toGuid(tbl.Ide),
                Nome = dr.toString(tbl.Nome),
                Custo = dr.toBool(tbl.Custo),
                Inativo = dr.toBool(tbl.Inativo),
                MargemPadrao = dr.toDecimal(tbl.MargemPadrao),
                CustoMedio = dr.toBool(tbl.CustoMedio),
            };
        }
        /// <summary>
        /// Lists active, non-deleted tables that a given employee may use. A non-superuser is
        /// limited to the Ides from TabelasIdeOnlyAtivo only when that list is non-empty; an empty
        /// list leaves them unrestricted, as for a superuser.
        /// </summary>
        public static List<TabelaPreco> listOnlyTabelaPermitida(bool mostrarCusto, Funcionario funcionario)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status) + @" AND
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Inativo);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()),
                                                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, true) };

            if (!mostrarCusto)
            {
                db.where += " AND " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Custo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Custo), SqlDbType.Bit, mostrarCusto));
            }

            if (!funcionario.Permissao_Grupo.Superusuario && funcionario.Permissao_Grupo.TabelasIdeOnlyAtivo().isNotEmpty())
            {
                // The permitted Ides are put into the filter by inForGuid, and no SqlParameter is
                // added for them.
                db.where += " AND " + SqlFilter.inForGuid<TabelaPrecoDR>(p => db.tbl.Ide, funcionario.Permissao_Grupo.TabelasIdeOnlyAtivo());
            }

            db.orderby = SqlOrderBy.ascending<TabelaPrecoDR>(p => db.tbl.Custo) + @",
                            " + SqlOrderBy.ascending<TabelaPrecoDR>(p => db.tbl.Nome);
            return db.listOrderBy();
        }
        /// <summary>
        /// Todas adds no Custo filter. Any other value filters Custo to whether the value is Custo,
        /// so a non-Custo type lists only sale tables. Inactive and deleted tables are always
        /// excluded.
        /// </summary>
        public static List<TabelaPreco> listAll(TabelaPreco.TipoTabela tipoTabela)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status) + @" AND 
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Inativo);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()),
                                                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, true) };

            if (!tipoTabela.Equals(TabelaPreco.TipoTabela.Todas))
            {
                db.where += " AND " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Custo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Custo), SqlDbType.Bit, tipoTabela.Equals(TabelaPreco.TipoTabela.Custo)));
            }

            db.orderby = SqlOrderBy.ascending<TabelaPrecoDR>(p => db.tbl.Custo) + @",
                            " + SqlOrderBy.ascending<TabelaPrecoDR>(p => db.tbl.Nome);
            return db.listOrderBy();
        }
        /// <summary>
        /// Filters ModoTabela only for Simples or Calculada. Any other value, such as the Nenhum
        /// passed by listTabelasComboBox, leaves mode unfiltered. Inactive and deleted tables are
        /// always excluded, and cost and custo médio tables are excluded unless their flags are
        /// true.
        /// </summary>
        public static List<TabelaPreco> listByModoTabela(TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator modoTabela = TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Simples,
                                                         bool mostrarCusto = false, bool mostrarCustoMedio = false)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status) + @" AND 
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Inativo);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()),
                                                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, true) };

            if (modoTabela.Equals(TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Simples))
            {
                db.where += " AND " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.ModoTabela);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.ModoTabela), SqlDbType.Int, modoTabela.toInt()));
            }
            else if (modoTabela.Equals(TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Calculada))
            {
                db.where += " AND " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.ModoTabela);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.ModoTabela), SqlDbType.Int, modoTabela.toInt()));
            }

            if (!mostrarCusto)
            {
                db.where += " AND " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Custo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Custo), SqlDbType.Bit, mostrarCusto));
            }

            if (!mostrarCustoMedio)
            {
                db.where += " AND " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.CustoMedio);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.CustoMedio), SqlDbType.Bit, mostrarCustoMedio));
            }

            db.orderby = SqlOrderBy.ascending<TabelaPrecoDR>(p => db.tbl.Nome);
            return db.listOrderBy();
        }
        /// <summary>
        /// Returns cost tables whose CustoMedio equals filterCustoMedio. With false (the default)
        /// the result is plain cost tables; with true it is only custo médio tables. The result is
        /// not ordered.
        /// </summary>
        public static List<TabelaPreco> listCustosAndCustoMedio(bool listarInativos = false, bool filterCustoMedio = false)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Custo) + $@" AND 
                          " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.CustoMedio) + $@" AND
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status);
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Custo), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.CustoMedio), SqlDbType.Bit, filterCustoMedio),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt())
            };

            if (!listarInativos)
            {
                db.where += " AND " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, true));
            }

            return db.list();
        }
        /// <summary>
        /// Returns every non-deleted cost table whatever its CustoMedio value. Inactive tables are
        /// included only when listarInativos is true.
        /// </summary>
        public static List<TabelaPreco> listCustos(bool listarInativos = false)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Custo) + $@" AND 
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Custo), SqlDbType.Bit, true),
                                                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status),SqlDbType.Int,Status.Excluido.toInt()) };

            if (!listarInativos)
            {
                db.where += " AND " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, true));
            }

            return db.list();
        }
        /// <summary>
        /// Uses the same filter as listCustos, but db.field selects only Ide, so listField returns
        /// just the ids.
        /// </summary>
        public static List<Guid> listIdesCusto(bool listarInativos = false)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.field = SqlField.get<TabelaPrecoDR>(p => db.tbl.Ide) + "";
            db.where = SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Custo) + $@" AND 
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Custo), SqlDbType.Bit, true),
                                                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status),SqlDbType.Int,Status.Excluido.toInt()) };

            if (!listarInativos)
            {
                db.where += " AND " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, true));
            }

            return db.listField();
        }
        /// <summary>
        /// An empty input returns an empty list without querying. The ids are written into the
        /// filter by inForGuid, so only Status is bound as a parameter.
        /// </summary>
        public static List<TabelaPreco> listTabelaPrecoByIdes(IEnumerable<Guid> ideCest)
        {
            if (!ideCest.Any())
                return new List<TabelaPreco>();

            var db = new TabelaPrecoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideCest.ToList()) + $@" AND 
                            " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };
            return db.list();
        }

        /// <summary>
        /// Returns true only when exactly one active, non-deleted sale (non-cost) table exists. A
        /// count of zero, or of two or more, gives false.
        /// </summary>
        public static bool valTabelaPrecoVendaUnico()
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Custo) + $@" AND
                          " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Inativo) + $@" AND
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status);
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Custo), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status),SqlDbType.Int,Status.Excluido.toInt())
            };
            return db.count().Equals(1);
        }
        /// <summary>
        /// Narrows the given ids to those of active, non-deleted tables; ids not found or inactive
        /// are dropped. An empty input returns an empty list without querying.
        /// </summary>
        public static List<Guid> listTabelaPrecoIdeAtivaByIde(List<Guid> ides)
        {
            if (ides.isEmpty())
                return new List<Guid>();

            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.field = SqlField.onlyField<TabelaPrecoDR>(p => db.tbl.Ide) + "";
            db.where = SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Inativo) + $@" AND
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status) + $@" AND
                          " + SqlFilter.inForGuid<TabelaPrecoDR>(p => db.tbl.Ide, ides);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, false),
                                                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt()) };
            return db.listField();
        }
        /// <summary>
        /// Builds combo items for active, non-deleted sale tables of every mode: Nenhum disables
        /// the mode filter, and the defaults exclude cost and custo médio tables. Each item shows
        /// the name and carries the Ide string in Tag.
        /// </summary>
        public static ComboBoxEditItem[] listTabelasComboBox() => listByModoTabela(TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Nenhum).Select(i => addTabelaPrecoToCombobox(i)).ToArray();
        static ComboBoxEditItem addTabelaPrecoToCombobox(TabelaPreco tabelaPreco) => new ComboBoxEditItem() { Content = tabelaPreco.Nome, Tag = tabelaPreco.Ide.ToString() };

        /// <summary>
        /// Returns the configuration entries listed by listAllFiliaisByTela for the
        /// TABELA_PRECO_CONFIG screen whose key is Tabela_Padrao_Custo.
        /// </summary>
        internal static List<Configuracao> listTabelaCustoPadrao()
        {
            return ConfiguracaoBLL.listAllFiliaisByTela("TABELA_PRECO_CONFIG").Where(i => i.Config.Equals("Tabela_Padrao_Custo")).ToList();
        }
        /// <summary>
        /// Rewrites a calculated table's product prices from a base table, page by page, saving
        /// only entries that are new or whose price changed. The base is the table's
        /// TabelaBase__Ide when set, otherwise the session's TabelaPrecoPadraoVendas; if both are
        /// empty it throws.
        /// </summary>
        public static void recalculeTabelasCalculadas(TabelaPreco tabelaPrecoCalculada)
        {
            if (tabelaPrecoCalculada.isNotTabelaCalculada())
                throw new ExceptionFP("Tabela não é do tipo calculada");

            if (Login.get.TabelaPrecoPadraoVendas.isEmpty() && tabelaPrecoCalculada.TabelaBase__Ide.isEmpty())
                throw new ExceptionFP("Tabela de preço base é obrigatória.");

            var tabelaPadraoVendas = Login.get.TabelaPrecoPadraoVendas;
            if (tabelaPrecoCalculada.TabelaBase__Ide.isNotEmpty())
                tabelaPadraoVendas = tabelaPrecoCalculada.TabelaBase__Ide;

            // Holds both the calculated and the base table ids. They are used only for the count
            // below, while each page is read from the base table alone.
            var listTabelasId = new List<Guid> { tabelaPrecoCalculada.Ide, tabelaPadraoVendas };

            CommonVr.setSplashScreenState("Aguarde contando produtos...");

            int skip = 0;
            int chunk = 10000;
            int linhaAtual = 0;

            var qtdeProdutos = ProdutoPrecoBLL.countAllNaoApagados(listTabelasId);
            // Pages hold 10000 rows, and the page count rounds up. For example, 25000 gives 2 full
            // pages plus 1, so 3 passes; 20000 gives exactly 2; and a count of 0 runs no page.
            var ultimoChunk = (qtdeProdutos % chunk).isZero() ? qtdeProdutos / chunk : (qtdeProdutos / chunk + 1);
            for (int i = 0; i < ultimoChunk; i++)
            {
                CommonVr.setSplashScreenState("Carregando produtos preço...");
                var listProdutosPrecosBase = ProdutoPrecoBLL.listProdutoPrecoBaseForRecalcularTabelaCalculada(chunk, skip, tabelaPadraoVendas);
                // skip advances by a full chunk after each read, so page i starts at i × 10000.
                skip += chunk;
                foreach (var produtoPrecoBase in listProdutosPrecosBase)
                {
                    linhaAtual++;
                    // linhaAtual counts across all pages, so the progress text reads against the
                    // overall qtdeProdutos.
                    CommonVr.setSplashScreenState($"Reajustando preço base do produto: {produtoPrecoBase.Produto__Codigo} - {produtoPrecoBase.Produto__Ide}.\nItem {linhaAtual} de {qtdeProdutos}.");

                    var produtoPrecoCalculado = ProdutoPrecoBLL.@get(produtoPrecoBase.Produto__Ide, tabelaPrecoCalculada.Ide);
                    // The previous price is captured before any seeding, so for a new entry it is
                    // the price of the empty entry that get returned.
                    decimal valorAnterior = produtoPrecoCalculado.Preco;

                    // An empty Ide means the product has no price in the calculated table yet. The
                    // new entry is seeded from the base entry's product, code, price and date
                    // before the calculation runs.
                    if (produtoPrecoCalculado.Ide.isEmpty())
                    {
                        produtoPrecoCalculado.TabelaPreco__Ide = tabelaPrecoCalculada.Ide;
                        produtoPrecoCalculado.Produto__Ide = produtoPrecoBase.Produto__Ide;
                        produtoPrecoCalculado.Produto__Codigo = produtoPrecoBase.Produto__Codigo;
                        produtoPrecoCalculado.Preco = produtoPrecoBase.Preco;
                        produtoPrecoCalculado.DataAlteracao = produtoPrecoBase.DataAlteracao;
                    }

                    produtoPrecoCalculado.TabelaPreco = tabelaPrecoCalculada;

                    ProdutoPrecoBLL.calcularProdutoPrecoTabelaCalculada(produtoPrecoCalculado, produtoPrecoBase.toProdutoPreco(), 
                                                                        produtoPrecoBase.Produto__PrecoDecimal);

                    // New entries (empty Ide) are always flagged, even when the computed price
                    // equals the seeded one. Existing entries are flagged only when their price
                    // changed.
                    produtoPrecoCalculado.PrecoAlterado = valorAnterior != produtoPrecoCalculado.Preco || produtoPrecoCalculado.Ide.isEmpty();

                    if (produtoPrecoCalculado.PrecoAlterado)
                        ProdutoPrecoBLL.saveSemRelacionado(produtoPrecoCalculado);
                }
            }
        }
        /// <summary>
        /// Returns true when an active, non-deleted calculated table uses tabelaBaseIde as its
        /// base. isValid relies on it to stop such a base from being inactivated.
        /// </summary>
        public static bool hasTabelaBase(Guid tabelaBaseIde)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.TabelaBase__Ide) + $@" AND
                          " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.ModoTabela) + $@" AND
                          " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Inativo) + $@" AND
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.TabelaBase__Ide), SqlDbType.UniqueIdentifier, tabelaBaseIde),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.ModoTabela), SqlDbType.Int, TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Calculada.toInt()),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt())
            };
            return db.exists();
        }
        /// <summary>
        /// Uses the same filter as hasTabelaBase but returns the matching tables instead of a flag.
        /// </summary>
        public static List<TabelaPreco> listTabelaCalculadaByTabelaBase(Guid tabelaBaseIde)
        {
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.TabelaBase__Ide) + $@" AND
                          " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.ModoTabela) + $@" AND
                          " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Inativo) + $@" AND
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.TabelaBase__Ide), SqlDbType.UniqueIdentifier, tabelaBaseIde),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.ModoTabela), SqlDbType.Int, TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Calculada.toInt()),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt())
            };
            return db.list();
        }
        /// <summary>
        /// An empty input returns an empty list without querying. The base ids are written into the
        /// filter by inForGuid, so the parameter list carries only the mode, Inativo and Status
        /// values.
        /// </summary>
        public static List<TabelaPreco> listTabelaCalculadaByTabelaBase(List<Guid> tabelasBaseIde)
        {
            if (tabelasBaseIde.isEmpty())
                return new List<TabelaPreco>();

            TabelaPrecoDAL db = new TabelaPrecoDAL();
            db.where = SqlFilter.inForGuid<TabelaPrecoDR>(p => db.tbl.TabelaBase__Ide, tabelasBaseIde) + $@" AND
                          " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.ModoTabela) + $@" AND
                          " + SqlFilter.equal<TabelaPrecoDR>(p => db.tbl.Inativo) + $@" AND
                          " + SqlFilter.notEqual<TabelaPrecoDR>(p => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.ModoTabela), SqlDbType.Int, TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Calculada.toInt()),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Inativo), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<TabelaPrecoDR>(p => db.tbl.Status), SqlDbType.Int, Status.Excluido.toInt())
            };
            return db.list();
        }
        /// <summary>
        /// Clones a table and all its product prices in one transaction. The object passed in is
        /// changed in place and returned as the clone: it gets a new Ide, the new name, the current
        /// time, SaveWeb false and IdMercos 0. antigoIde keeps the source Ide so the source's
        /// prices can still be read.
        /// </summary>
        public static TabelaPreco cloneTabelaPrecoTransaction(TabelaPreco tabelaPreco, string novoNome)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                
                var antigoIde = tabelaPreco.Ide;
                tabelaPreco.Ide = Guid.NewGuid();
                tabelaPreco.Nome = novoNome;
                tabelaPreco.DataAlteracao = DateTime.Now;
                tabelaPreco.SaveWeb = false;
                tabelaPreco.IdMercos = 0;
                // With a fresh Ide, valExists finds no row, so save inserts. isValid rejects
                // novoNome if a non-deleted table already has it. Under bridge sync, save keeps
                // the DataAlteracao and SaveWeb set above.
                TabelaPrecoBLL.save(tabelaPreco);

                var listProdutoPreco = ProdutoPrecoBLL.listProdutoPrecoParaClonar(antigoIde);
                foreach (Entity.ProdutoPreco produtoPreco in listProdutoPreco)
                    ProdutoPrecoBLL.createProdutoPrecoClone(produtoPreco, tabelaPreco.Ide);

                DbHelper.instance.Commit();

                return tabelaPreco;
            }
            catch (Exception)
            {
                // After a rollback the caller's object still holds the new Ide and name, because
                // the in-memory changes above are not reverted.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        #region Métodos não migrados para a nova regra
        [Obsolete(@"Método substituido pelo get, que foi migrado para a nova camada. Este está mantido pq trabalha com o Unit of Work")]
        public static TabelaPreco old_Get(Guid ide, UnitOfWork unitOfWork)
        {
            var repositoryTabelaPreco = new Tabela_PrecoRepository();
            if (unitOfWork == null)
                return repositoryTabelaPreco.First(i => i.Ide.Equals(ide)) ?? new TabelaPreco();
            else
                return repositoryTabelaPreco.First(i => i.Ide.Equals(ide), unitOfWork.Context) ?? new TabelaPreco();
        }
        #endregion
    }
}
