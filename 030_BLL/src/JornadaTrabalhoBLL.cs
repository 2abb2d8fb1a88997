/*
 * Holds the business rules for work schedules (JornadaTrabalho): validation, saving, soft
 * deletion, lookups, a paged search, the next free code and a date-range listing for sync. Saving
 * follows one path: an Ide is filled in, break totals are computed, the record is validated, and
 * then it is inserted or updated depending on whether a live row with that Ide exists. Deletion
 * does not remove rows; it marks Status as Excluido and saves again. Every query except the sync
 * listing excludes rows whose Status is Excluido. The transactional wrappers begin a transaction
 * on DbHelper.instance, then commit, or roll back and rethrow.
 */
using DAL;
using Entity;
using Util;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class JornadaTrabalhoBLL
    {

        /// <summary>
        /// Ide must be non-empty and Codigo non-zero. The fixed-break and flexible-break checks
        /// each run only when their own predicate on the schedule is true.
        /// </summary>
        public static void isValid(JornadaTrabalho obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Codigo.isZero()) throw new ExceptionFP("Código é obrigatório.");


            if (obj.isIntervaloFixo())
                validIntervaloFixo(obj);

            if (obj.isIntervaloFlexivel())
                validIntervaloFlexivel(obj);
        }

        /// <summary>
        /// For each day, the length from entry to exit must be at least the length of the break.
        /// For example, 08:00–17:00 (9h) with a 12:00–13:00 break (1h) passes, while a 10h break on
        /// that day throws. Only the two lengths are compared; where the break sits in the day is
        /// not checked.
        /// </summary>
        public static void validIntervaloFixo(JornadaTrabalho obj)
        {
            if (obj.SaidaSegunda - obj.EntradaSegunda < obj.IntervaloFimSegunda - obj.IntervaloInicioSegunda) throw new ExceptionFP("Horário inválido.");
            if (obj.SaidaTerca - obj.EntradaTerca < obj.IntervaloFimTerca - obj.IntervaloInicioTerca) throw new ExceptionFP("Horário inválido.");
            if (obj.SaidaQuarta - obj.EntradaQuarta < obj.IntervaloFimQuarta - obj.IntervaloInicioQuarta) throw new ExceptionFP("Horário inválido.");
            if (obj.SaidaQuinta - obj.EntradaQuinta < obj.IntervaloFimQuinta - obj.IntervaloInicioQuinta) throw new ExceptionFP("Horário inválido.");
            if (obj.SaidaSexta - obj.EntradaSexta < obj.IntervaloFimSexta - obj.IntervaloInicioSexta) throw new ExceptionFP("Horário inválido.");
            if (obj.SaidaSabado - obj.EntradaSabado < obj.IntervaloFimSabado - obj.IntervaloInicioSabado) throw new ExceptionFP("Horário inválido.");
            if (obj.SaidaDomingo - obj.EntradaDomingo < obj.IntervaloFimDomingo - obj.IntervaloInicioDomingo) throw new ExceptionFP("Horário inválido.");
        }

        /// <summary>
        /// For each day, total hours minus total break must not be negative. For example, 8.0 − 1.0
        /// passes and 1.0 − 2.0 throws. In fixed mode, these totals have just been filled by
        /// calcIntervalo when called from save.
        /// </summary>
        public static void validIntervaloFlexivel(JornadaTrabalho obj)
        {
            if (obj.TotalHorasSegunda - obj.TotalIntervaloSegunda < 0.0m) throw new ExceptionFP("Horário inválido.");
            if (obj.TotalHorasTerca - obj.TotalIntervaloTerca < 0.0m) throw new ExceptionFP("Horário inválido.");
            if (obj.TotalHorasQuarta - obj.TotalIntervaloQuarta < 0.0m) throw new ExceptionFP("Horário inválido.");
            if (obj.TotalHorasQuinta - obj.TotalIntervaloQuinta < 0.0m) throw new ExceptionFP("Horário inválido.");
            if (obj.TotalHorasSexta - obj.TotalIntervaloSexta < 0.0m) throw new ExceptionFP("Horário inválido.");
            if (obj.TotalHorasSabado - obj.TotalIntervaloSabado < 0.0m) throw new ExceptionFP("Horário inválido.");
            if (obj.TotalHorasDomingo - obj.TotalIntervaloDomingo < 0.0m) throw new ExceptionFP("Horário inválido.");
        }

        /// <summary>
        /// Blocks deletion while any non-deleted employee row still points to this schedule's Ide.
        /// </summary>
        public static void isValidDelete(Guid pk)
        {
            if (hasAnyFuncionario(pk))
                throw new ExceptionFP("Não é possível excluir a jornada! Ela está sendo utilizada por um ou mais funcionários.");
        }

        /// <summary>
        /// Returns true when no row has this Ide with a Status other than Excluido. This choice
        /// decides between insert and update in save.
        /// </summary>
        public static bool valNotExists(JornadaTrabalho obj)
        {
            var db = new JornadaTrabalhoDAL();
            db.where = $"({SqlFilter.equal<int>(() => db.tbl.Ide)}) AND " +
                $"({SqlFilter.notEqual<int>(() => db.tbl.Status)})";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.notExists();

        }

        /// <summary>
        /// The order of steps matters. The Ide is generated first because both isValid and
        /// valNotExists depend on it. Break totals are computed before validation so the flexible
        /// check sees current values.
        /// </summary>
        public static void save(JornadaTrabalho obj)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            calcIntervalo(obj);
            isValid(obj);
            // Copies the type key from the attached type object, so objTipoJornadaTrabalho must be
            // populated before saving.
            obj.JornadaTipo__Ide = obj.objTipoJornadaTrabalho.Ide;

            var db = new JornadaTrabalhoDAL();
            // During a soft delete, the stored row is still active at this point, so valNotExists
            // returns false and the Excluido status is written by update.
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }


        /// <summary>
        /// The log entry is written inside the same transaction as the delete, so both commit or
        /// roll back together.
        /// </summary>
        public static void delWithTransaction(Guid pk)
        {
            try
            {
                isValidDelete(pk);
                PermissionValidatorBLL.valPermissao(Tela.JornadaTrabalho, TipoPermissionEnumerator.Apagar, null);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.JornadaTrabalho.logApagou(pk.ToString()), Tela.JornadaTrabalho, false);
                delete(pk);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Soft delete: loads the live record, sets its Status to Excluido and sends it through the
        /// normal save path, including validation.
        /// </summary>
        public static void delete(Guid pk)
        {
            var obj = get(pk);
            obj.Status = Registro.Status.Excluido.toInt();
            save(obj);
        }


        #region get

        /// <summary>
        /// Loads one non-deleted schedule by key with the DAL's default select and no join.
        /// </summary>
        public static JornadaTrabalho get(Guid pk)
        {
            var db = new JornadaTrabalhoDAL();
            db.where = $"({SqlFilter.equal<int>(() => db.tbl.Ide)}) AND " +
                $"({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt() )
            };
            return db.get();
        }

        /// <summary>
        /// Loads a non-deleted schedule by Codigo along with its type columns. The LEFT join keeps
        /// schedules that have no matching type row.
        /// </summary>
        public static JornadaTrabalho get(int codigo)
        {
            var db = new JornadaTrabalhoDAL();
            db.select = db.tbl.allFields() + ", " +
                        db.tbl.tipoJornadaTrabalhoDR.allFields();

            db.where = $"({SqlFilter.equal<int>(() => db.tbl.Codigo)}) AND " +
                $"({SqlFilter.notEqual<int>(() => db.tbl.Status)})";

            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT,
                                        db.tbl.tipoJornadaTrabalhoDR.TABLE_ALIAS, () => db.tbl.JornadaTipo__Ide, () => db.tbl.tipoJornadaTrabalhoDR.Ide,
                                        db.tbl.TABLE_ALIAS);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt() )
            };

            return db.getJoin();
        }

        #endregion get


        #region bridge
        /// <summary>
        /// Returns rows whose DataAlteracao lies between the sync range's StartDate and EndDate. No
        /// Status filter is applied, so rows marked Excluido are included.
        /// </summary>
        public static List<JornadaTrabalho> listAllBridge()
        {
            var db = new JornadaTrabalhoDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN");

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate ),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate )
            };

            return db.list();
        }
        #endregion bridge


        #region list

        /// <summary>
        /// Under sync (IsSyncBridge true), the permission check and log entry are skipped. A
        /// permission failure happens after BeginTransaction and is rolled back and rethrown.
        /// </summary>
        public static void saveComLogTransaction(JornadaTrabalho obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                if (!Login.get.IsSyncBridge) // sync bridge
                {
                    PermissionValidatorBLL.valPermissao(Tela.JornadaTrabalho, TipoPermissionEnumerator.Gravar, null);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.JornadaTrabalho.logGravou(obj.Ide.ToString()), Tela.JornadaTrabalho, false);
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
        /// Paged listing of non-deleted schedules. When orderBy is empty, rows are sorted by Codigo
        /// ascending; otherwise the given text is used as the order clause.
        /// </summary>
        public static List<JornadaTrabalho> list(string searchCriteria, string orderBy, int skip, int take)
        {

            var db = new JornadaTrabalhoDAL();
            db.where = $"({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending<int>(() => db.tbl.Codigo) : orderBy;
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (searchCriteria.isNotEmpty())
            {
                // PESQUISA LIKE ALL
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    // A leading "*" switches to an all-terms match on Descricao. For example,
                    // "*abc*def" becomes the terms ["ABC", "DEF"].
                    List<string> lstSearch = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $" AND ({SqlFilter.likeAll<int>(() => db.tbl.Descricao, lstSearch)})";
                }
                else
                {
                    // Otherwise the text is used as a prefix. For example, "12" becomes "12%" and
                    // is matched against Descricao or Codigo.
                    searchCriteria = searchCriteria + "%";
                    db.where += $" AND ({SqlFilter.like<int>(() => db.tbl.Descricao)} OR " +
                                      $"{SqlFilter.like<int>(() => db.tbl.Codigo)}" +
                                 $")";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Descricao), SqlDbType.VarChar, searchCriteria));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, searchCriteria));

                }
            }

            // skip and take give the offset and page size for listOrderByPagination.
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();

        }

        /// <summary>
        /// Suggests the next code: the last Codigo among non-deleted rows plus one. For example, 41
        /// gives 42.
        /// </summary>
        public static int getLastCodigo()
        {
            var db = new JornadaTrabalhoDAL();
            db.where = $"({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            db.field = SqlField.tableAndField<int>(() => db.tbl.Codigo);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()  )
            };

            return db.getLast() + 1;
        }
        #endregion list
        


        /// <summary>
        /// Checks for any non-deleted employee referencing the given schedule Ide; this is used to
        /// guard deletion.
        /// </summary>
        public static bool hasAnyFuncionario(Guid ide)
        {
            FuncionarioDAL db = new FuncionarioDAL();
            db.where = $"({SqlFilter.equal<int>(() => db.tbl.JornadaTrabalho__Ide)}) AND " +
                $"({SqlFilter.notEqual<int>(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.JornadaTrabalho__Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt() )
            };
            return db.exists();
        }



        /// <summary>
        /// Computes the worked hours for one day. In fixed mode, it adds the morning (break start −
        /// entry) and the afternoon (exit − break end); for 08:00, 12:00, 13:00 and 17:00, that is
        /// 4h + 4h = 8h. In flexible mode, it subtracts intervaloTotal hours from exit − entry;
        /// 08:00–17:00 with 1.0 gives 8h. If neither mode applies, the zero TimeSpan is converted.
        /// </summary>
        public static decimal calcTotais(JornadaTrabalho obj, TimeSpan intervaloInicio, TimeSpan entrada, TimeSpan saida, TimeSpan intervaloFim,decimal intervaloTotal)
        {
            TimeSpan totalTS = new TimeSpan();

            if (obj.isIntervaloFixo())
                totalTS = ( intervaloInicio - entrada ) + ( saida - intervaloFim );
            else if (obj.isIntervaloFlexivel())
                totalTS = saida - entrada - TimeSpan.FromHours(Convert.ToDouble(intervaloTotal));

            return totalTS.toHora();
        }


        /// <summary>
        /// Only in fixed mode, each day's break total is set from break end minus break start,
        /// using TimeOfDay so the date parts are ignored. For example, 12:00–13:30 yields 1:30
        /// before toHora converts it. In flexible mode, the entered totals are kept.
        /// </summary>
        public static void calcIntervalo(JornadaTrabalho obj)
        {
            if (obj.isIntervaloFixo()) {
                obj.TotalIntervaloSegunda = (obj.IntervaloFimSegunda.TimeOfDay - obj.IntervaloInicioSegunda.TimeOfDay).toHora();
                obj.TotalIntervaloTerca = (obj.IntervaloFimTerca.TimeOfDay - obj.IntervaloInicioTerca.TimeOfDay).toHora();
                obj.TotalIntervaloQuarta = (obj.IntervaloFimQuarta.TimeOfDay - obj.IntervaloInicioQuarta.TimeOfDay).toHora();
                obj.TotalIntervaloQuinta = (obj.IntervaloFimQuinta.TimeOfDay - obj.IntervaloInicioQuinta.TimeOfDay).toHora();
                obj.TotalIntervaloSexta = (obj.IntervaloFimSexta.TimeOfDay - obj.IntervaloInicioSexta.TimeOfDay).toHora();
                obj.TotalIntervaloSabado = (obj.IntervaloFimSabado.TimeOfDay - obj.IntervaloInicioSabado.TimeOfDay).toHora();
                obj.TotalIntervaloDomingo = (obj.IntervaloFimDomingo.TimeOfDay - obj.IntervaloInicioDomingo.TimeOfDay).toHora();
            }
        }

    }

}
