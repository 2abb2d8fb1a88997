/*
 * Business rules and persistence calls for additional product codes, built on the DAL filter,
 * parameter and join helpers. Each query method creates a fresh ProdutoCodigoAdicionalDAL, sets
 * its where text, binds SqlParameters under the names that SqlFilter.get yields for the same
 * columns, and then runs one DAL operation. The save path derives the ordering column, validates,
 * stamps DataAlteracao and then inserts or updates by Ide. Deletion is either physical or a switch
 * to the APAGADO status, chosen by the login's BridgeOn flag. The Bridge region pages rows by
 * DataAlteracao range for synchronisation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Stateless: every member is static and builds its own DAL instance, so no query settings
    /// carry over from one call to the next.
    /// </summary>
    public class ProdutoCodigoAdicionalBLL
    {
        /// <summary>
        /// Throws ExceptionFP on the first failed rule, so callers see only one message at a time.
        /// It expects CodigoAdicionalOrdenacao to be filled already, which save does before calling
        /// it.
        /// </summary>
        public static void isValid(Entity.ProdutoCodigoAdicional obj)
        {
            //Cabecalho
            if (obj.Produto__Ide.isEmpty())
                throw new Util.Exceptions.ExceptionFP("Código do produto não identificado");

            if (obj.CodigoAdicional.isEmpty())
                throw new Util.Exceptions.ExceptionFP("Código inválido");

            // The ordering value must be exactly 30 characters. save builds it, so this fails only
            // when the code without leading zeros is longer than 30, because PadLeft never
            // shortens a string.
            if (!obj.CodigoAdicionalOrdenacao.Length.Equals(30))
                throw new Util.Exceptions.ExceptionFP("Código ordenação inválido");
        }

        public static void isValidDelete(System.Guid pk)
        {

        }

        /// <summary>
        /// Checks by Ide alone with no status filter, so a row already marked APAGADO still counts
        /// as existing and is updated rather than inserted again.
        /// </summary>
        public static bool valNotExists(Entity.ProdutoCodigoAdicional obj)
        {
            DAL.ProdutoCodigoAdicionalDAL db = new DAL.ProdutoCodigoAdicionalDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Upsert entry point, also used by del for the status switch. Order matters: Ide and the
        /// ordering column are set before isValid, which checks both.
        /// </summary>
        public static void save(Entity.ProdutoCodigoAdicional obj)
        {
            // A new object gets its Guid here, so valNotExists below finds no row and the path
            // ends in an insert.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // Leading zeros are dropped and the rest is left-padded with '+' to 30 characters. For
            // example, "00123" becomes "123" and then 27 '+' followed by "123". "0123" and "123"
            // therefore share the same ordering value.
            obj.CodigoAdicionalOrdenacao = obj.CodigoAdicional.TrimStart('0').PadLeft(30, '+');

            isValid(obj);

            // During a sync-bridge login, the incoming DataAlteracao is kept as it is.
            // listByBridge and countByBridge select rows by this column.
            if (!Entity.Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;

            DAL.ProdutoCodigoAdicionalDAL db = new DAL.ProdutoCodigoAdicionalDAL();

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// All work runs inside one DbHelper transaction. Any exception rolls back and is rethrown
        /// with its original stack trace by the bare throw.
        /// </summary>
        public static void del(System.Guid pk)
        {
            try
            {

                isValidDelete(pk);

                DALCore.Databases.DbHelper.instance.BeginTransaction();

                // Without the bridge the row is physically deleted. With it, the row stays and
                // only its status changes, so the bridge listing can still pick up the change.
                if (!Entity.Login.get.BridgeOn)
                {
                    DAL.ProdutoCodigoAdicionalDAL db = new DAL.ProdutoCodigoAdicionalDAL();
                    db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";
                    db.param = new List<System.Data.SqlClient.SqlParameter>
                    {
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk)
                    };
                    db.del();
                }
                else
                {
                    // get excludes APAGADO rows, so this branch works only on a row that is still
                    // active. save then updates it within the open transaction, because
                    // valNotExists finds the Ide.
                    Entity.ProdutoCodigoAdicional obj = get(pk);
                    obj.Status = (int)Util.Enumerators.Registro.Status.APAGADO;
                    save(obj);
                }
                DALCore.Databases.DbHelper.instance.Commit();

            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Runs outside any transaction and with no filter set here.
        /// </summary>
        public static void delAll()
        {
            new DAL.ProdutoCodigoAdicionalDAL().delAll();
        }

        /// <summary>
        /// Matches the Ide and excludes rows whose Status equals APAGADO. The second parameter
        /// supplies that excluded value.
        /// </summary>
        public static Entity.ProdutoCodigoAdicional get(System.Guid pk)
        {
            DAL.ProdutoCodigoAdicionalDAL db = new DAL.ProdutoCodigoAdicionalDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ") AND " +
                       "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO)
            };
            return db.get();
        }

        /// <summary>
        /// Lists the active codes of one product, ordered by the raw CodigoAdicional text rather
        /// than by the padded ordering column, so "10" sorts before "9".
        /// </summary>
        public static List<Entity.ProdutoCodigoAdicional> list(Guid ideProduto)
        {
            DAL.ProdutoCodigoAdicionalDAL db = new DAL.ProdutoCodigoAdicionalDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Produto__Ide) + ") AND " +
                       "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.CodigoAdicional);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideProduto),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO)
            };
            return db.listOrderBy();
        }

        /// <summary>
        /// Returns an empty list at once when either input list is empty, so no IN clause is built
        /// from an empty set. The IN values go straight into the filter builder, and only Status is
        /// bound as a parameter.
        /// </summary>
        public static List<Entity.ProdutoCodigoAdicional> listForImportXml(List<Guid> idesProdutos, List<string> codigosItens)
        {
            if (idesProdutos.isEmpty() || codigosItens.isEmpty())
                return new List<Entity.ProdutoCodigoAdicional>();

            DAL.ProdutoCodigoAdicionalDAL db = new DAL.ProdutoCodigoAdicionalDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.inForGuid(() => db.tbl.Produto__Ide, idesProdutos) + " AND " +
                       DALCore.Databases.SqlRecords.SqlFilter.inForString(() => db.tbl.CodigoAdicional, codigosItens) + " AND " +
                       DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);

            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.CodigoAdicional);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO)
            };
            return db.listOrderBy();
        }

        /// <summary>
        /// Marks the selected codes APAGADO on the product and removes them from the pending
        /// collection, then rebuilds the product's list.
        /// </summary>
        public static void setRemoveCodigoAdicional(Entity.Produto produto, ObservableCollection<Entity.ProdutoCodigoAdicional> produtoCodigoAdicionalPreSave, List<Guid> idesCodigoAdicinal)
        {
            foreach (var item in produto.CodigoAdicional.Where(i => idesCodigoAdicinal.Contains(i.Ide)))
                item.Status = (int)Util.Enumerators.Registro.Status.APAGADO;

            // ToList takes a snapshot first. Removing items from the ObservableCollection while
            // enumerating its Where query would throw InvalidOperationException.
            foreach (var itemProdutoCodigoAdicional in produtoCodigoAdicionalPreSave.Where(i => idesCodigoAdicinal.Contains(i.Ide)).ToList())
                produtoCodigoAdicionalPreSave.Remove(itemProdutoCodigoAdicional);

            setCodigoAdicionalForSaveProduto(produto, produtoCodigoAdicionalPreSave);
        }

        /// <summary>
        /// When pending items exist, the product's list is replaced by its APAGADO items plus every
        /// pending item. Items that are not APAGADO are dropped, so the pending collection becomes
        /// the source of truth for active codes. For example, product [A active, B APAGADO] with
        /// pending [C, D] becomes [B, C, D]. An empty pending collection leaves the product's list
        /// untouched.
        /// </summary>
        public static void setCodigoAdicionalForSaveProduto(Entity.Produto produto, ObservableCollection<Entity.ProdutoCodigoAdicional> produtoCodigoAdicionalPreSave)
        {
            if (produtoCodigoAdicionalPreSave.Any())
            {
                produto.CodigoAdicional = produto.CodigoAdicional.Where(i => i.Status.isApagado()).ToList();
                produto.CodigoAdicional.AddRange(produtoCodigoAdicionalPreSave);
            }
        }

        /// <summary>
        /// Skipped entirely when the configuration flag is false. The database query in valExistis
        /// runs only when the in-memory check finds nothing, because || short-circuits. In memory,
        /// a pending item that is not APAGADO and has the same code counts as a duplicate when its
        /// Ide differs, or when its Ide is empty.
        /// </summary>
        public static void isValidDuplicado(bool configVerificarDuplicidade, Entity.ProdutoCodigoAdicional produtoCodigo, ObservableCollection<Entity.ProdutoCodigoAdicional> codigoAdicionalPreSave)
        {
            if (configVerificarDuplicidade && (codigoAdicionalPreSave.Any(i => i.CodigoAdicional.Equals(produtoCodigo.CodigoAdicional) && i.Status.isNotApagado() && (i.Ide.isNotEquals(produtoCodigo.Ide) || i.Ide.isEmpty())) || valExistis(produtoCodigo)))
                throw new Util.Exceptions.ExceptionFP("Código duplicado.");
        }

        /// <summary>
        /// True when either of two OR groups matches. In the first, another code row that is not
        /// APAGADO holds the same additional code. In the second, a product that is not APAGADO has
        /// the code as its Codigo, Codigo_Fabricante1, Codigo_Fabricante2 or Codigo_EAN.
        /// </summary>
        public static bool valExistis(Entity.ProdutoCodigoAdicional produtoCodigo)
        {
            DAL.ProdutoCodigoAdicionalDAL db = new DAL.ProdutoCodigoAdicionalDAL();
            // The related ProdutoDR record must be created before the join and the ProdutoDR
            // column lambdas below read its alias and fields.
            db.tbl.ProdutoDR = new DAL.DataRecords.ProdutoDR();
            // Because this is an inner join, the second OR group only reaches products that own at
            // least one additional-code row.
            db.join = DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.INNER, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoDR.Ide, db.tbl.TABLE_ALIAS);

            db.where = "((" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.CodigoAdicional) + ") AND \r\n                                (" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Ide) + ") AND \r\n                                (" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ")) OR\r\n                          ((" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Codigo) + " OR\r\n                            " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Codigo_Fabricante1) + " OR\r\n                            " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Codigo_Fabricante2) + " OR\r\n                            " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.ProdutoDR.Codigo_EAN) + ") AND \r\n                           (" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status) + "))";

            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.CodigoAdicional);
            // The same CodigoAdicional value is bound five times, once under each parameter name
            // the where text refers to. Each parameter must match a placeholder name built from
            // the same column expression.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.CodigoAdicional), System.Data.SqlDbType.VarChar, produtoCodigo.CodigoAdicional),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, produtoCodigo.Ide),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Codigo), System.Data.SqlDbType.VarChar, produtoCodigo.CodigoAdicional),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1), System.Data.SqlDbType.VarChar, produtoCodigo.CodigoAdicional),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2), System.Data.SqlDbType.VarChar, produtoCodigo.CodigoAdicional),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Codigo_EAN), System.Data.SqlDbType.VarChar, produtoCodigo.CodigoAdicional),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO)
            };
            return db.existsJoin();
        }

        #region Brigde

        /// <summary>
        /// Retorna lista de códigos adicionais
        /// </summary>
        public static List<Entity.ProdutoCodigoAdicional> listByBridge()
        {
            // Takes one page of rows changed within the bridge's date range, with no status
            // filter, so APAGADO rows are sent too.
            DAL.ProdutoCodigoAdicionalDAL db = new DAL.ProdutoCodigoAdicionalDAL();
            // The "IN" and "FN" suffixes give the two bounds of the same DataAlteracao column
            // separate parameter names, and the two parameters below must use the same suffixes.
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            // A stable ordering by Id keeps SKIP and TAKE pages from overlapping or skipping rows
            // between calls.
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.Id);
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Retorna a quantidade de códigos adicionais
        /// </summary>
        public static int countByBridge()
        {
            // Uses the same date-range filter as listByBridge, so the count is the total that
            // paging through listByBridge covers.
            DAL.ProdutoCodigoAdicionalDAL db = new DAL.ProdutoCodigoAdicionalDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.count();
        }

        /// <summary>
        /// A bulk status update rather than a delete. It sets only the Status field and does not
        /// change DataAlteracao, unlike save.
        /// </summary>
        public static void apagarCodigoAdicional(Guid produtoIde)
        {
            DAL.ProdutoCodigoAdicionalDAL db = new DAL.ProdutoCodigoAdicionalDAL();
            // The single Status parameter below is used twice: as the new value in this SET and as
            // the excluded value in the where clause. Rows already APAGADO are therefore skipped.
            db.field = DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.Status);

            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) + ") AND " +
                       "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqualOnlyField(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produtoIde),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.APAGADO)
            };
            db.updateField();
        }
        #endregion
    }
}
