/*
 * Reads, lists, clones, saves and soft-deletes cash registers through CaixaDAL. Each query is
 * built by setting where, param, orderby or field on a new DAL instance, and its parameter names
 * come from the same SqlFilter.get expressions used in the filter text. A deleted register keeps
 * its row: get by code and the lists skip it by Status, while get by Ide still returns it, and del
 * relies on that. save fills a missing Ide, validates, then inserts or updates depending on
 * whether that Ide exists. saveTransaction and del wrap it in one DbHelper transaction with the
 * permission check and log entry, rolling back and rethrowing on any exception.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Util.CustomClasses;

namespace BLL
{
    /// <summary>
    /// Cash registers (Caixa): lookups, the next code, cloning a register's settings and the
    /// checks made before a register's session is closed.
    /// </summary>
    public class CaixaBLL
    {
        #region Get

        /// <summary>
        /// The register of the code, deleted ones left out; an empty register when there is none.
        /// </summary>
        public static Caixa get(int codigo)
        {
            var db = new CaixaDAL();
            // Both conditions are needed because a code can still belong to a deleted register.
            // Without the Status filter, get would return that register and isValidClone would
            // refuse the code.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Unlike get by code, this does not filter Status, so a deleted register is still found;
        /// del loads its record this way.
        /// </summary>
        public static Caixa get(Guid ide)
        {
            var db = new CaixaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        /// <summary>
        /// The last code in use (deleted registers included, since their code stays taken) plus one.
        /// </summary>
        public static int nextCodigo()
        {
            var db = new CaixaDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo);
            // Only codes above zero take part in the lookup, and the filter and its parameter are
            // named from the same Codigo expression.
            db.where = SqlFilter.greater(() => db.tbl.Codigo);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, 0) };
            return db.getLast() + 1;
        }

        #endregion

        #region Lists

        /// <summary>
        /// Registers by name, filtered by name or code prefix; take 0 gives them all.
        /// </summary>
        public static List<Caixa> list(string search_criteria, string order_by, int skip, int take, bool filtrarInativos = true)
        {
            var db = new CaixaDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()) };

            // The text is matched as a prefix against the name and, as text, against the code:
            // searching 12 finds names starting with 12 and codes such as 12, 120 or 1234.
            if (search_criteria.isNotEmpty())
            {
                db.where += " AND ((" + SqlFilter.like(() => db.tbl.Nome) + ") OR (" + SqlFilter.like(() => db.tbl.Codigo, null, null, "", false) + "))";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, search_criteria + "%"));
            }

            // Inactive registers are hidden unless the flag is false; deleted ones stay hidden by
            // the Status condition above whatever the flag says.
            if (filtrarInativos)
            {
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.Inativo) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }

            // An order_by passed in is used as given; otherwise the order is name ascending.
            db.orderby = order_by.isNotEmpty() ? order_by : SqlOrderBy.ascending(() => db.tbl.Nome);

            // take 0 skips paging, ignores skip and returns every match; any other take returns
            // one page, e.g. skip 20 and take 10 give matches 21 to 30.
            if (take.isZero()) return db.listOrderBy();

            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Uses no search, default order and no paging, and includes inactive registers, but still
        /// leaves out deleted ones.
        /// </summary>
        public static List<Caixa> listAll() => list(string.Empty, string.Empty, 0, 0, false);

        public static List<Caixa> listCaixaByIdes(List<Guid> ides)
        {
            // An empty list returns at once, so no IN filter is built without values; there is no
            // Status filter here, so deleted registers whose Ide is listed come back too.
            if (ides.isEmpty()) return new List<Caixa>();

            var db = new CaixaDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides);
            return db.list();
        }

        #endregion

        #region Clone

        public static void isValidClone(int codigo)
        {
            // The new code must be above zero and free among non-deleted registers; a code held
            // only by a deleted register passes, since get by code skips it.
            if (codigo.isLessThanEqualToZero())
                throw new ExceptionFP("Informe o código do novo caixa.");
            if (get(codigo).Codigo.isNotZero())
                throw new ExceptionFP("Já existe um caixa com o código " + codigo + ".");
        }

        /// <summary>
        /// A new register with the settings of the original and the given code, not yet saved
        /// (the register screen opens it to be completed and saved).
        /// </summary>
        public static Caixa cloneCaixa(int codigoOriginal, int codigoNovo)
        {
            // The new code is checked first, so a taken code fails before the original is read.
            isValidClone(codigoNovo);

            Caixa original = get(codigoOriginal);
            if (original.Codigo.isZero())
                throw new ExceptionFP("Caixa de origem não encontrado.");

            // The deep copy is detached from the original. An empty Ide makes save generate a new
            // one and insert, and Id is 0. The copy takes the given code and Active status and
            // gets an empty movement list, so none of the original's cash history is carried over.
            Caixa clone = original.deepCloneByExpressionTree();
            clone.Ide = Guid.Empty;
            clone.Id = 0;
            clone.Codigo = codigoNovo;
            clone.SaveWeb = false;
            clone.Status = Registro.Status.Ativo.toInt();
            clone.Movimentacao = new List<Financeiro_Caixa>();
            return clone;
        }

        #endregion

        /// <summary>
        /// A register may refuse to close while tables, orders or deliveries are still open.
        /// </summary>
        public static void isvalidFecharCaixa(Caixa caixa)
        {
            // Each flag is tested before its query, so a register without the flag never runs that
            // query; the first kind found open stops the close with its own message.
            if (caixa.BloquearFechamentoMesaAberto && MesaBLL.verifyMesaAberta())
                throw new ExceptionFP("Existem mesas/comandas em aberto. Finalize-as antes de fechar o caixa.");
            if (caixa.BloquearFechamentoPedidoAberto && MesaBLL.verifyPedidoAberto())
                throw new ExceptionFP("Existem pedidos em aberto. Finalize-os antes de fechar o caixa.");
            if (caixa.BloquearFechamentoDeliveryAberto && MesaBLL.verifyDeliveryAberto())
                throw new ExceptionFP("Existem deliverys em aberto. Finalize-os antes de fechar o caixa.");
        }

        public static void isValid(Caixa obj)
        {
            // Inside save the Ide is generated just before this call, so on that path this check
            // cannot fail.
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Codigo.isLessThanEqualToZero())
                throw new ExceptionFP("Código é obrigatório.");
            if (obj.Nome.isEmpty())
                throw new ExceptionFP("Nome é obrigatório");
        }

        public static bool valNotExists(Caixa obj)
        {
            CaixaDAL db = new CaixaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };

            // Existence is by Ide only, deleted rows included, so saving a deleted register
            // updates its row instead of inserting a second one.
            return db.notExists();
        }

        public static void save(Caixa obj)
        {
            // The Ide must be generated before isValid, which rejects an empty one. A new Ide then
            // finds no row in valNotExists, so the register is inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // When running as the sync bridge, the incoming Data_Alteracao is kept instead of
            // being replaced by the local clock.
            if (!Login.get.IsSyncBridge)
                obj.Data_Alteracao = DateTime.Now;
            obj.SaveWeb = false;
            CaixaDAL db = new CaixaDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static void saveTransaction(Caixa obj)
        {
            try
            {
                // The permission check, the log entry and the save share this transaction. A
                // failed save also rolls back the log entry already written.
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.Caixa, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Caixa.logGravou(obj.Codigo.ToString()), Tela.Caixa);
                }
                save(obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Marks the register deleted; its movements stay.
        /// </summary>
        public static void del(Guid pk)
        {
            try
            {
                // The permission is checked before the transaction begins. The log entry is
                // written first inside it and is undone along with the status change if get or
                // save throws.
                PermissionValidatorBLL.valPermissao(Tela.Caixa, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Caixa.logApagou(pk.ToString()), Tela.Caixa);
                var obj = get(pk);
                // Only Status changes here. save then finds the existing row by Ide and updates
                // it, refreshing Data_Alteracao unless running as the sync bridge.
                obj.Status = Registro.Status.EXCLUIDO.toInt();
                save(obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
