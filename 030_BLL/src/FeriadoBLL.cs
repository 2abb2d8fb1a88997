/*
 * Reads and writes holiday (Feriado) records through FeriadoDAL and decides whether a date is a
 * working day. Each query method creates its own FeriadoDAL, sets the SQL text in
 * where/select/orderby and fills a matching parameter list, then calls a list/get method. Deleted
 * rows stay in the table with status Excluido, and every read filters them out. The working-day
 * checks read the holiday cache in Login.get.Feriados, which proximoDiaUtil fills on first use,
 * and the weekend settings of Login.get.Filial. The static listFiliais is shared state that
 * validaFeriadoPorFilial clears and refills on each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Data = System.DateTime;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.FeriadosViewModels;
using Util.Enumerators;
using Util.Extensions;
using static Util.Tool;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class FeriadoBLL
    {
        /// <summary>
        /// Shared by all callers. validaFeriadoPorFilial resets it to the branch codes used in its
        /// duplicate check.
        /// </summary>
        public static List<int> listFiliais = new List<int>();

        public static void isValid(Feriado obj)
        {
            // Data is the only required field. A default (unset) date is rejected.
            if (obj.Data.isDefaultDate()) throw new Exception("Data é obrigatória");
        }

        public static List<Feriado> listFeriadoPorFilial(int filialBusca, List<int> listFiliais)
        {
            var db = new FeriadoDAL();

            // The parameter name from SqlFilter.get must match the placeholder written by
            // SqlFilter.notEqual, so both are built from the same column.
            db.where = $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            // The IN filter uses the listFiliais argument, not filialBusca. filialBusca only
            // decides whether the filter is added, so zero returns holidays of every branch.
            if (filialBusca.isNotZero())
                db.where += " AND " + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, listFiliais);

            return db.list();
        }

        public static bool valNotExists(Feriado obj)
        {
            var db = new FeriadoDAL();

            db.where = $"{SqlFilter.equal(() => db.tbl.Ide)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };

            // True when no row has this Ide. Deleted rows still count, because status is not
            // filtered here.
            return db.notExists();
        }

        public static void save(Feriado obj)
        {
            var db = new FeriadoDAL();

            // Ide is filled before the existence check. A new record gets a fresh Guid,
            // valNotExists then finds no row, and the record is inserted. obj is changed even if
            // isValid then throws.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            obj.DataAlteracao = DateTime.Now;
            obj.SaveWeb = false;

            isValid(obj);

            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static Feriado get(Guid ide)
        {
            var db = new FeriadoDAL();

            db.where = $"{SqlFilter.equal(() => db.tbl.Ide)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide)
            };

            return db.get();
        }

        public static void delete(Guid ide)
        {
            var db = new FeriadoDAL();

            // Soft delete: only Status, DataAlteracao and SaveWeb are updated, and the row stays
            // so the status filter hides it.
            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.Status)},
                          {SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao)},
                          {SqlFilter.equalOnlyField(() => db.tbl.SaveWeb)}";

            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false)
            };

            db.updateField();
        }

        public static List<Feriado> listFeriadoGrid(Data dataIn, Data dataFn, int filial, int mesInformado, string orderby, int skip, int take, List<int> listFiliais)
        {
            var db = new FeriadoDAL();

            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                           {SqlField.get(() => db.tbl.Filial__Codigo)},
                           {SqlField.get(() => db.tbl.Data)},
                           {SqlField.get(() => db.tbl.Nome)},
                           {SqlField.get(() => db.tbl.Recorrencia)}";

            db.where = $"{SqlFilter.notEqual(() => db.tbl.Status)}";

            // A caller-supplied orderby is used as given. getCustomOrderBy turns grid column names
            // into qualified columns for it.
            db.orderby = !orderby.isEmpty() ? orderby : $"{SqlOrderBy.descending(() => db.tbl.Data)}";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            db.skip = skip;
            db.take = take;

            // A non-default dataFn year means a date range was given. The outer "((" opened here
            // is closed by the "))" at the end of whichever branch below runs, so both branches
            // must keep their parentheses balanced.
            if (dataFn.Year.isNotEquals(getDefaultDateTime().Year))
            {
                // Non-recurring holidays must fall between the IN and FN dates.
                db.where += $@" AND (({SqlFilter.equal(() => db.tbl.Recorrencia)} AND 
                                      {SqlFilter.betweenOnlyDate(() => db.tbl.Data, null, "IN", "FN")})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Recorrencia), SqlDbType.Bit, false));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, dataIn));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, dataFn));

                if (mesInformado.isGreaterThanZero())
                {
                    db.where += $@" OR ({SqlFilter.notEqual(() => db.tbl.Recorrencia)} AND 
                                        {SqlFilter.monthEqual(() => db.tbl.Data)}))";
                    // Recurring holidays are matched by the month of dataIn, not by mesInformado.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.Int, dataIn.Month));
                }
                else
                {
                    db.where += $@" OR ({SqlFilter.notEqual(() => db.tbl.Recorrencia)} AND 
                                        {SqlFilter.greaterEqualOnlyDate(() => db.tbl.Data, null, "dataDefault")}))";
                    // With no month, recurring holidays only need a date on or after the default
                    // date, so they are kept whatever their year.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "dataDefault"), SqlDbType.DateTime, getDefaultDateTime()));
                }
            }
            else if (mesInformado.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.monthEqual(() => db.tbl.Data);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.Int, mesInformado));
            }

            if (filial.isGreaterThanZero())
                db.where += " AND " + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, listFiliais);

            // The index and fill delegates read only the five columns chosen in select.
            return db.listOrderByPaginationWithParameterSelect(db.tbl.buildIndexFeriadoGrid, db.tbl.fillFeriadoGrid);
        }

        public static List<FeriadoViewModel> listFeriado()
        {
            var db = new FeriadoDAL();

            db.select = $@"{SqlField.get(() => db.tbl.Filial__Codigo)},
                           {SqlField.get(() => db.tbl.Data)},
                           {SqlField.get(() => db.tbl.Recorrencia)}";
            // Keeps non-recurring holidays dated today or later, plus every recurring holiday. A
            // non-recurring holiday from last week is left out, while a recurring one first stored
            // years ago is kept.
            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Status)}
                          AND (({SqlFilter.greaterEqualOnlyDate(() => db.tbl.Data, null, "dataAtual")} AND {SqlFilter.equal(() => db.tbl.Recorrencia)})
                          OR ({SqlFilter.greaterEqualOnlyDate(() => db.tbl.Data, null, "dataDefault")} AND {SqlFilter.notEqual(() => db.tbl.Recorrencia)}))";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Recorrencia), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "dataAtual"), SqlDbType.DateTime, DateTime.Now.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "dataDefault"), SqlDbType.DateTime, getDefaultDateTime())
            };

            // This result becomes the cache in Login.get.Feriados that isFeriado reads.
            return db.list(db.tbl.buildIndexForFeriadoData, db.tbl.fillForFeriadoData);
        }

        public static string getCustomOrderBy(string field)
        {
            var db = new FeriadoDAL();

            // Only "Data" and "Nome" are mapped to table-qualified columns. Any other value is
            // returned unchanged.
            if (field.Equals("Data"))
                return SqlField.tableAndField(() => db.tbl.Data);
            else if (field.Equals("Nome"))
                return SqlField.tableAndField(() => db.tbl.Nome);
            else
                return field;
        }

        public static DateTime proximoDiaUtil(DateTime vencimento)
        {
            // The cache is filled only when null. save and delete in this class do not reset it.
            if (Login.get.Feriados == null)
                Login.get.Feriados = listFeriado();
            // Tries vencimento and the next nine days, and returns the first one that is not a
            // non-working Saturday, a non-working Sunday or a holiday, with the time stripped. For
            // example, a Saturday due date at a branch closed on weekends, with no holiday on
            // Monday, returns Monday (d = 2). If all ten days fail, FirstOrDefault yields
            // DateTime.MinValue.
            return Enumerable
                    .Range(0, 10)
                    .Select(d => vencimento.AddDays(d))
                    .FirstOrDefault(date => isNotSabadoFimDeSemana(date) &&
                                            isNotDomingoFimDeSemana(date) && isNotFeriado(date))
                    .Date;
        }

        public static void validaFeriadoPorFilial(Feriado obj)
        {
            listFiliais.Clear();
            // Code 0 stands for holidays that apply to every branch, so a new holiday is checked
            // against those and against its own branch.
            listFiliais.Add(0);
            listFiliais.Add(obj.Filial__Codigo);

            // The duplicate check runs only while Ide is empty. Once save has assigned an Ide, and
            // for edits, the check is skipped.
            if (obj.Ide.isEmpty())
            {
                // When obj.Filial__Codigo is zero, listFeriadoPorFilial adds no branch filter, so
                // the new holiday is compared with holidays of all branches.
                var feriados = listFeriadoPorFilial(obj.Filial__Codigo, listFiliais);

                foreach (var feriado in feriados)
                {
                    // A new recurring holiday clashes with any existing holiday on the same day
                    // and month, whatever its year. A non-recurring one clashes only on full
                    // DateTime equality, time included.
                    if (obj.Recorrencia)
                    {
                        if (obj.Data.Day.Equals(feriado.Data.Day) && obj.Data.Month.Equals(feriado.Data.Month))
                            throw new Exception(string.Format("Feriado já cadastrado na filial {0}.", feriado.Filial__Codigo));
                    }
                    else if (obj.Data.Equals(feriado.Data))
                        throw new Exception(string.Format("Feriado já cadastrado na filial {0}.", feriado.Filial__Codigo));
                }
            }

            // The permission check runs after the duplicate check, so a duplicate error is raised
            // first.
            PermissionValidatorBLL.valPermissao(Tela.Feriados, TipoPermissionEnumerator.Gravar);
        }

        public static bool isSabadoFimDeSemana(DateTime data)
        {
            // A Saturday counts as a weekend only when the login branch does not work Saturdays.
            return data.isSabado() && Login.get.Filial.isNotSabadoUtil();
        }

        public static bool isDomingoFimDeSemana(DateTime data)
        {
            return data.isDomingo() && Login.get.Filial.isNotDomingoUtil();
        }

        public static bool isFeriado(DateTime data)
        {
            // Login.get.Feriados must already be filled, as proximoDiaUtil does, because
            // getDatasFeriado filters it directly.
            var feriados = getDatasFeriado(Login.get.Feriados);
            // A recurring holiday matches on day and month in any year, for example every 25
            // December. A non-recurring holiday matches only its exact date.
            return feriados?.Any(i => (i.Recorrencia && i.Data.Month.Equals(data.Month) && i.Data.Day.Equals(data.Day)) ||
                                      (!i.Recorrencia && i.Data.Date.Equals(data.Date))) == true;
        }

        public static List<FeriadoViewModel> getDatasFeriado(List<FeriadoViewModel> feriados)
        {
            // Keeps holidays for all branches (code 0) and those of the current login branch.
            return feriados
                    .Where(i => 
                        i.Filial__Codigo.isZero() ||
                        i.Filial__Codigo.Equals(Login.get.Filial.Codigo)
                    ).ToList();
        }

        public static bool isNotSabadoFimDeSemana(DateTime data)
        {
            return !isSabadoFimDeSemana(data);
        }

        public static bool isNotDomingoFimDeSemana(DateTime data)
        {
            return !isDomingoFimDeSemana(data);
        }

        public static bool isNotFeriado(DateTime data)
        {
            return !isFeriado(data);
        }

        public static List<Feriado> listFeriadoByIdes(List<Guid> idesFeriado)
        {
            // An empty list returns at once, so no query with an empty IN clause is run.
            if (idesFeriado.isEmpty())
                return new List<Feriado>();

            var db = new FeriadoDAL();

            // Deleted holidays are excluded even when their Ide is requested.
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, idesFeriado)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.list();
        }
    }
}
