/*
 * Lists and remaps the IPI_CST code on the product lines of incoming movements for the logged-in
 * branch. getFields groups the codes found in the period, and optionally in one sequencia, into
 * From entries. The caller fills in the To values and hands the list back to updateFields. That
 * method builds one UPDATE over the same join, with a CASE that maps each From to its To. Both
 * paths finish with getPeriodo, which appends the date filter.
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
using Util.Enumerators;
using Util.Extensions;

namespace BLL.AjusteSped
{
    public class AjusteSpedIpiCstBLL : AjusteSpedBLL
    {

        public override ObservableCollection<FromToCollection> getFields(DateRangeVr periodo, int sequencia) => listBetweenDateAndSequenciaAsObservbleCollection(periodo, sequencia);

        public override void updateFields(ObservableCollection<FromToCollection> fromTo, DateRangeVr periodo, int sequencia)
        {
            // An empty list is skipped because it would leave the CASE with no WHEN branch and an
            // empty IN list.
            if (fromTo.Any()) update(fromTo, periodo, sequencia);
        }

        public static ObservableCollection<FromToCollection> listBetweenDateAndSequenciaAsObservbleCollection(DateRangeVr periodo, int sequencia) =>  new ObservableCollection<FromToCollection>(listBetweenDateAndSequencia(periodo, sequencia));

        public static List<FromToCollection> listBetweenDateAndSequencia(DateRangeVr periodo, int sequencia)
        {
            var db = createDalForListMovimentoEntradaBetweenDate(periodo);

            db.select = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.IPI_CST) + " AS " + SqlField.asTableAndField(() => db.tbl.From);

            // The sequence filter applies only to values above zero, so zero or a negative number
            // lists every sequence.
            if (sequencia.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Grouping on the code returns each distinct IPI_CST once, and the select reads only
            // that code, into From.
            db.groupby = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.IPI_CST) ?? "";

            return db.listJoinGroupBy();
        }

        public static void update(ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {
            // All mappings go in one statement, so each row is matched on the code it had before
            // the update: mappings such as A to B and B to A swap the codes, and A to B with B to C
            // leave the A rows on B.
            updateOnDataBase(configs, periodo, sequencia);
        }

        public static void updateOnDataBase(ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {
            AjusteSpedDAL db = new AjusteSpedDAL();

            // Adds one WHEN per entry, pairing the old-prefixed parameter with the plain parameter
            // of the same index. For example, entries {From "50", To "49"} and {From "49", To
            // "50"} give two branches, at indexes 0 and 1. If two entries share a From, CASE takes
            // the first matching WHEN, so the earlier entry wins.
            db.field = $"{SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.IPI_CST)} = CASE {SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.IPI_CST)} " + configs.Select((c, i) => $"WHEN {SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.IPI_CST, "old", i.ToString())} THEN {SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.IPI_CST, null, i.ToString())}").join(" ") + " END";

            createJoin(db);

           // The current values are matched through separate "old" parameters because the new
           // values already use the field's plain parameter names, by index, in the set clause.
           db.where = SqlField.onlyField(() => db.tbl.Movimento_ProdutoDR.IPI_CST) + " IN (" + configs.Select((c, i) => SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.IPI_CST, "old", i.ToString())).join(", ") + ")" + " AND\r\n                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo) + " AND \r\n                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo) + " AND \r\n                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false)
            };
            // Each entry adds two parameters under its index: To under the plain name used after
            // THEN, and From under the old name used after WHEN and in the IN list. These indexes
            // must match the configs.Select calls above, or values would pair with the wrong
            // mapping.
            db.param.AddRange(configs.SelectMany((c, i) => new[] { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.IPI_CST, null, i.ToString()), SqlDbType.VarChar, c.To), SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.IPI_CST, "old", i.ToString()), SqlDbType.VarChar, c.From) }));

            // Mirrors the listing's optional sequence filter and is appended before getPeriodo
            // adds the dates.
            if (sequencia.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Runs last because it appends to both where and param. Without a full period, the
            // update covers all dates.
            getPeriodo(db, periodo);

            db.updateSpedFieldFromJoin();
        }

    }
}
