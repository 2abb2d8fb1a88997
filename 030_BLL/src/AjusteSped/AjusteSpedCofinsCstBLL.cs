/*
 * Lists the distinct COFINS_CST codes on movement products and rewrites chosen codes in bulk.
 * getFields groups on that column and returns it aliased as From, one FromToCollection per
 * distinct code. updateFields takes the pairs back and, when there is at least one,
 * updateOnDataBase builds a single parameterised UPDATE limited to the logged-in branch, ENTRADA
 * movements not desefetivado, the period and, optionally, one sequencia. Each call builds its own
 * DAL, so no state is kept between calls.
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
    public class AjusteSpedCofinsCstBLL : AjusteSpedBLL
    {
        public override ObservableCollection<FromToCollection> getFields(DateRangeVr periodo, int sequencia)
        {
            return listBetweenDateAndSequenciaAsObservbleCollection(periodo, sequencia);
        }

        /// <summary>
        /// An empty fromTo returns without a query, which keeps update from emitting an IN list
        /// with no values and a CASE with no WHEN branch; a null fromTo makes Any throw.
        /// </summary>
        public override void updateFields(ObservableCollection<FromToCollection> fromTo, DateRangeVr periodo, int sequencia)
        {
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
            db.select = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.COFINS_CST) + " AS " + SqlField.asTableAndField(() => db.tbl.From);

            // db.where already holds the filter from createDalForListMovimentoEntradaBetweenDate,
            // so this condition is appended with AND; a sequencia of 0 lists rows of every
            // sequencia.
            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Grouping on the selected column gives one row per distinct code: items coded X, X
            // and Y give two rows.
            db.groupby = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.COFINS_CST) ?? "";
            return db.listJoinGroupBy();
        }

        public static void update (ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {
            // All pairs go in one statement, so each row is matched on the code it had before the
            // update: pairs such as A to B and B to A swap the codes, and A to B with B to C leave
            // the A rows on B.
            updateOnDataBase(configs, periodo, sequencia);
        }

        public static void updateOnDataBase(ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {
            AjusteSpedDAL db = new AjusteSpedDAL();
            // Pairs X to Y and Y to Z give CASE on the column WHEN old0 THEN new0 WHEN old1 THEN
            // new1 END; if two pairs share a From, SQL uses the first WHEN that matches, so the
            // later pair has no effect.
            db.field = $"{SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.COFINS_CST)} = CASE {SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.COFINS_CST)} " + configs.Select((c, i) => $"WHEN {SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.COFINS_CST, "old", i.ToString())} THEN {SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.COFINS_CST, null, i.ToString())}").join(" ") + " END";
            createJoin(db);
            // Each "old" parameter matches a current code while the one without "old" and with the
            // same index carries its new value, so both names can refer to the same column in a
            // single statement.
            db.where = $@"{SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.COFINS_CST)} IN ({configs.Select((c, i) => SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.COFINS_CST, "old", i.ToString())).join(", ")}) AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)}";
            // The parameter list is replaced here, so every other parameter must be added after
            // this assignment; the branch comes from the current login.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false)
            };
            db.param.AddRange(configs.SelectMany((c, i) => new[] { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.COFINS_CST, null, i.ToString()), SqlDbType.VarChar, c.To), SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.COFINS_CST, "old", i.ToString()), SqlDbType.VarChar, c.From) }));

            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // getPeriodo runs after where and param are assigned outright, so whatever it adds to
            // db is not overwritten by them.
            getPeriodo(db, periodo);
            db.updateSpedFieldFromJoin();
        }

    }
}
