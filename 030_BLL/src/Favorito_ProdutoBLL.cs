/*
 * Business rules for a product's entries in favourite sectors, where an empty sector Guid stands
 * for the general sector. isValid is called by save and rejects an entry that would put the
 * product in both the general sector and a specific one. save and the two delete paths soft-delete
 * by setting Status to APAGADO instead of removing rows, and every read query filters those rows
 * out. Each query builds a fresh Favorito_ProdutoDAL, sets its where, param and sometimes field,
 * select, join and orderby strings, then runs one call. The transactional methods wrap their
 * writes in DbHelper.instance and roll back on any exception.
 */
namespace BLL
{
    using DAL;
    using DAL.DataRecords;
    using DAL.Repositorys;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using Entity.Enumerators;
    using Entity.Enumerators.SetorEnumerators;
    using Entity.Models.View.ProdutoViewModel;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Linq.Expressions;
    using Util.Enumerators;
    using Util.Exceptions;
    using Util.Extensions;
    public class Favorito_ProdutoBLL
    {
        /// <summary>
        /// Shared static repository used only by existeJuncaoSetor. Every other method creates its
        /// own DAL, so the where and param strings of one query never carry over into another.
        /// </summary>
        private static Favorito_ProdutoRepository db = new Favorito_ProdutoRepository();
        public static bool isValid(Favorito_Produto obj, bool validSetor = true)
        {
            // Only a code equal to string.Empty is rejected here. A null code is not equal to
            // string.Empty and passes this check.
            if (obj.Produto__Codigo == string.Empty)
                throw new ExceptionFP("Informe o produto.");
            // The inner && skips the lookup when the sector is empty, but the outer & is not
            // short-circuiting. The database lookup therefore still runs when validSetor is false,
            // and only the throw is suppressed.
            if ((obj.Setor__Ide.isNotEmpty() && existsProdutoVinculadoNoSetorGeral(obj)) & validSetor)
                throw new ExceptionFP("Este produto está no setor geral. Caso queira adicioná-lo neste setor, deve excluir o produto do setor geral.");
            // For the general sector, the lookup tests whether the product is in any other sector.
            if ((obj.Setor__Ide.isEmpty() && existsProdutoVinculadoEmOutroSetor(obj)) & validSetor)
                throw new ExceptionFP("Este produto está em outro setor.");
            // Any rule that fails throws ExceptionFP with a message for the user, so callers get
            // either true or an exception, never false.
            return true;
        }
        /// <summary>
        /// Counts a non-deleted row with the same Produto__Ide whose Setor__Ide is Guid.Empty, i.e.
        /// the general sector. The match is on the product Ide, not on the code checked in isValid.
        /// </summary>
        private static bool existsProdutoVinculadoNoSetorGeral(Favorito_Produto obj)
        {
            var db = new Favorito_ProdutoDAL();
            db.where = SqlFilter.equal<Favorito_ProdutoDR>(() => db.tbl.Produto__Ide) + @" AND
                          " + SqlFilter.equal<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide) + @" AND
                          " + SqlFilter.notEqual<Favorito_ProdutoDR>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };
            return db.exists();
        }
        /// <summary>
        /// True when a non-deleted entry exists for this product in a sector other than the
        /// general one.
        /// </summary>
        private static bool existsProdutoVinculadoEmOutroSetor(Favorito_Produto obj)
        {
            // The query mirrors the one above, but uses notEqual on Setor__Ide with the same
            // Guid.Empty parameter. It therefore matches any specific sector.
            var db = new Favorito_ProdutoDAL();
            db.where = SqlFilter.equal<Favorito_ProdutoDR>(() => db.tbl.Produto__Ide) + @" AND
                          " + SqlFilter.notEqual<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide) + @" AND
                          " + SqlFilter.notEqual<Favorito_ProdutoDR>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };
            return db.exists();
        }
        public static void save(ref Favorito_Produto obj, bool validSetor = true)
        {
            // The result is ignored. Validation works only through the exception, which aborts the
            // save before anything is written.
            isValid(obj, validSetor);
            // Reuses the Ide of an existing non-deleted row for the same sector and product, so a
            // repeated save keys on that row. Any Ide the caller set is overwritten. obj is passed
            // by ref so the caller sees the Ide chosen here.
            obj.Ide = getIde(obj.Setor__Ide, obj.Produto__Ide).genGuidIfEmpty();
            // Outside the sync-bridge login, the change time is stamped and SaveWeb is cleared.
            // Under the sync bridge, both values are kept as supplied by the caller.
            if (Login.get.isNotSyncBridge())
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            var db = new Favorito_ProdutoDAL();
            db.save(obj);
        }
        /// <summary>
        /// Repoints every row from one product Ide to another, deleted rows included, since the
        /// where has no Status filter.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            var db = new Favorito_ProdutoDAL();
            db.field = SqlFilter.equalOnlyField<Favorito_ProdutoDR>(() => db.tbl.Produto__Ide) ?? "";
            // The "old" suffix gives the where clause its own parameter name. Without it, the old
            // and new values would clash on the single Produto__Ide parameter.
            db.where = @"(" + SqlFilter.equalOnlyField<Favorito_ProdutoDR>(() => db.tbl.Produto__Ide, "old") + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Produto__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo),
            };
            // Runs outside any transaction started here. It joins one only if the caller opened
            // it.
            db.updateField();
        }
        public static void delTransaction(Favorito_Produto obj)
        {
            // Soft delete: Status becomes APAGADO and the row is saved through save. validSetor is
            // false so the sector rules cannot block removing an entry.
            try {
                DbHelper.instance.BeginTransaction();
                obj.Status = Registro.Status.APAGADO.toInt();
                save(ref obj, false);
                DbHelper.instance.Commit();
            } catch {
                // Any failure, including a validation exception, rolls back the transaction. The
                // bare throw then rethrows the original exception with its stack trace.
                DbHelper.instance.Rollback();
                throw;
            }
        }
        public static void delAllProdutosBySetorTransaction(Guid setorIde)
        {
            try {
                DbHelper.instance.BeginTransaction();
                // Marks every entry of the sector as deleted inside one transaction, so a failure
                // leaves none of them changed.
                updateStatusToApagado(setorIde);
                DbHelper.instance.Commit();
            } catch {
                DbHelper.instance.Rollback();
                throw;
            }
        }
        /// <summary>
        /// Fills Produto on each entry with a separate ProdutoBLL call keyed by its code. Entries
        /// of the general sector are returned only when ide is Guid.Empty.
        /// </summary>
        public static List<Favorito_Produto> listProduto_Favorito(Guid ide)
        {
            var list = listBySetor(ide);
            foreach (var item in list)
            {
                item.Produto = ProdutoBLL.getLightToGourmet(item.Produto__Codigo);
            }
            return list;
        }
        /// <summary>
        /// Returns non-deleted entries whose Setor__Ide equals ide exactly. An empty Guid selects
        /// the general sector.
        /// </summary>
        public static List<Favorito_Produto> listBySetor(Guid ide)
        {
            var db = new Favorito_ProdutoDAL();
            db.where = SqlFilter.equal<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide) + @" AND
                          " + SqlFilter.notEqual<Favorito_ProdutoDR>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Status), System.Data.SqlDbType.Int,Registro.Status.APAGADO.toInt()),
            };
            return db.list();
        }
        /// <summary>
        /// Returns the Ide of the non-deleted row for this sector and product pair. save passes the
        /// result through genGuidIfEmpty.
        /// </summary>
        public static Guid getIde(Guid setor__ide, Guid produto__ide)
        {
            var db = new Favorito_ProdutoDAL();
            db.field = SqlField.onlyField<Favorito_ProdutoDR>(() => db.tbl.Ide) ?? "";
            db.where = SqlFilter.equal<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide) + @" AND
                          " + SqlFilter.equal<Favorito_ProdutoDR>(() => db.tbl.Produto__Ide) + @" AND
                          " + SqlFilter.notEqual<Favorito_ProdutoDR>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide), System.Data.SqlDbType.UniqueIdentifier, setor__ide),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produto__ide),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };
            return db.execScalarGuid();
        }

        /// <summary>
        /// Loads every row through the repository and filters in memory. Deleted rows also count,
        /// because Status is not checked.
        /// </summary>
        public static bool existeJuncaoSetor(Guid ide)
        {
            return db.GetAll().Any(i => i.Setor__Ide == ide);
        }

        /// <summary>
        /// Builds a catalogue list of favourite products with price and main photo, filtered by
        /// sector and price table and ordered by the chosen mode.
        /// </summary>
        public static List<ProdutoGourmetPorClassificacaoMercadologicaViewModel> listProdutosFavoritos(Guid ideSetor, string ordemPadrao, Guid tabelaPreco)
        {
            var db = new Favorito_ProdutoDAL();
            // Appends to the DAL's default select list rather than replacing it.
            db.select += SqlField.get<ProdutoDR>(() => db.tbl.ProdutoDR.Ide) + @",
                            " + SqlField.get<ProdutoDR>(() => db.tbl.ProdutoDR.Codigo) + @",
                            " + SqlField.get<ProdutoDR>(() => db.tbl.ProdutoDR.Nome) + @",
                            " + SqlField.get<ProdutoDR>(() => db.tbl.ProdutoDR.Qtde_Decimal) + @",
                            " + SqlField.get<ProdutoDR>(() => db.tbl.ProdutoDR.Preco_Decimal) + @",
                            " + SqlField.get<ProdutoPrecoDR>(() => db.tbl.ProdutoDR.ProdutoPrecoDR.Preco) + @",
                            " + SqlField.get<ProdutoDR>(() => db.tbl.ProdutoDR.Venda_Por_Preco) + @",
                            " + SqlField.get<Favorito_ProdutoDR>(() => db.tbl.Ordem) + @",
                            " + SqlField.get<FotoDR>(() => db.tbl.ProdutoDR.FotoDR.Imagem) + @"";
            // Product and price use INNER joins, so a product without a non-deleted price in
            // tabelaPreco is dropped. The photo join is LEFT, with the Principal and Status
            // conditions in the ON clause, so a product without a main photo still appears, with
            // an empty image.
            db.join = db.tbl.TABLE_ALIAS +
                SqlJoin.join<Favorito_ProdutoDR, ProdutoDR>(SqlJoin.TIPO_JOIN.INNER, () => db.tbl.ProdutoDR.Ide, () => db.tbl.Produto__Ide) + @"
                         " + SqlJoin.join<ProdutoDR, ProdutoPrecoDR>(SqlJoin.TIPO_JOIN.INNER, () => db.tbl.ProdutoDR.ProdutoPrecoDR.Produto__Ide, () => db.tbl.ProdutoDR.Ide) + @"
                         " + SqlJoin.join<ProdutoDR, FotoDR>(SqlJoin.TIPO_JOIN.LEFT, () => db.tbl.ProdutoDR.FotoDR.RelacionadoIde, () => db.tbl.ProdutoDR.Foto__RelacionadoIde) + @" AND " + SqlFilter.equal<FotoDR>(() => db.tbl.ProdutoDR.FotoDR.Principal) + @" AND " + SqlFilter.notEqual<FotoDR>(() => db.tbl.ProdutoDR.FotoDR.Status) + @"";
            // Keeps only active, non-insumo, non-deleted products whose favourite entry is also
            // not deleted.
            db.where = SqlFilter.equal<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.Inativo) + @" AND
                          " + SqlFilter.equal<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.Insumo) + @" AND
                          " + SqlFilter.notEqual<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.Status) + @" AND
                          " + SqlFilter.equal<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.ProdutoPrecoDR.TabelaPreco__Ide) + @" AND
                          " + SqlFilter.notEqual<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.ProdutoPrecoDR.Status) + @" AND
                          " + SqlFilter.notEqual<Favorito_ProdutoDR>(() => db.tbl.Status) + @"";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.FotoDR.Principal), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.FotoDR.Status), System.Data.SqlDbType.Int, Registro.Status.APAGADO.toInt()),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.Inativo), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.Insumo), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Registro.Status.APAGADO.toInt()),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.ProdutoPrecoDR.TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, tabelaPreco),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.ProdutoDR.ProdutoPrecoDR.Status), System.Data.SqlDbType.Int, Registro.Status.APAGADO.toInt()),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };

            // With a sector given, the rows of that sector and of the general sector (Guid.Empty)
            // are both returned. With an empty ideSetor, no sector filter is added and favourites
            // of all sectors are listed.
            if (ideSetor.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.inForGuid<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide, new List<Guid> { Guid.Empty, ideSetor });
            }

            // ordens
            if (ordemPadrao.Equals(TipoOrdemSetorEnumerator.ORDEM_ORDENADA.toStringDescription()))
                db.orderby = SqlOrderBy.ascending<Produto>(() => db.tbl.ProdutoDR.Nome);
            else if (ordemPadrao.Equals(TipoOrdemSetorEnumerator.ORDEM_ORDENAMENTO.toStringDescription()))
                db.orderby = SqlOrderBy.ascending<Produto>(() => db.tbl.ProdutoDR.Codigo_Ordenacao);
            else
                db.orderby = SqlOrderBy.ascending<Favorito_ProdutoDR>(() => db.tbl.Ordem);
            // Setor__Ide descending is only a tie-breaker after the chosen order.
            db.orderby += ", " + SqlOrderBy.descending<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide);

            // The two delegates from the table map each joined row into the view model.
            return db.listJoinOrderBy(db.tbl.buildIndexForGourmet, db.tbl.fillJoinForGourmet);
        }
        public static List<Favorito_Produto> listFavoritoProdutoByIdes(List<Guid> ideListFavProduto)
        {
            // An empty id list returns an empty list without a query, so no IN clause with no
            // values is built.
            if (ideListFavProduto.isEmpty())
                return new List<Favorito_Produto>();

            var db = new Favorito_ProdutoDAL();
            // The ids go into the IN clause built by inForGuid. Only Status is passed as a
            // parameter.
            db.where = SqlFilter.inForGuid<Favorito_ProdutoDR>(() => db.tbl.Ide, ideListFavProduto) + @" AND
                          " + SqlFilter.notEqual<Favorito_ProdutoDR>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };
            return db.list();
        }
        /// <summary>
        /// Bulk soft delete for a sector. It stamps DataAlteracao and clears SaveWeb on every row,
        /// whatever the login mode, unlike save. Rows that are already deleted are also touched,
        /// since the where tests only Setor__Ide.
        /// </summary>
        public static void updateStatusToApagado(Guid setorIde)
        {
            var db = new Favorito_ProdutoDAL();
            db.field = SqlFilter.equalOnlyField<Favorito_ProdutoDR>(() => db.tbl.Status) + @",
                          " + SqlFilter.equalOnlyField<Favorito_ProdutoDR>(() => db.tbl.DataAlteracao) + @",
                          " + SqlFilter.equalOnlyField<Favorito_ProdutoDR>(() => db.tbl.SaveWeb);

            // The where holds only the sector comparison, so an empty setorIde marks every
            // general-sector entry as deleted.
            db.where = SqlFilter.equalOnlyField<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.APAGADO.toInt()),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get<Favorito_ProdutoDR>(() => db.tbl.Setor__Ide), System.Data.SqlDbType.UniqueIdentifier, setorIde),
            };
            db.updateField();
        }
    }
}
