/*
 * Applies business rules to sector records: validation, insert-or-update keyed on the Guid Ide,
 * soft delete, and lookups that skip soft-deleted rows. Each query builds a fresh SetorDAL, sets a
 * where string from SqlFilter helpers, and sets a parameter list whose names come from
 * SqlFilter.get so they match the placeholders. It then calls one DAL fetch method. The save
 * method runs isValid, which calls isValidExisteSetorComMesmoCodigo, and then lets valNotExists
 * choose insert or update. The delTransaction method chains isValidDelete, get and save. The
 * listAllBridge method reads its date window from DateRangeToSync, which comes in through the
 * static import of BridgeBLL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using DAL;
using DALCore.Databases;
using Util.Extensions;
using Entity;
using Util.Exceptions;
using DALCore.Databases.SqlRecords;
using static BLL.BridgeBLL;

namespace BLL
{
    public class SetorBLL
    {
        /// <summary>
        /// Throws ExceptionFP at the first rule that fails. The two field checks run before the
        /// duplicate check, which is the only one that queries the database.
        /// </summary>
        public static void isValid(Setor obj)
        {
            if (obj.Codigo.isZero())
                throw new ExceptionFP("Código deve ser maior que 1");

            if (obj.Nome.isEmpty())
                throw new ExceptionFP("Nome é obrigatório");

            // The duplicate query leaves out the record's own Ide, so updating a sector that keeps
            // its code does not count as a duplicate.
            if (isValidExisteSetorComMesmoCodigo(obj))
                throw new ExceptionFP("Código duplicado.");
        }

        public static void save(Setor obj)
        {
            SetorDAL dalSetor = new SetorDAL();

            // Ide must be set before isValid and valNotExists, because both query by it. A freshly
            // generated Guid matches no row, so the record is inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // Outside bridge sync, the change time is stamped and SaveWeb is cleared. During sync,
            // the incoming values are kept as they are. Data_Alteracao is the column that
            // listAllBridge filters on.
            if (!Login.get.IsSyncBridge)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            isValid(obj);

            // valNotExists does not filter on Status, so a row with the same Ide that is marked
            // DELETAR is updated rather than inserted again.
            if (valNotExists(obj))
                dalSetor.insert(obj);
            else
                dalSetor.update(obj);
        }

        public static void delTransaction(Guid ide)
        {
            try
            {
                // The relation checks run before BeginTransaction. Any exception they throw still
                // passes through the catch block below.
                isValidDelete(ide);
                DbHelper.instance.BeginTransaction();

                Setor obj = get(ide);
                // The row stays in the table and only its Status changes. Routing this through
                // save means it is validated again and, outside bridge sync, gets a new
                // Data_Alteracao.
                obj.Status = Util.Enumerators.Registro.Status.DELETAR.toInt();
                save(obj);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                // Any failure between the checks and Commit ends here. The bare throw rethrows the
                // original exception with its stack trace.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static Setor get(Guid ide)
        {
            SetorDAL db = new SetorDAL();

            // The Ide match and the Status exclusion are combined with AND. The second parameter
            // binds DELETAR, so soft-deleted sectors are never returned.
            db.where = (
                SqlFilter.equal(() => db.tbl.Ide)
                + " AND "
                + SqlFilter.notEqual(() => db.tbl.Status)
            );

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.DELETAR.toInt()),
            };

            return db.get();
        }

        public static Setor get(int codigo)
        {
            SetorDAL db = new SetorDAL();

            db.where = (
                SqlFilter.equal(() => db.tbl.Codigo)
                + " AND "
                + SqlFilter.notEqual(() => db.tbl.Status)
            );

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Codigo), System.Data.SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.DELETAR.toInt()),
            };

            return db.get();
        }
        public static List<Setor> listAllBridge()
        {
            SetorDAL db = new SetorDAL();

            // The "IN" and "FN" suffixes name the two bounds of the between filter. The two
            // parameters below use the same suffixes, bound to the sync window's StartDate and
            // EndDate.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Data_Alteracao, "IN", null), System.Data.SqlDbType.DateTime, DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, DateRangeToSync.EndDate),
            };

            return db.list();
        }

        /// <summary>
        /// skip and take go to listOrderByPagination. If order_by is empty, results are sorted by
        /// Nome ascending; otherwise the caller's order_by string is used as it is.
        /// </summary>
        public static List<Setor> list(string search_criteria, string order_by = "", int skip = 0, int take = 0)
        {
            SetorDAL db = new SetorDAL();
            db.skip = skip;
            db.take = take;
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.orderby = string.IsNullOrEmpty(order_by) ? (SqlOrderBy.ascending(() => db.tbl.Nome) ?? "") : order_by;
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.DELETAR.toInt()),
            };

            if (! string.IsNullOrEmpty(search_criteria))
            {
                // A leading "*" switches to multi-term matching. For "*abc*def", the text is
                // upper-cased, the first character is dropped and the rest is split on '*' into
                // ABC and DEF. likeAll then matches these against Nome or Codigo, and no
                // parameters are added here.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    var search = search_criteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where += " AND (" +
                        SqlFilter.likeAll(() => db.tbl.Nome, search) + " OR " +
                        SqlFilter.likeAll(() => db.tbl.Codigo, search) + ") ";
                }
                else
                {
                    // Without a leading "*", this is a prefix search: "ab" binds "ab%" to both
                    // Nome and Codigo, and a row matches if either one starts with it.
                    db.where += " AND (" + SqlFilter.like(() => db.tbl.Nome) + " OR " + SqlFilter.like(() => db.tbl.Codigo) + ")";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Nome), System.Data.SqlDbType.VarChar, (search_criteria + "%")));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Codigo), System.Data.SqlDbType.VarChar, (search_criteria + "%")));
                }
            }

            return db.listOrderByPagination();

        }
        /// <summary>
        /// Builds the same query as get(int): a match on Codigo with DELETAR rows left out.
        /// </summary>
        public static Setor getSemProduto(int codigoSetor)
        {
            SetorDAL db = new SetorDAL();

            db.where = (
                SqlFilter.equal(() => db.tbl.Codigo)
                + " AND "
                + SqlFilter.notEqual(() => db.tbl.Status)
            );

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Codigo), System.Data.SqlDbType.Int, codigoSetor),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.DELETAR.toInt()),
            };

            return db.get();
        }

        /// <summary>
        /// Reads Codigo from rows where it is greater than 0 and less than 9999, and adds one to
        /// the value getLast returns. Codes at or above 9999 are ignored. This query has no Status
        /// filter, so soft-deleted sectors still count.
        /// </summary>
        public static int nextCodigo()
        {
            SetorDAL db = new SetorDAL();

            db.field = SqlField.tableAndField(() => db.tbl.Codigo) ?? "";

            db.where =
                SqlFilter.greater(() => db.tbl.Codigo, null, "min")
                    + " AND "
                    + SqlFilter.less(() => db.tbl.Codigo)
                    + " ";

            // The plain Codigo parameter is the upper bound, 9999. The one with the "min" suffix
            // is the lower bound, 0, matching the suffix given to SqlFilter.greater.
            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Codigo), System.Data.SqlDbType.Int,9999),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Codigo, "min", null), System.Data.SqlDbType.Int, 0)
            };

            return db.getLast() + 1;

        }

        /// <summary>
        /// Checks tables, cards, favourite products, market classifications and employees, in that
        /// order. The first related record found stops the delete with its own message.
        /// </summary>
        public static void isValidDelete(Guid ide)
        {
           
                if (MesaBLL.existJoinMesaSetor(ide))
                throw new ExceptionFP("Não é possível apagar o setor, pois existe mesa/cartão relacionado.");


                if (Favorito_ProdutoBLL.existeJuncaoSetor(ide))
                throw new ExceptionFP("Não é possível apagar o setor, pois existe produto favorito relacionado.");


                if (Classificacao_MercadologicaBLL.valExistsSetor(ide))
                    throw new ExceptionFP("Não é possível apagar o setor, pois existe classificação mercadológica relacionada.");


                if (FuncionarioBLL.valExistsSetorRelacionado(ide))
                throw new ExceptionFP("Não é possível apagar o setor, pois existe funcionário relacionado.");
            

        }        

        public static List<Setor> listSetorByIdes(List<Guid> listIdesSetor)
        {
            // An empty list returns an empty result without running a query.
            if (listIdesSetor.isEmpty()) return new List<Setor> { };

            SetorDAL db = new SetorDAL();

            // inForGuid puts the Guid list into the filter text. Only the Status exclusion is
            // bound as a parameter.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listIdesSetor) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status) + "";

            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), System.Data.SqlDbType.Int,Util.Enumerators.Registro.Status.DELETAR.toInt())
            };

            return db.list();
        }
        /// <summary>
        /// Validar se existe Setor com o mesmo código só que com OUTRA chave primária
        /// </summary>
        public static bool isValidExisteSetorComMesmoCodigo(Setor obj)
        {
            SetorDAL db = new SetorDAL();

            db.where = (SqlFilter.notEqual(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status));

            db.param = new List<SqlParameter>{
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Status), System.Data.SqlDbType.Int,Util.Enumerators.Registro.Status.DELETAR.toInt()),
            };

            return db.exists();
        }

        /// <summary>
        /// Returns true when no row has this Ide, whatever its Status. save uses this to choose
        /// insert over update.
        /// </summary>
        public static bool valNotExists(Setor setor)
        {
            SetorDAL db = new SetorDAL();

            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>{
                 SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, setor.Ide),
            };

            return db.notExists();
        }
    }
}
