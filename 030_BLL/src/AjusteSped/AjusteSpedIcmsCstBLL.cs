/*
 * Lists the distinct ICMS_CST codes on movement products and replaces chosen codes in one pass.
 * getFields selects the column under the From alias and groups on it, giving one FromToCollection
 * per code. updateFields hands the filled pairs to updateOnDataBase, which runs one parameterised
 * UPDATE over the logged-in branch's ENTRADA movements that are not desefetivado, within the
 * period and, when given, a single sequencia. No state is held between calls; every call builds a
 * new DAL.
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
    public class AjusteSpedIcmsCstBLL : AjusteSpedBLL
    {
        public override ObservableCollection<FromToCollection> getFields(DateRangeVr periodo, int sequencia)
        {
            return listBetweenDateAndSequenciaAsObservbleCollection(periodo, sequencia);
        }

        public override void updateFields(ObservableCollection<FromToCollection> fromTo, DateRangeVr periodo, int sequencia)
        {
            // Only a non-empty list reaches the database; with no pairs the IN list and the CASE
            // would have nothing in them, and a null list throws from Any.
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
            db.select = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ICMS_CST) + " AS " + SqlField.asTableAndField(() => db.tbl.From);

            // The sequencia condition is added to the where already built by
            // createDalForListMovimentoEntradaBetweenDate; with sequencia 0 no such filter is
            // added and every sequencia is listed.
            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Because the grouped column is the one selected, codes X, X and Y on three items come
            // back as two rows.
            db.groupby = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ICMS_CST) ?? "";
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
            // For pairs X to Y and Y to Z the text becomes CASE on the column WHEN old0 THEN new0
            // WHEN old1 THEN new1 END; when two pairs have the same From, the first matching WHEN
            // wins and the second is ignored.
            db.field = $"{SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.ICMS_CST)} = CASE {SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.ICMS_CST)} " + configs.Select((c, i) => $"WHEN {SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.ICMS_CST, "old", i.ToString())} THEN {SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.ICMS_CST, null, i.ToString())}").join(" ") + " END";
            createJoin(db);
            // The "old" suffix keeps each match parameter apart from the new-value parameter of the
            // same index on the same column.
            db.where = $@"{SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.ICMS_CST)} IN ({configs.Select((c, i) => SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.ICMS_CST, "old", i.ToString())).join(", ")}) AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)}";
            // A new list replaces any earlier parameters, so the sequencia and period parameters
            // are added only after this; the branch is read from the current login.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false)
            };
            db.param.AddRange(configs.SelectMany((c, i) => new[] { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.ICMS_CST, null, i.ToString()), SqlDbType.VarChar, c.To), SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.ICMS_CST, "old", i.ToString()), SqlDbType.VarChar, c.From) }));

            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Called once where and param have been fully assigned, so what getPeriodo adds to db
            // survives.
            getPeriodo(db, periodo);
            db.updateSpedFieldFromJoin();
        }

    }   
}
