/*
 * These methods narrow a movement query by series, document number range, supplier entry note,
 * sequence and branch. Each one appends SQL text to db.where and adds the matching typed
 * parameters to db.param on the MovimentoDAL it receives. Every fragment starts with " AND ", so
 * db.where must already hold an earlier condition. A filter whose input is zero or below, or an
 * empty series, adds nothing. Placeholder and parameter names are built by the same SqlFilter
 * calls with the same alias arguments, so the two stay in step.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using Util;
using Util.Collections;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        private static void filterNota(MovimentoDAL db, IntRangeVr notas, string serie = "")
        {
            // The filter runs if a series is given or either bound is above zero. The
            // null-conditional checks let a null notas mean "no range", and the default empty
            // serie means "no series".
            if (serie.isNotEmpty() || notas?.StartInt.isGreaterThanZero() == true || notas?.EndInt.isGreaterThanZero() == true)
            {

                // The outer parenthesis, closed at the very end, keeps the three OR'd groups below
                // from escaping the AND chain already in db.where.
                db.where += " AND (";

                // The joining " AND " is needed only when a series and at least one number bound
                // are both present. With only a series, each group holds just the series equality,
                // so a trailing AND would break the SQL.
                string andW = serie.isNotEmpty() && (notas?.StartInt.isGreaterThanZero() == true || notas?.EndInt.isGreaterThanZero() == true) ? " AND " : string.Empty;

                db.where += "(";

                if (serie.isNotEmpty())
                {
                    db.where += SqlFilter.equal(() => db.tbl.NFeDR.Serie, alias: "NFe") + andW;
                    // The series text is sent as an Int parameter. Its name comes from the same
                    // column and "NFe" alias as the placeholder above, so it binds to that
                    // comparison.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Serie, alias: "NFe"), SqlDbType.Int, serie.toInt()));
                }

                if (notas?.StartInt.isGreaterThanZero() == true && notas?.EndInt.isGreaterThanZero() == true)
                {
                    // Both bounds compare the same column under the same alias, so the NFeIn and
                    // NFeFn parameter aliases keep the two placeholders apart. For example, notas
                    // 10..20 gives >= with 10 and <= with 20.
                    db.where += SqlFilter.greaterEqual(() => db.tbl.NFeDR.Numero_Nota, alias: "NFe", aliasParameter: "NFeIn") + " AND " +
                                SqlFilter.lessEqual(() => db.tbl.NFeDR.Numero_Nota, alias: "NFe", aliasParameter: "NFeFn");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota, alias: "NFe", aliasParameter: "NFeIn"), SqlDbType.Int, notas.StartInt));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota, alias: "NFe", aliasParameter: "NFeFn"), SqlDbType.Int, notas.EndInt));
                }
                else if (notas?.StartInt.isGreaterThanZero() == true)
                {
                    db.where += SqlFilter.greaterEqual(() => db.tbl.NFeDR.Numero_Nota, alias: "NFe");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota, alias: "NFe"), SqlDbType.Int, notas.StartInt));
                }
                else if (notas?.EndInt.isGreaterThanZero() == true)
                {
                    db.where += SqlFilter.lessEqual(() => db.tbl.NFeDR.Numero_Nota, alias: "NFe");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota, alias: "NFe"), SqlDbType.Int, notas.EndInt));
                }

                // A row passes if any one of the NFe, NFCe or CFe groups matches. The same series
                // and range logic is repeated with each document alias, so parameter names differ
                // per group and do not collide.
                db.where += ") OR ";
                db.where += "(";

                if (serie.isNotEmpty())
                {
                    db.where += SqlFilter.equal(() => db.tbl.NFCeDR.Serie, alias: "NFCe") + andW;
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Serie, alias: "NFCe"), SqlDbType.Int, serie.toInt()));
                }

                if (notas?.StartInt.isGreaterThanZero() == true && notas?.EndInt.isGreaterThanZero() == true)
                {
                    db.where += SqlFilter.greaterEqual(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCe", aliasParameter: "NFCeIn") + " AND " +
                                SqlFilter.lessEqual(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCe", aliasParameter: "NFCeFn");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCe", aliasParameter: "NFCeIn"), SqlDbType.Int, notas.StartInt));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCe", aliasParameter: "NFCeFn"), SqlDbType.Int, notas.EndInt));
                }
                else if (notas?.StartInt.isGreaterThanZero() == true)
                {
                    db.where += SqlFilter.greaterEqual(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCe");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCe"), SqlDbType.Int, notas.StartInt));
                }
                else if (notas?.EndInt.isGreaterThanZero() == true)
                {
                    db.where += SqlFilter.lessEqual(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCe");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCe"), SqlDbType.Int, notas.EndInt));
                }

                db.where += ") OR ";
                db.where += "(";

                if (serie.isNotEmpty())
                {
                    db.where += SqlFilter.equal(() => db.tbl.CFeDR.Serie, alias: "CFe") + andW;
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CFeDR.Serie, alias: "CFe"), SqlDbType.Int, serie.toInt()));
                }

                if (notas?.StartInt.isGreaterThanZero() == true && notas?.EndInt.isGreaterThanZero() == true)
                {
                    db.where += SqlFilter.greaterEqual(() => db.tbl.CFeDR.Numero_Nota, alias: "CFe", aliasParameter: "CFeIn") + " AND " +
                                SqlFilter.lessEqual(() => db.tbl.CFeDR.Numero_Nota, alias: "CFe", aliasParameter: "CFeFn");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CFeDR.Numero_Nota, alias: "CFe", aliasParameter: "CFeIn"), SqlDbType.Int, notas.StartInt));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CFeDR.Numero_Nota, alias: "CFe", aliasParameter: "CFeFn"), SqlDbType.Int, notas.EndInt));
                }
                else if (notas?.StartInt.isGreaterThanZero() == true)
                {
                    db.where += SqlFilter.greaterEqual(() => db.tbl.CFeDR.Numero_Nota, alias: "CFe");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CFeDR.Numero_Nota, alias: "CFe"), SqlDbType.Int, notas.StartInt));
                }
                else if (notas?.EndInt.isGreaterThanZero() == true)
                {
                    db.where += SqlFilter.lessEqual(() => db.tbl.CFeDR.Numero_Nota, alias: "CFe");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CFeDR.Numero_Nota, alias: "CFe"), SqlDbType.Int, notas.EndInt));
                }

                // This closes the CFe group. The next line closes the outer parenthesis opened at
                // the start.
                db.where += ") ";

                db.where += ")";
            }
        }

        private static void filterNotaFornecedorEntrada(MovimentoDAL db, IntRangeVr notas)
        {
            // The filter is skipped only when both bounds are zero or below. If only the start is
            // set, a lower-bound comparison is used instead of the BETWEEN. Unlike filterNota, the
            // notas argument here must not be null.
            if (notas.StartInt.isLessThanEqualToZero() && notas.EndInt.isLessThanEqualToZero())
                return;

            if (notas.EndInt.isLessThanEqualToZero())
            {
                db.where += " AND " + SqlFilter.greaterEqual(() => db.tbl.Nota_Entrada);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nota_Entrada), SqlDbType.Int, notas.StartInt));
                return;
            }

            // The BETWEEN placeholders use the IN and FN parameter aliases, and the two parameters
            // below are created with the same aliases. If only the end is positive, the start
            // value is still bound. For example, 0..50 becomes BETWEEN 0 AND 50.
            db.where += " AND " + SqlFilter.between(() => db.tbl.Nota_Entrada, null, "IN", "FN");
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nota_Entrada, alias: null, aliasParameter: "IN"), SqlDbType.Int, notas.StartInt));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nota_Entrada, alias: null, aliasParameter: "FN"), SqlDbType.Int, notas.EndInt));

        }

        /// <summary>
        /// This filter adds an equality on Sequencia only for a positive value, and it is the only
        /// public filter here.
        /// </summary>
        public static void filterSequencia(MovimentoDAL db, int sequencia)
        {

            if (sequencia.isLessThanEqualToZero())
                return;

            db.where += " AND " + SqlFilter.equal(() => db.tbl.Sequencia);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), SqlDbType.Int, sequencia));
        }

        private static void filterFilial(MovimentoDAL db, int filial)
        {
            if (filial.isLessThanEqualToZero())
                return;

            // The trailing space separates this fragment from any text appended to db.where
            // afterward.
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo) + " ";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial));
        }
    }
}
