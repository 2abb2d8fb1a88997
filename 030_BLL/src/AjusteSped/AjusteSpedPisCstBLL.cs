/*
 * Lists the distinct PIS_CST codes on movement products and rewrites selected codes together.
 * getFields groups on the column and names it From, yielding one FromToCollection for each code
 * found. updateFields passes non-empty pair lists to updateOnDataBase, which issues a single
 * parameterised UPDATE restricted to the logged-in branch, ENTRADA movements that are not
 * desefetivado, the period and, if set, one sequencia. Every call creates its own DAL, so calls
 * share no state.
 */
using Entity;
using DALCore;
using DAL;
using Util;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using System.Linq;
using DALCore.Databases;
using System.Data;

namespace BLL.AjusteSped
{
    public class AjusteSpedPisCstBLL : AjusteSpedBLL
    {
        public override ObservableCollection<FromToCollection> getFields(DateRangeVr periodo, int sequencia)
        {
            return listBetweenDateAndSequenciaAsObservbleCollection(periodo, sequencia);
        }

        public override void updateFields(ObservableCollection<FromToCollection> fromTo, DateRangeVr periodo, int sequencia)
        {
            // Skipping an empty list avoids a statement with an empty IN list and a CASE lacking
            // any WHEN; passing null makes Any throw.
            if (fromTo.Any() == true)
                update(fromTo, periodo, sequencia);
        }

        public static ObservableCollection<FromToCollection> listBetweenDateAndSequenciaAsObservbleCollection(DateRangeVr periodo, int sequencia)
        {
            return new ObservableCollection<FromToCollection>(listBetweenDateAndSequencia(periodo, sequencia));
        }

        public static List<FromToCollection> listBetweenDateAndSequencia(DateRangeVr periodo, int sequencia)
        {
            var db = createDalForListMovimentoEntradaBetweenDate(periodo);
            db.select = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.PIS_CST) + " AS " + SqlField.asTableAndField(()=>db.tbl.From);

            // The where from createDalForListMovimentoEntradaBetweenDate is extended with AND; a
            // sequencia of 0 adds no filter, so all sequencias are listed.
            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // One row per distinct code comes back, as the grouping is on the selected column:
            // codes X, X and Y on three items give two rows.
            db.groupby = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.PIS_CST) ?? "";
            return db.listJoinGroupBy();
        }

        public static void update(ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {
            // All pairs go in one statement, so each row is matched on the code it had before the
            // update: pairs such as A to B and B to A swap the codes, and A to B with B to C leave
            // the A rows on B.
            updateOnDataBase(configs, periodo, sequencia);
        }

        public static void updateOnDataBase (ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {            
            AjusteSpedDAL db = new AjusteSpedDAL();
            // Pairs X to Y and Y to Z produce CASE on the column WHEN old0 THEN new0 WHEN old1
            // THEN new1 END; if a From appears twice, SQL applies only the first matching WHEN.
            db.field = $"{SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.PIS_CST)} = CASE {SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.PIS_CST)} " + configs.Select((c, i) => $"WHEN {SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.PIS_CST, "old", i.ToString())} THEN {SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.PIS_CST, null, i.ToString())}").join(" ") + " END";
            createJoin(db);
            // "old" names the parameters holding the current codes, keeping them apart from the new
            // values bound to the same column; the index pairs each current code with its new one.
            db.where = $@"{SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.PIS_CST)} IN ({configs.Select((c, i) => SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.PIS_CST, "old", i.ToString())).join(", ")}) AND
                          {SqlFilter.equal(()=>db.tbl.MovimentoDR.Filial__Codigo)} AND 
                          {SqlFilter.equal(()=>db.tbl.MovimentoDR.Tipo)} AND 
                          {SqlFilter.equal(()=>db.tbl.MovimentoDR.Desefetivado)}";
            // This replaces the parameter list, so every later parameter has to be added below it;
            // the branch value is taken from the current login.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false)
            };
            db.param.AddRange(configs.SelectMany((c, i) => new[] { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.PIS_CST, null, i.ToString()), SqlDbType.VarChar, c.To), SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.PIS_CST, "old", i.ToString()), SqlDbType.VarChar, c.From) }));

            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(()=>db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Runs after where and param are assigned outright, so anything getPeriodo adds to db
            // is kept.
            getPeriodo(db, periodo);
            db.updateSpedFieldFromJoin();
        }

    }

}
