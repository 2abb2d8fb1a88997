/*
 * Business rules for promotional campaigns: validating, saving, loading, listing and closing a
 * campaign header together with its per-product promotion rows. A save goes through
 * saveTransaction, which checks permission and logs when not under the sync bridge. It then
 * upserts the header, cancels removed promotions and products, realigns promotion dates to the
 * campaign period, inserts new promotion rows and updates the products' promotion type, all inside
 * one DbHelper transaction; closing follows the same pattern through encerrarCampanhaTransacion.
 * Every query sets where/field/param strings on a fresh DAL instance, and each filter fragment
 * built with a field must be matched by a parameter named with SqlFilter.get on that same field
 * and suffix. Removal here never deletes rows: it sets Status to Cancelar.
 */
namespace BLL
{
    using DAL;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using Entity.Enumerators.EstoqueEnumerators;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Util.Collections;
    using Util.Exceptions;
    using Util.Extensions;
    using DAL.DataRecords;
    using DALCore.DataRecords;
    using Entity.Models.View;
    using Entity.Models;
    using Entity.Models.View.ProdutoViewModel;
    using Util.Enumerators;
    using Util.Constants;
    using Status = Util.Enumerators.Registro.Status;

    /// <summary>
    /// Stateless set of static methods; all persistence state lives in the DAL instances created
    /// per call and in the shared DbHelper transaction.
    /// </summary>
    public class CampanhaPromocionalBLL
    {
        /// <summary>
        /// Método que verifica se a campanha promocional é válida e, caso não seja, lança uma exceção.
        /// </summary>
        /// <param name="campanha"></param>
        public static void isValid(CampanhaPromocional campanha)
        {
            // Throws on the first failing rule, so a missing Ide is reported before a missing
            // Nome, and the period check runs only when both are present.
            if (campanha.Ide.isEmpty()) throw new Exception("Ide é obrigatório.");
            if (campanha.Nome.isEmpty()) throw new Exception("Nome é obrigatório");
            campanha.Periodo.isValid();
        }

        /// <summary>
        /// Returns the active products' prices that would drop to zero or below under the
        /// campaign's promotion type; an empty list means no price is affected.
        /// </summary>
        public static List<ProdutoPreco> isValidPrecos(CampanhaPromocional campanha)
        {
            List<ProdutoPreco> precosNegativos = new List<ProdutoPreco>();
            // Prices are loaded once per active promotion from that promotion's price table, so
            // the same product can appear more than once when promotions use different tables.
            foreach (ProdutoPromocao promocao in campanha.PromocoesOnlyActive)
            {
                List<ProdutoPreco> precos = ProdutoPrecoBLL.listPrecosByTabela(campanha.getIdeProdutosOnlyActive(), promocao.Tabela__Ide);
                precosNegativos.AddRange(precos.Where(i => ProdutoPromocaoBLL.calculaValorPromocao((ProdutoPromocao.TIPO)campanha.TipoPromocao, i.Preco,
                                                                                                promocao.Perc, promocao.Valor, 2, promocao.Qtde, promocao.QtdeAPagar).isLessThanEqualToZero()));
            }
            return precosNegativos;
        }

        /// <summary>
        /// Método que verifica se a campanha promocional não existe no banco de dados.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool valNotExists(CampanhaPromocional obj)
        {
            // Returns true when no row has this Ide; save uses it to choose between insert and
            // update.
            CampanhaPromocionalDAL db = new CampanhaPromocionalDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                };
            return db.notExists();
        }

        /// <summary>
        /// Método que insere a campanha promocional, caso não exista, ou a atualiza.
        /// </summary>
        /// <param name="obj"></param>
        public static void save(CampanhaPromocional obj)
        {
            // Under the sync bridge the incoming record is stored as received, with no timestamp,
            // generated key, sequence or validation.
            if (Login.get.isNotSyncBridge())
            {
                obj.DataAlteracao = DateTime.Now;
                // The key is generated before isValid runs, otherwise a new campaign would always
                // fail the "Ide é obrigatório" check.
                obj.Ide = obj.Ide.genGuidIfEmpty();
                // Only a zero sequence is replaced, so an existing campaign keeps its number on
                // every later save.
                if (obj.Sequencia.isZero()) obj.Sequencia = getNextSequencia();
                isValid(obj);
            }

            CampanhaPromocionalDAL db = new CampanhaPromocionalDAL();

            // A freshly generated Ide has no row yet, so new campaigns take the insert branch.
            if (valNotExists(obj))
            {
                db.insert(obj);
            }
            else
            {
                db.update(obj);
            }
        }

        /// <summary>
        /// Método de transação que salva a campanha de pronocional e os produtos em uma transação.
        /// </summary>
        /// <param name="campanha"></param>
        public static void saveTransaction(CampanhaPromocional campanha)
        {
            try
            {
                // Every write made by saveAndValidPermissao shares this transaction, so a failure
                // in any step undoes the header save as well.
                DbHelper.instance.BeginTransaction();
                saveAndValidPermissao(campanha);
                DbHelper.instance.Commit();
            }
            catch
            {
                // The bare throw rethrows the original exception with its stack after the
                // rollback.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        private static void saveAndValidPermissao(CampanhaPromocional campanha)
        {
            // Permission is checked and the log entry written before anything about the campaign
            // itself is saved.
            if (!Login.get.IsSyncBridge)
            {
                PermissionValidatorBLL.valPermissao(Tela.CampanhaPromocional, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.CampanhaPromocional.logGravou(campanha.Ide.ToString()), Tela.CampanhaPromocional);
            }

            // The header is saved first, so a new campaign has its generated Ide before promotion
            // rows reference it.
            save(campanha);
            // Cancels the header promotions and products marked for removal and resets those
            // products to Sem_Promocao before any new rows are inserted.
            removePromocaoProdutosByCampanhaPromocional(campanha);

            // Only the first promotion's dates are compared with the campaign period; Promocoes
            // must hold at least one entry, since First() throws on an empty list.
            if (campanha.Periodo.StartDate != campanha.Promocoes.First().DataIn || campanha.Periodo.EndDate != campanha.Promocoes.First().DataFn)
            {
                // Rewrites the dates of the stored rows; the in-memory loop below then gives rows
                // still to be inserted the same dates.
                updateDataPromoces(campanha);
                campanha.PromocoesOnlyActive.ForEach(i => { i.DataIn = campanha.Periodo.StartDate; i.DataFn = campanha.Periodo.EndDate; });
            }

            // Inserts the new rows, then sets the promotion type on every product of the campaign
            // to the campaign's TipoPromocao.
            savePromocoes(campanha);
            ProdutoBLL.saveOnlyTipoPromocaoByCampanhaPromocional(campanha.Ide, campanha.TipoPromocao);
        }

        public static void encerrarCampanha(CampanhaPromocional campanha)
        {
            // Requires the delete permission on the closing screen rather than the save
            // permission.
            PermissionValidatorBLL.valPermissao(Tela.EncerrarCampanhaPromocional, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
            campanha.Encerrado = true;
            // Entries already marked deleted are dropped from both lists so they are not cancelled
            // or saved again.
            campanha.Promocoes.RemoveAll(i => i.Status.isApagado());
            campanha.Produtos.RemoveAll(i => i.Status.isApagado());
            // Remaining products are set to Cancelar in memory; encerrarCampanhaTransacion then
            // calls encerrarPromocoesByCampanhaPromocional, which reads
            // campanha.getPromocoesToRemove() after these changes.
            campanha.Produtos.ForEach(i => i.Status = Status.Cancelar.toInt());
            campanha.Promocoes.ForEach(i => i.setPromocaoEncerradoForCampanha());
            // Only the header goes through save here, with Encerrado now true.
            save(campanha);
        }

        /// <summary>
        /// Método que retorna a campanha promocional passada em sua chave primária(Guid) como parâmetro.
        /// </summary>
        /// <param name="pk"></param>
        /// <returns></returns>
        public static CampanhaPromocional get(Guid pk, bool incluirProdutos = false)
        {
            CampanhaPromocionalDAL db = new CampanhaPromocionalDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk)
                };
            // Loads promotions always and products only for default campaigns or when
            // incluirProdutos is true.
            return fillCampanhaComplete(db.get(), incluirProdutos);
        }

        /// <summary>
        /// Método que retorna a campanha ativa pela classe do produto.
        /// </summary>
        /// <param name="ideClasse"></param>
        /// <returns></returns>
        public static CampanhaPromocional getCampanhaAtivaByClasse(Guid ideClasse)
        {
            // An empty class id returns a blank campaign instead of querying, so callers get an
            // object and not null.
            if (ideClasse.isEmpty()) return new CampanhaPromocional();
            var db = new CampanhaPromocionalDAL();
            // Matches only campaigns of this class whose Encerrado bit is false, as bound by the
            // second parameter.
            db.where = SqlFilter.equal(() => db.tbl.Classe__Ide) + @" AND
                          "+ SqlFilter.equal(() => db.tbl.Encerrado);
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get( () => db.tbl.Classe__Ide), SqlDbType.UniqueIdentifier, ideClasse),
                    SqlDbParameter.create(SqlFilter.get( () => db.tbl.Encerrado), SqlDbType.Bit, false)
                };

            return fillCampanhaComplete(db.get(), false);
        }

        /// <summary>
        /// Método que retorna o Guid da chave primária da tabela 'CampanhaPromocional' de acordo com a classe passada como parâmetro.
        /// </summary>
        /// <param name="ideClasse"></param>
        /// <returns></returns>
        public static System.Guid getIdeCampanhaPromocionalAtivaByClasse(Guid ideClasse)
        {
            // Same filter as getCampanhaAtivaByClasse but reads only the Ide column; an empty
            // class id skips the query and returns Guid.Empty.
            if (ideClasse.isEmpty()) return Guid.Empty;

            var db = new CampanhaPromocionalDAL();
            db.field = SqlField.onlyField(() => db.tbl.Ide);
            db.where = SqlFilter.equal(() => db.tbl.Classe__Ide) + @"
                      AND " + SqlFilter.equal(() => db.tbl.Encerrado);

            // Parameters are appended to the DAL's own list; their names must match the two equal
            // filters above.
            db.param.Add(SqlDbParameter.create(SqlFilter.get( () => db.tbl.Classe__Ide), SqlDbType.UniqueIdentifier, ideClasse));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Encerrado), SqlDbType.Bit, false));

            return db.execScalarGuid();
        }

        /// <summary>
        /// Método que lista as campanhas promocionais na tela de pesquisa de campanha promocional.
        /// </summary>
        /// <param name="periodo"></param>
        /// <param name="searchCriteria"></param>
        /// <param name="sequencia"></param>
        /// <param name="orderBy"></param>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <returns></returns>
        public static List<CampanhaPromocional> list(DateRangeVr periodo, string searchCriteria, int sequencia, string orderBy, int skip, int take)
        {
            CampanhaPromocionalDAL db = new CampanhaPromocionalDAL();
            // Selects the campaign columns plus the class columns so the class name can be shown
            // and ordered by.
            db.select = $@"{ db.tbl.allFields() },
                           { db.tbl.ClasseDR.allFields() }";
            // The class table is joined on Classe__Ide; getCustomOrderBy relies on this alias for
            // "Classe.Nome".
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.ClasseDR.TABLE_ALIAS, () => db.tbl.Classe__Ide, () => db.tbl.ClasseDR.Ide, db.tbl.TABLE_ALIAS);
            // A caller-supplied order is used as raw SQL, so it should come through
            // getCustomOrderBy; the default is latest end date first.
            db.orderby = !string.IsNullOrEmpty(orderBy) ? orderBy : SqlOrderBy.descending(() => db.tbl.DataFn) ?? "";

            if (periodo.isValidDates())
            {
                // Both bounds are parameters on DataIn, told apart by the IN and FN suffixes, so
                // the filter selects campaigns by start date only, with times cut to the date.
                db.where += $@" (({ SqlFilter.betweenOnlyDate(() => db.tbl.DataIn, null, "IN", "FN") }))";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataIn, "IN"), SqlDbType.DateTime, periodo.StartDate.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataIn, "FN"), SqlDbType.DateTime, periodo.EndDate.Date));
            }

            if (searchCriteria.isNotEmpty())
            {
                // A leading '*' switches to multi-term search: "*ver*ao" becomes "VER*AO" after
                // ToUpper and Substring(1), then the terms ["VER","AO"] go to likeAll.
                if (searchCriteria.StartsWith("*"))
                {
                    List<string> searchCriterias = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += (string.IsNullOrEmpty(db.where) ? "" : " AND ") + SqlFilter.likeAll(() => db.tbl.Nome, searchCriterias, true);
                }
                else
                {
                    // Without '*' the name must start with the text: "Nat" is bound as "Nat%".
                    db.where += (string.IsNullOrEmpty(db.where) ? "" : " AND ") + SqlFilter.like(() => db.tbl.Nome);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

            // A sequence of zero or below is ignored as a filter.
            if (sequencia.isGreaterThanZero())
            {
                db.where += (string.IsNullOrEmpty(db.where) ? "" : " AND ") + SqlFilter.equal(() => db.tbl.Sequencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), SqlDbType.Int, sequencia));
            }

            // skip and take are applied by listJoinOrderByPagination together with the join and
            // order set above.
            db.skip = skip;
            db.take = take;
            return db.listJoinOrderByPagination();
        }

        /// <summary>
        /// Método que retorna uma função customizada de ordenação de campo na tela de pesquisa de campanha promocional.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static string getCustomOrderBy(string field)
        {
            CampanhaPromocionalDAL db = new CampanhaPromocionalDAL();

            // Maps the screen's column names to qualified table columns; comparisons are
            // case-sensitive and any other name is returned unchanged.
            if (field.Equals("Sequencia")) return SqlField.tableAndField(() => db.tbl.Sequencia);
            if (field.Equals("Nome")) return SqlField.tableAndField(() => db.tbl.Nome);
            if (field.Equals("Periodo.StartDate")) return SqlField.tableAndField(() => db.tbl.DataIn);
            if (field.Equals("Periodo.EndDate")) return SqlField.tableAndField(() => db.tbl.DataFn);
            if (field.Equals("Classe.Nome")) return SqlField.tableAndField(() => db.tbl.ClasseDR.Nome);

            return field;
        }
        /// <summary>
        /// Método que preenche a campanha promocional completa com suas promoções e produtos, caso seja uma campanha promocional padrão.
        /// </summary>
        /// <param name="campanha"></param>
        /// <param name="incluirProdutos"></param>
        /// <returns></returns>
        public static CampanhaPromocional fillCampanhaComplete(CampanhaPromocional campanha, bool incluirProdutos = false)
        {
            // Products are loaded only for default campaigns unless the caller asks for them;
            // promotions are always reloaded, replacing any in-memory list.
            if (campanha.isCampanhaPadrao() || incluirProdutos)
                campanha.Produtos = ProdutoPromocaoBLL.listProdutoByCampanhaPromocional(campanha.Ide);

            campanha.Promocoes = ProdutoPromocaoBLL.listByCampanhaPromocional(campanha.Ide);

            return campanha;
        }

        /// <summary>
        /// Método que cria as promoções no cabeçalho da campanha promocional.
        /// </summary>
        /// <param name="campanha"></param>
        /// <returns></returns>
        static List<ProdutoPromocao> createPromocoesFromCampanhaPromocional(CampanhaPromocional campanha)
        {
            List<ProdutoPromocao> promocoesToAdd = new List<ProdutoPromocao>();
            foreach (ProdutoPromocao promocao in campanha.getPromocoesToAdd())
            {
                // One new id is set on the header promotion before rows are built from it;
                // delPromocoesByHeaderCampanhaPromocional later cancels rows by this id.
                promocao.IdentificadorDaPromocaoParaCampanhaPromocional = Guid.NewGuid();
                // Builds one row per active product not flagged new for each promotion to add: two
                // new promotions and three existing products give six rows.
                promocoesToAdd.AddRange(campanha.ProdutosOnlyActive.Where(i => i.isNotNovo()).Select(produto =>
                {
                    return ProdutoPromocao.createPromocaoFromCampanhaPromocional(promocao, produto.Ide, campanha.Ide);
                }));
            }
            return promocoesToAdd;
        }

        /// <summary>
        /// Método que cria os preços do produto de acordo com o cabeçalho da campanha promocional.
        /// </summary>
        /// <param name="campanha"></param>
        /// <returns></returns>
        static List<ProdutoPromocao> createPromocoesProdutos(CampanhaPromocional campanha)
        {
            List<ProdutoPromocao> promocaoProdutosToAdd = new List<ProdutoPromocao>();
            // Each active promotion is combined with every product id to add: three promotions and
            // two products give six rows.
            foreach (ProdutoPromocao promocao in campanha.PromocoesOnlyActive)
            {
                promocaoProdutosToAdd.AddRange(campanha.getIdeProdutosToAdd().Select(produto => 
                                                                               ProdutoPromocao.createPromocaoFromCampanhaPromocional(promocao, produto, campanha.Ide)));
            }
            // Clears IsNovo on active products after their rows are built;
            // createPromocoesFromCampanhaPromocional must run before this because it filters on
            // that flag.
            campanha.ProdutosOnlyActive.ForEach(i => i.IsNovo = false);
            return promocaoProdutosToAdd;
        }

        /// <summary>
        /// Método que atualiza as datas das promoções de acordo com as datas definidas na campanha promocional.
        /// </summary>
        /// <param name="campanha"></param>
        static void updateDataPromoces(CampanhaPromocional campanha)
        {
            ProdutoPromocaoDAL db = new ProdutoPromocaoDAL();
            // One UPDATE sets the start, end and change dates on every ProdutoPromocao row of the
            // campaign, whatever its status.
            db.field = $@"{ SqlFilter.equalOnlyField(() => db.tbl.DataIn) },
                          { SqlFilter.equalOnlyField(() => db.tbl.DataFn) },
                          { SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao) }";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.CampanhaPromocional__Ide);
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataIn), SqlDbType.DateTime, campanha.Periodo.StartDate),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataFn), SqlDbType.DateTime, campanha.Periodo.EndDate),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CampanhaPromocional__Ide), SqlDbType.UniqueIdentifier, campanha.Ide)
                };
            db.updateField();
        }

        /// <summary>
        /// Método que salva as promoções.
        /// </summary>
        /// <param name="campanha"></param>
        static void savePromocoes(CampanhaPromocional campanha)
        {
            ProdutoPromocaoDAL db = new ProdutoPromocaoDAL();
            // Header promotion rows are built and inserted first; reversing these loops would
            // clear IsNovo before the header rows filter on it.
            foreach (ProdutoPromocao promocao in createPromocoesFromCampanhaPromocional(campanha))
            {
                db.insert(promocao);
            }

            foreach (ProdutoPromocao promocao in createPromocoesProdutos(campanha))
            {
                db.insert(promocao);
            }
        }


        /// <summary>
        /// Método que apaga as promoções do produto do produto amarrado ao cabeçalho da promoção de campanha promocional.
        /// </summary>
        /// <param name="headerPromocoesToRemove"></param>
        /// <param name="encerrado"></param>
        internal static void delPromocoesByHeaderCampanhaPromocional(List<Guid> headerPromocoesToRemove, bool encerrado)
        {
            // An empty list returns at once with no query.
            if (headerPromocoesToRemove.isEmpty()) return;

            var db = new ProdutoPromocaoDAL();
            // Cancels the rows instead of deleting them, sets whether the cancellation comes from
            // closing the campaign, and stamps the change time.
            db.field = $@"{ SqlFilter.equalOnlyField(() => db.tbl.Status) },
                           { SqlFilter.equalOnlyField(() => db.tbl.EncerradoCampanhaPromocional) },
                           { SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao) }";
            // Selects rows by the id set on their header promotion in
            // createPromocoesFromCampanhaPromocional, so every product row built from one header
            // promotion is cancelled together.
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.IdentificadorDaPromocaoParaCampanhaPromocional, headerPromocoesToRemove);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Cancelar.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.EncerradoCampanhaPromocional), SqlDbType.Bit, encerrado),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now)
            };
            db.updateField();
        }
        /// <summary>
        /// Método que apaga as promoções do produto amarrado ao produto do produto amarrado ao cabeçalho da promoção de campanha promocional.
        /// </summary>
        /// <param name="campanhaPromocionalIde"></param>
        /// <param name="produtoIdesToRemove"></param>
        /// <param name="encerrado"></param>
        internal static void delPromocoesByProdutoCampanhaPromocional(Guid campanhaPromocionalIde, List<Guid> produtoIdesToRemove, bool encerrado)
        {
            // An empty list returns at once with no query.
            if (produtoIdesToRemove.isEmpty()) return;

            var db = new ProdutoPromocaoDAL();
            db.field = $@"{ SqlFilter.equalOnlyField(() => db.tbl.Status) },
                           { SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao) },
                           { SqlFilter.equalOnlyField(() => db.tbl.EncerradoCampanhaPromocional) }";
            // Limits the update to the given products within this campaign only, so the same
            // products in other campaigns are untouched.
            db.where = $@"{ SqlFilter.inForGuidOnlyField(() => db.tbl.Produto__Ide, produtoIdesToRemove) } AND
                          { SqlFilter.equalOnlyField(() => db.tbl.CampanhaPromocional__Ide) }";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Cancelar.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CampanhaPromocional__Ide), SqlDbType.UniqueIdentifier, campanhaPromocionalIde),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.EncerradoCampanhaPromocional), SqlDbType.Bit, encerrado)
                };
            // When closing, rows already cancelled are skipped, keeping their original change date
            // and closing flag.
            if (encerrado)
            {
                db.where += " AND " + SqlFilter.notEqualOnlyField(() => db.tbl.Status, "apagar");
                // The "apagar" suffix gives this Status comparison its own parameter name,
                // separate from the Status value being set.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, "apagar"), SqlDbType.Int, Status.Cancelar.toInt()));
            }
            db.updateField();
        }

        /// <summary>
        /// Método que remove todas as promoções do produto e do cabeçalho de promoção.
        /// </summary>
        /// <param name="campanha"></param>
        internal static void removePromocaoProdutosByCampanhaPromocional(CampanhaPromocional campanha)
        {
            // Header removals carry the campaign's current Encerrado flag, while product removals
            // always pass false.
            delPromocoesByHeaderCampanhaPromocional(campanha.getPromocoesToRemove(), campanha.Encerrado);
            delPromocoesByProdutoCampanhaPromocional(campanha.Ide, campanha.getIdeProdutosToRemove(), false);
            // Products taken out of the campaign are reset to Sem_Promocao in the same step.
            ProdutoBLL.saveOnlyTipoPromocao(campanha.getIdeProdutosToRemove(), (int)Entity.ProdutoPromocao.TIPO.Sem_Promocao);
        }

        /// <summary>
        /// Método que encerra a campanha promocional na tabela 'ProdutoPromocao' e desassocia o tipo da promoção e a campanha promocional na tabela 'Produto'.
        /// </summary>
        /// <param name="campanha"></param>
        public static void encerrarCampanhaTransacion(CampanhaPromocional campanha)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                // The header is closed and saved first, then the product types and header
                // promotion rows are updated, all in one transaction.
                encerrarCampanha(campanha);
                encerrarPromocoesByCampanhaPromocional(campanha);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static bool verificaConflitoDePromocaoProdutoComCampanhaClasse(Produto produto, CampanhaPromocional campanhaAtual, System.Guid novaClasse__Ide)
        {
            // A null campaign is looked up as Guid.Empty; the flag is true only when exactly one
            // non-deleted product remains in the campaign.
            var possuiApenasUmProduto = campanhaPossuiApenasUmProduto(campanhaAtual?.Ide ?? Guid.Empty);
            var campanhaPromocionalDaClasse = getIdeCampanhaPromocionalAtivaByClasse(novaClasse__Ide);

            //produto possui campanha e nova campanha está vazia ou
            //produto possui campanha e produto possui campanha para a nova classe.
            bool possuiPromoAtivoForaDaClasse = produto.Promocao_OnlyActive.Exists(i => i.Ide.isNotEmpty() && i.CampanhaPromocional__Ide.isNotEmpty() && i.CampanhaPromocional__Ide.isNotEquals(campanhaPromocionalDaClasse));

            // && binds tighter than ||, so this throws in two cases: (A) the new class has no
            // active campaign, this is the campaign's only product, and the campaign is
            // class-based; (B) the product has an active promotion from another campaign, the new
            // class has an active campaign, this is the only product, and the campaign is default.
            if ((campanhaPromocionalDaClasse.isEmpty() && possuiApenasUmProduto && campanhaAtual.isCampanhaPorClasse()) || 
                (possuiPromoAtivoForaDaClasse && campanhaPromocionalDaClasse.isNotEmpty()) && possuiApenasUmProduto && campanhaAtual.isCampanhaPadrao())
                throw new ExceptionFP("Não é possível alterar a classe deste produto pois o mesmo se encontra em campanha promocional. Retire-o da campanha e tente novamente.");

            // True means the product must leave its current campaign promotions because the new
            // class brings its own active campaign.
            return possuiPromoAtivoForaDaClasse && campanhaPromocionalDaClasse.isNotEmpty();
        }

        /// <summary>
        /// Método que encerra a campanha de forma geral e calcula a promoção dos produtos para atualizar os seus respectivos preços. Deve ser inserido dentro de uma transação.
        /// </summary>
        /// <param name="campanha"></param>
        private static void encerrarPromocoesByCampanhaPromocional(CampanhaPromocional campanha)
        {
            // Resets every product of the campaign to Sem_Promocao, then cancels the header
            // promotion rows with the closing flag set.
            ProdutoBLL.saveOnlyTipoPromocaoByCampanhaPromocional(campanha.Ide, (int)ProdutoPromocao.TIPO.Sem_Promocao);
            delPromocoesByHeaderCampanhaPromocional(campanha.getPromocoesToRemove(), true);
        }

        /// <summary>
        /// Método que retorna o próximo número sequencial da campanha promocional.
        /// </summary>
        /// <returns></returns>
        public static int getNextSequencia()
        {
            // Outside the sync bridge but in bridge mode the sequence is 0, so save stores 0 and
            // does not number the campaign.
            if (Login.get.isNotSyncBridge() && Login.get.ModoBridge) return 0;
            
            CampanhaPromocionalDAL db = new CampanhaPromocionalDAL();
            // Cancelled campaigns are not counted; if getLast returns 41 the next sequence is 42.
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.field = SqlField.tableAndField(() => db.tbl.Sequencia) ?? "";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Cancelar.toInt())
                };
            return db.getLast() + 1;
        }

        /// <summary>
        /// Método que verifica se a campanha promocional é padrão de acordo com a chave primária da campanha.
        /// </summary>
        /// <param name="campanhaPromocional__Ide"></param>
        /// <returns></returns>
        internal static bool isCampanhaPadrao(Guid campanhaPromocional__Ide)
        {
            CampanhaPromocionalDAL db = new CampanhaPromocionalDAL();
            db.field = SqlField.onlyField(() => db.tbl.Tipo);
            db.where = SqlFilter.equal(() => db.tbl.Ide);

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, campanhaPromocional__Ide));
            // Reads the Tipo column for the key and compares it with the Padrao value of the
            // campaign type enumerator.
            return db.execScalarInt().Equals(Entity.Enumerators.EstoqueEnumerators.PromocaoEnumerators.TipoCampanhaPromocionalEnumerator.Padrao.toInt());
        }

        public static List<Guid> listClasseIdeFromCampanhaAtiva()
        {
            CampanhaPromocionalDAL db = new CampanhaPromocionalDAL();
            db.field = SqlField.onlyField(() => db.tbl.Classe__Ide);
            // Returns class ids of campaigns that have a class, are not cancelled and are not
            // closed; each condition is a not-equal test against its parameter below.
            db.where = $@"{ SqlFilter.notEqual(() => db.tbl.Classe__Ide) }
                      AND { SqlFilter.notEqual(() => db.tbl.Status) }
                      AND { SqlFilter.notEqual(() => db.tbl.Encerrado) }";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classe__Ide), SqlDbType.UniqueIdentifier, Guid.Empty));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Cancelar.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Encerrado), SqlDbType.Bit, true));

            return db.listField();
        }


        /// <summary>
        /// Counts only products not marked deleted; zero or two or more give false.
        /// </summary>
        public static bool campanhaPossuiApenasUmProduto(Guid campanhaPromocionalIde)
            => ProdutoPromocaoBLL.listProdutoByCampanhaPromocional(campanhaPromocionalIde).Where(i => i.Status.isNotApagado()).Count().Equals(1);

    }
}
