/*
 * Validates, saves, soft-deletes and queries second-level chart-of-accounts records, each with a
 * code, a name and a parent PlanoConta3 linked by Ide and code. Every method builds a fresh
 * PlanoConta2DAL, fills its where, param and sometimes select, join or paging fields with
 * parameterized filters, then runs a single DAL call. Writes flow from saveTransaction or del into
 * save, which assigns an Ide, runs isValid and then chooses update or insert through valExists,
 * all inside a DbHelper transaction. Deletion only sets Status to Apagado, and most reads exclude
 * such rows; valExists and listAllBridge do not filter on Status.
 */
using Entity;
using Entity.Enumerators;
using Util.Extensions;
using Util.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using Util.Enumerators;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL {
    public class PlanoConta2BLL {
        /// <summary>
        /// Throws ExceptionFP on the first failed rule, so the order decides the message. A code of
        /// 12345 passes the 1 to 99999 range check and is then rejected as a fixed system record,
        /// which leaves 1 to 9999 for user records. The duplicate-code check runs only for records
        /// that are not being deleted, so del can save a row regardless of other rows sharing its
        /// code.
        /// </summary>
        public static void isValid(PlanoConta2 obj) {
            if (obj.Codigo.isZero()) throw new ExceptionFP("Código é obrigatório.");
            if (obj.Codigo < 1 || obj.Codigo > 99999) throw new ExceptionFP("Código deve ser entre 1 e 99999.");
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório.");
            if (obj.Codigo > 9999) throw new ExceptionFP("Esse Plano de Contas não pode ser alterado porque é fixo do sistema");
            if (obj.PlanoConta3__Codigo.isZero()) throw new ExceptionFP("Selecione um Plano 3");
            if (obj.Status.isNotApagado() && valExistsCodigo(obj)) throw new ExceptionFP("Não é possível utilizar esse código.");

            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (obj.PlanoConta3__Ide.isEmpty()) throw new ExceptionFP("Ide do plano de conta3 é obrigatório.");
        }
        /// <summary>
        /// Blocks deletion while PlanoConta1BLL reports a related first-level record for this Ide;
        /// del calls it before opening its transaction.
        /// </summary>
        public static void isValidDelete(Guid ide) {
            if (PlanoConta1BLL.verifAnyByPlanoConta2(ide)) throw new ExceptionFP("Não é possível deletar esse Plano Conta 2, pois existe um Plano Conta relacionado a ele.");
        }
        /// <summary>
        /// Returns true when any non-deleted PlanoConta2 points at the given PlanoConta3 Ide, so a
        /// caller can refuse to remove a parent that still has children.
        /// </summary>
        public static bool verifAnyByPlanoConta3(Guid ide) {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.PlanoConta3__Ide) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.PlanoConta3__Ide),
                                          System.Data.SqlDbType.UniqueIdentifier, ide),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status),
                                          System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.exists();
        }
        /// <summary>
        /// Looks up by Ide alone, with no Status filter, so a soft-deleted row still counts as
        /// existing; this makes save update that row instead of inserting a second one with the
        /// same Ide.
        /// </summary>
        public static bool valExists(PlanoConta2 obj) {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide),
                                          System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                };
            return db.exists();
        }

        /// <summary>
        /// True when another non-deleted row, one with a different Ide, already uses this code;
        /// excluding the record's own Ide lets an existing record be saved again with its unchanged
        /// code.
        /// </summary>
        public static bool valExistsCodigo(PlanoConta2 obj) {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Ide) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo),
                                          System.Data.SqlDbType.Int, obj.Codigo),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide),
                                          System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status),
                                          System.Data.SqlDbType.Int, Registro.Status.Apagado)
                };
            return db.exists();
        }
        /// <summary>
        /// The Ide must be set before isValid, which requires a non-empty Ide, and before
        /// valExists, which looks it up. Outside the sync bridge the change time is stamped and
        /// SaveWeb cleared; DataAlteracao is the column listAllBridge filters on. Calls made during
        /// bridge sync keep the incoming values unchanged.
        /// </summary>
        public static void save(PlanoConta2 obj) {
            PlanoConta2DAL db = new PlanoConta2DAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // The Ide is already set, so the update-or-insert choice depends only on whether a row
            // with that Ide exists, deleted or not.
            if (Login.get.IsSyncBridge == false) {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            if (valExists(obj)) db.update(obj);
            else db.insert(obj);
        }
        /// <summary>
        /// Permission check, audit log and save all run inside one transaction; any exception,
        /// including a failed permission or validation, rolls it back and is rethrown to the
        /// caller.
        /// </summary>
        public static void saveTransaction(PlanoConta2 obj) {
            try {

                DbHelper.instance.BeginTransaction();
                if (Login.get.IsSyncBridge == false) {
                    // Only interactive users are checked for Gravar permission and logged with the
                    // record's code; sync bridge saves skip both.
                    PermissionValidatorBLL.valPermissao(Tela.PlanoConta2, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.PlanoConta2.logGravou(obj.Codigo.ToString()), Tela.PlanoConta2);
                }


                save(obj);

                DbHelper.instance.Commit();
            }
            catch {
                DbHelper.instance.Rollback();
                throw;
            }
        }


        /// <summary>
        /// Soft delete: loads the live record, checks for dependent first-level records, then saves
        /// it with Status Apagado. Because isValid skips the duplicate-code check for deleted rows,
        /// the save is not refused over another row sharing the code. The permission check and log
        /// that saveTransaction adds are not run here.
        /// </summary>
        public static void del(Guid ide) {
            try {
                var objDel = get(ide);
                isValidDelete(objDel.Ide);

                DbHelper.instance.BeginTransaction();
                objDel.Status = Registro.Status.Apagado.toInt();
                save(objDel);

                DbHelper.instance.Commit();
            }
            catch {
                DbHelper.instance.Rollback();
                throw;
            }
        }
        /// <summary>
        /// Hands straight to the DAL's delAll with no validation, transaction or status filter in
        /// this method.
        /// </summary>
        public static void delAll() {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.delAll();
        }
        /// <summary>
        /// Proposes the next user code from non-deleted rows whose code is greater than the "min"
        /// parameter 0 and less than 9999, keeping fixed system codes out of the sequence. If
        /// getLast returns 120, the result is 121.
        /// </summary>
        public static int nextCodigo() {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.field = SqlField.tableAndField<int>(() => db.tbl.Codigo) ?? "";
            db.where = SqlFilter.greater<int>(() => db.tbl.Codigo, null, "min") + @" AND 
                          " + SqlFilter.less<int>(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo),
                                          System.Data.SqlDbType.Int,9999),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo,"min"),
                                          System.Data.SqlDbType.Int,0),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status),
                                          System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.getLast() + 1;
        }
        /// <summary>
        /// Looks up a live record by its numeric code; deleted rows with the same code are ignored.
        /// </summary>
        public static PlanoConta2 get(int pk) {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo),
                                          System.Data.SqlDbType.Int, pk),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status),
                                          System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.get();
        }
        /// <summary>
        /// Same lookup as get by code, but also loads the parent PlanoConta3 columns. The inner
        /// join means a record whose parent row is missing is not returned at all.
        /// </summary>
        public static PlanoConta2 getTipo(int pk) {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.PlanoConta3DR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.PlanoConta3DR.TABLE_ALIAS,
                                            () => db.tbl.PlanoConta3__Ide, () => db.tbl.PlanoConta3DR.Ide,
                                            db.tbl.TABLE_ALIAS) ?? "";

            db.where = SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo),
                                          System.Data.SqlDbType.Int, pk),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status),
                                          System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.getJoin();
        }
        /// <summary>
        /// Paged list of live records with parent data. The left join keeps records even when the
        /// parent row is missing, unlike getTipo. With no order_by the list is sorted by Nome
        /// ascending; otherwise order_by is used as given, and getCustomOrderByName can turn grid
        /// property names into table columns for it.
        /// </summary>
        public static List<PlanoConta2> list(string search_criteria, string order_by, int skip, int take) {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.select = db.tbl.allFields() + ", \r\n" +
                           db.tbl.PlanoConta3DR.allFields();

            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.PlanoConta3DR.TABLE_ALIAS,
                                            () => db.tbl.PlanoConta3__Ide, () => db.tbl.PlanoConta3DR.Ide,
                                            db.tbl.TABLE_ALIAS) ?? "";
            db.where = "(" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";

            db.orderby = order_by.isEmpty() ? SqlOrderBy.ascending<int>(() => db.tbl.Nome) ?? "" : order_by;

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status),
                                      System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            if (search_criteria.isNotEmpty()) {
                // A search beginning with "*" is uppercased, has that star removed and is split on
                // the remaining stars; "*casa*luz" gives the terms CASA and LUZ, which likeAll
                // applies to Nome or to Codigo.
                if (search_criteria.Substring(0, 1).Equals("*")) {
                    var listSearchandAll = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND ((" + SqlFilter.likeAll<int>(() => db.tbl.Nome, listSearchandAll, true, alias: "") + @")
                                    OR (" + SqlFilter.likeAll<int>(() => db.tbl.Codigo, listSearchandAll, true, alias: "") + "))";
                }
                else {
                    // Plain searches are a prefix match on name or code: "ven" is sent as "ven%"
                    // for both columns.
                    db.where += " AND ((" + SqlFilter.like<int>(() => db.tbl.Nome) + @")
                                    OR (" + SqlFilter.like<int>(() => db.tbl.Codigo) + "))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nome),
                                                       System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo),
                                                       System.Data.SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            // Paging values are passed through unchanged; listJoinOrderByPagination applies them
            // together with the join and ordering set above.
            db.skip = skip;
            db.take = take;
            return db.listJoinOrderByPagination();
        }
        /// <summary>
        /// Returns every row changed within the BridgeBLL sync date range, deleted rows included,
        /// so deletions are also sent; the "IN" and "FN" suffixes name the start and end parameters
        /// used by the between filter.
        /// </summary>
        public static List<PlanoConta2> listAllBridge() {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>() {
                            SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"),
                                                                    System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                            SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"),
                                                                    System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
                              };
            return db.list();
        }
        /// <summary>
        /// An empty parent list returns an empty list without touching the database. Otherwise it
        /// matches children by the parents' codes rather than their Ides, excluding deleted rows.
        /// </summary>
        public static List<PlanoConta2> listByPlano3(List<PlanoConta3> planoContaPai) {
            if (planoContaPai.Any() == false) return new List<PlanoConta2>();
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.where = "(" + SqlFilter.inForInt<int>(() => db.tbl.PlanoConta3__Codigo, planoContaPai.Select(i => i.Codigo).ToList()) + ") AND (" +
                    SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.list();
        }
        /// <summary>
        /// Maps a property name from the entity to a table-qualified column for ORDER BY: Nome and
        /// Codigo map to this table, while the parent name and the short type map to PlanoConta3
        /// columns. Any other value is returned unchanged.
        /// </summary>
        public static string getCustomOrderByName(string field) {
            PlanoConta2DAL db = new PlanoConta2DAL();
            var obj = new PlanoConta2();
            if (field.Equals(SqlField.onlyField<string>(() => obj.Nome)))
                return SqlField.tableAndField<int>(() => db.tbl.Nome);
            else if (field.Equals(SqlField.onlyField<int>(() => obj.Codigo)))
                return SqlField.tableAndField<int>(() => db.tbl.Codigo);
            else if (field.Equals(SqlField.onlyField<string>(() => obj.PlanoConta3__Nome)))
                return SqlField.tableAndField<int>(() => db.tbl.PlanoConta3DR.Nome);
            else if (field.Equals(SqlField.onlyField<string>(() => obj.PlanoConta3__getTipoShort)))
                return SqlField.tableAndField<int>(() => db.tbl.PlanoConta3DR.Tipo);
            else
                return field;
        }
        public static List<PlanoConta2> listPlanoConta2ByIde(List<Guid> listPlanoConta)
        {
            // Returns an empty list for an empty input before any query is built.
            if (listPlanoConta.isEmpty()) return new List<PlanoConta2>();
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Ide, listPlanoConta) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status),
                                          System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.list();
        }

        /// <summary>
        /// Same test as valExistsCodigo, another live row with this code and a different Ide, but
        /// with the status value converted through toInt.
        /// </summary>
        public static bool isValidExistePlanoConta2ComMesmoCodigo(PlanoConta2 obj) {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.where = SqlFilter.notEqual<int>(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide),
                                      System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo),
                                      System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status),
                                      System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Loads a live record by Ide and excludes deleted rows; del uses this to fetch the record
        /// it will mark as Apagado.
        /// </summary>
        public static PlanoConta2 get(Guid ide) {
            PlanoConta2DAL db = new PlanoConta2DAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide),
                                          System.Data.SqlDbType.UniqueIdentifier, ide),
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status),
                                          System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.get();
        }
    }
}
