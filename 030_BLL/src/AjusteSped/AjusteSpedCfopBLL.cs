/*
 * Lists and rewrites the CFOP codes of movement product rows for a period and an optional sequence
 * number. Listing groups the matching rows by CFOP and returns each distinct code as the From of a
 * FromToCollection. Updating turns the edited pairs into one UPDATE that maps each old code to its
 * new one. That UPDATE is limited to the logged-in branch, ENTRADA-type movements, rows not
 * desefetivado, the sequence when positive, and the period. Text and parameters are tied together
 * by building both through the same SqlFilter.get calls.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Collections;
using Util.Extensions;

namespace BLL.AjusteSped
{
    public class AjusteSpedCfopBLL : AjusteSpedBLL
    {
        public override ObservableCollection<FromToCollection> getFields(DateRangeVr periodo, int sequencia) => listBetweenDateAndSequenciaAsObservbleCollection(periodo, sequencia);

        public override void updateFields(ObservableCollection<FromToCollection> fromTo, DateRangeVr periodo, int sequencia)
        {
            // An empty list is skipped because it would produce "IN ()" and a CASE with no WHEN
            // branch.
            if (fromTo.Any()) update(fromTo, periodo, sequencia);
        }

        public static ObservableCollection<FromToCollection> listBetweenDateAndSequenciaAsObservbleCollection(DateRangeVr periodo, int sequencia) => new ObservableCollection<FromToCollection>(listBetweenDateAndSequencia(periodo, sequencia));

        public static List<FromToCollection> listBetweenDateAndSequencia(DateRangeVr periodo, int sequencia)
        {
            AjusteSpedDAL db = createDalForListMovimentoEntradaBetweenDate(periodo);

            // This replaces whatever select the helper set, so only CFOP comes back, aliased as
            // From.
            db.select = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.CFOP) + " AS " + SqlField.asTableAndField(() => db.tbl.From);

            // A zero or negative sequencia adds no filter, so 0 lists every sequence.
            if (sequencia.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Grouping on CFOP makes each code appear once.
            db.groupby = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.CFOP) ?? "";

            return db.listJoinGroupBy();
        }

        public static void update(ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {
            // All pairs go in one statement, so each row is matched on the code it had before the
            // update: pairs such as A to B and B to A swap the codes, and A to B with B to C leave
            // the A rows on B.
            updateOnDataBase(configs, periodo, sequencia);
        }

        public static void updateOnDataBase(ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {
            AjusteSpedDAL db = new AjusteSpedDAL();

            // With pairs A to B at index 0 and C to D at index 1, this reads "CFOP = CASE CFOP
            // WHEN <old 0> THEN <new 0> WHEN <old 1> THEN <new 1> END". If two pairs share a From,
            // the lower index wins, since CASE takes the first matching WHEN.
            db.field = $"{SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.CFOP)} = CASE {SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.CFOP)} " + configs.Select((c, i) => $"WHEN {SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.CFOP, "old", i.ToString())} THEN {SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.CFOP, null, i.ToString())}").join(" ") + " END";

            createJoin(db);

            // The IN list holds exactly the old codes, so every updated row hits a WHEN. Without
            // it, CASE without ELSE would set other rows' CFOP to NULL.
            db.where = SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.CFOP) + " IN (" + configs.Select((c, i) => SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.CFOP, "old", i.ToString())).join(", ") + ")" + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado);

            // Each pair's new code goes under the plain field name with its index, for the SET
            // clause; its "old" parameter carries the code being replaced, so the two never
            // collide.
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false)
                                                };
            // Index i yields two parameters: the new code c.To and the old code c.From.
            db.param.AddRange(configs.SelectMany((c, i) => new[] { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.CFOP, null, i.ToString()), SqlDbType.VarChar, c.To), SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.CFOP, "old", i.ToString()), SqlDbType.VarChar, c.From) }));

            // This applies the same sequence rule as the listing.
            if (sequencia.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // This runs after db.param is reassigned above, so anything it appends is not
            // discarded.
            getPeriodo(db, periodo);

            db.updateSpedFieldFromJoin();
        }
    }
}
