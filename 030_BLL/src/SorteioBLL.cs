/*
 * Manages sorteio records and the coupons that sales movements earn in them. Saving goes through
 * isValid and then the DAL, and saveTransaction and del wrap that save in a DbHelper transaction.
 * del hides a record by setting its Status to COMPRA, and every query here excludes rows with that
 * Status. The date-based lists also limit results to the login's Filial, and
 * genCupomSorteioByMovimento uses listSorteioAtivo to write one MovimentoSorteio per coupon
 * earned.
 */
using System;
using System.Collections.Generic;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL;
 
using Util.Extensions;
using Entity;
using Entity.Enumerators;
using Util.Enumerators;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Data;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Exceptions;
using Util.Collections;
using System.Linq;

namespace BLL
{
    public class SorteioBLL
    {
        /// <summary>
        /// Throws ExceptionFP on the first failed check, in this order. Ide, Nome, both dates and
        /// Descricao are required, and at least one of ValorMinimo or QuantidadeMinima must be
        /// above zero, so ValorMinimo 0 with QuantidadeMinima 3 passes.
        /// </summary>
        public static void isValid(Entity.Sorteio sorteio)
        {
            if (sorteio.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

            if (sorteio.Nome.isEmpty())
                throw new ExceptionFP("Nome é obrigatório");

            if (sorteio.DataInicio.isDefaultDate())
                throw new ExceptionFP("Data inicial é obrigatória.");

            if (sorteio.DataFim.isDefaultDate())
                throw new ExceptionFP("Data final é obrigatória.");

            if (sorteio.Descricao.isEmpty())
                throw new ExceptionFP("Descrição é obrigatório");

            if (sorteio.ValorMinimo.isLessThanEqualToZero() && sorteio.QuantidadeMinima.isLessThanEqualToZero())
                throw new ExceptionFP("Preencha o valor e/ou a quantidade mínima");
        }

        public static void save(Entity.Sorteio sorteio)
        {
            isValid(sorteio);
            // DataAlteracao is stamped with local time only when the login is not the sync bridge;
            // otherwise the incoming value is saved as it is.
            if (Login.get.isNotSyncBridge())
                sorteio.DataAlteracao = DateTime.Now;

            DAL.SorteioDAL db = new SorteioDAL();
            db.save(sorteio);
        }

        /// <summary>
        /// Runs save inside one DbHelper transaction. Outside the sync bridge, the Gravar
        /// permission is checked and a log entry is written before saving. Any exception rolls back
        /// the transaction and is rethrown unchanged.
        /// </summary>
        public static void saveTransaction(Entity.Sorteio sorteio)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (Login.get.isNotSyncBridge())
                {
                    PermissionValidatorBLL.valPermissao(Entity.Tela.Sorteio, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Sorteio.logGravou(sorteio.Ide.ToString()), Tela.Sorteio);
                }

                save(sorteio);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Deletes logically by setting Status to COMPRA and saving, which makes get and the lists
        /// here skip the record. Because save runs isValid, an entity that fails validation makes
        /// the delete roll back. The Apagar permission is checked before the transaction begins.
        /// </summary>
        public static void del(Entity.Sorteio sorteio)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Entity.Tela.Sorteio, TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Sorteio.logApagou(sorteio.Ide.ToString()), Tela.Sorteio);
                sorteio.Status = Registro.Status.COMPRA.toInt();
                save(sorteio);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Returns the sorteio with this Ide unless its Status is COMPRA; the two conditions are
        /// ANDed, each bound to its own parameter.
        /// </summary>
        public static Entity.Sorteio get(Guid pk)
        {
            DAL.SorteioDAL db = new SorteioDAL();
            db.where =
                      "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" +
                            SqlFilter.notEqual(() => db.tbl.Status) +
                      ")";
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.COMPRA.toInt())
                };

            return db.get();
        }

        /// <summary>
        /// Lists the login Filial's sorteios whose period covers the given day, comparing dates
        /// only: DataInicio &lt;= date and DataFim &gt;= date. A sorteio from day 1 to day 10
        /// therefore still matches late on day 10.
        /// </summary>
        internal static List<Entity.Sorteio> listSorteioByDate(DateTime date, bool? onlyAtivos = true)
        {
            DAL.SorteioDAL db = new SorteioDAL();
            db.where = SqlFilter.lessEqualOnlyDate(() => db.tbl.DataInicio) + @" AND 
                          " + SqlFilter.greaterEqualOnlyDate(() => db.tbl.DataFim) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataInicio), SqlDbType.DateTime, date.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataFim), SqlDbType.DateTime, date.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.COMPRA.toInt()),                
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo)
            };

            // When onlyAtivos is true, rows with Inativo set are excluded; when it is false, rows
            // with Inativo cleared are excluded; null adds no Inativo filter.
            if (onlyAtivos.HasValue)
            {
                if (onlyAtivos.Value)
                {
                    db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Inativo);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, true));
                }
                else
                {
                    db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Inativo);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
                }
            }

            return db.list();
        }

        internal static List<Entity.Sorteio> listSorteioAtivo()
        {
            // Uses the current local date with the default onlyAtivos of true.
            return listSorteioByDate(DateTime.Now);
        }

        internal static void genCupomSorteioByMovimento(Movimento movimento)
        {
            // Coupons are issued only outside Gourmet mode, for a customer code other than 1, for
            // non-integration movements whose FinanceiroOnlyAtivos is not empty.
            if (Login.get.isNotGourmet() && movimento.Cli_For__Codigo.isNotEquals(1L) && movimento.isNotIntegracao() && movimento.FinanceiroOnlyAtivos.isNotEmpty())
            {
                List<Entity.Sorteio> listSorteio = listSorteioAtivo();
                foreach (Entity.Sorteio sorteio in listSorteio)
                {
                    if (sorteio.Ide.isEmpty())
                        continue;

                    // The coupon count is the larger of two floored ratios, and a ratio counts as
                    // zero when the movement misses that minimum. With Total_Final 250 and
                    // ValorMinimo 100 the ratio is 2, and with quantity 7 and QuantidadeMinima 3
                    // it is 2, so 2 coupons are written; a total of 350 alone would give 3.
                    var movSorteio = Math.Max(
                        sorteio.isMovimentoMatchValorMinimo(movimento) ? Math.Floor(movimento.Total_Final / sorteio.ValorMinimo) : 0,
                        sorteio.isMovimentoMatchQuantidadeMinima(movimento) ? Math.Floor(movimento.getQtde_Total.toDecimal() / sorteio.QuantidadeMinima.toDecimal()) : 0
                        ).toInt();

                    // Each coupon is a separate MovimentoSorteio row linking sorteio and
                    // movimento, and a count of zero writes nothing.
                    for (var i = 0; i < movSorteio; i++)
                        MovimentoSorteioBLL.save(new MovimentoSorteio(sorteio.Ide, movimento.Ide));
                }
            }
        }

        internal static void cancelaCupons(Movimento movimento)
        {
            // Uses the same customer, integration and financeiro conditions as coupon generation,
            // without the Gourmet check.
            if (movimento.Cli_For__Codigo.isNotEquals(1L) && movimento.isNotIntegracao() && movimento.FinanceiroOnlyAtivos.isNotEmpty())
                MovimentoSorteioBLL.cancelaCupom(movimento.Ide);
        }

        /// <summary>
        /// Keeps sorteios whose period overlaps the range: DataInicio must be on or before
        /// periodo.EndDate and DataFim on or after periodo.StartDate. A sorteio from day 5 to day
        /// 20 therefore matches a range from day 18 to day 25.
        /// </summary>
        public static List<Entity.Sorteio> list(string searchCriteria, DateRangeVr periodo, int skip, bool? onlyInativos = true)
        {
            DAL.SorteioDAL db = new SorteioDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND 
                          " + SqlFilter.lessEqualOnlyDate(() => db.tbl.DataInicio) + @" AND
                          " + SqlFilter.greaterEqualOnlyDate(() => db.tbl.DataFim) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.COMPRA.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataInicio), SqlDbType.DateTime, periodo.EndDate.Date));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataFim), SqlDbType.DateTime, periodo.StartDate.Date));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo));

            if (searchCriteria.isNotEmpty())
            {
                // A leading '*' switches to multi-word search: the rest of the text is upper-cased
                // and split on '*', so "*ab*cd" gives AB and CD to likeAll. Any other text matches
                // Nome as a prefix, with % appended.
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    List<string> words = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND ((" + SqlFilter.likeAll(() => db.tbl.Nome, words, true, null, "", null, true, false) + "))";
                }
                else
                {
                    db.where += " AND ((" + SqlFilter.like(() => db.tbl.Nome) + "))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, searchCriteria + "%"));
                }
            }                       

            // Filters by equality: true returns only rows with Inativo set, false only rows with
            // it cleared, and null leaves Inativo unfiltered.
            if (onlyInativos.HasValue)
            {
                if (onlyInativos.Value)
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.Inativo);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, true));
                }
                else
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.Inativo);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
                }  
            }
                           
            return db.list();
        }

        internal static Entity.Sorteio getSorteioByMovimento(Guid ide)
        {
            // An empty Ide returns a new blank Sorteio without querying.
            if (ide.isEmpty())
                return new Entity.Sorteio();

            DAL.SorteioDAL db = new SorteioDAL();
            // The MovimentoSorteio record must exist before the join and filter expressions read
            // its alias and columns.
            db.tbl.MovimentoSorteioDR = new DAL.DataRecords.MovimentoSorteioDR();

            db.select = db.tbl.allFields();
            // Left-joins MovimentoSorteio on Sorteio__Ide. The where clause then requires a link
            // row for this movimento whose Status is not COMPRA.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoSorteioDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.MovimentoSorteioDR.Sorteio__Ide, db.tbl.TABLE_ALIAS);
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoSorteioDR.Status) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoSorteioDR.Movimento__Ide);
                    
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.COMPRA.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoSorteioDR.Status), SqlDbType.Int, Registro.Status.COMPRA.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoSorteioDR.Movimento__Ide), SqlDbType.UniqueIdentifier, ide)
            };

            return db.getJoin();
        }    
    }
}
