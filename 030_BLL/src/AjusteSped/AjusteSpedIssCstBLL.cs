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
    /// <summary>
    /// Lists and rewrites the service-tax situation code on product lines of incoming entries.
    /// </summary>
    public class AjusteSpedIssCstBLL : AjusteSpedBLL
    {

        public override ObservableCollection<FromToCollection> getFields(DateRangeVr periodo, int sequencia) => listBetweenDateAndSequenciaAsObservbleCollection(periodo, sequencia);

        public override void updateFields(ObservableCollection<FromToCollection> fromTo, DateRangeVr periodo, int sequencia)
        {
            // An empty mapping issues no update.
            if (fromTo.Any()) update(fromTo, periodo, sequencia);
        }

        public static ObservableCollection<FromToCollection> listBetweenDateAndSequenciaAsObservbleCollection(DateRangeVr periodo, int sequencia) =>  new ObservableCollection<FromToCollection>(listBetweenDateAndSequencia(periodo, sequencia));

        public static List<FromToCollection> listBetweenDateAndSequencia(DateRangeVr periodo, int sequencia)
        {
            var db = createDalForListMovimentoEntradaBetweenDate(periodo);

            // Aliased to the From field so each grouped row maps into a FromToCollection.
            db.select = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.IssCst) + " AS " + SqlField.asTableAndField(() => db.tbl.From);

            // Zero or negative means all series, so no series filter is added.
            if (sequencia.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Grouping by the code yields one row per distinct value.
            db.groupby = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.IssCst) ?? "";

            return db.listJoinGroupBy();
        }

        public static void update(ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {
            // One update per mapping, run in order; if one mapping's target equals a later
            // mapping's source, the later one also rewrites rows already changed.
            foreach (var config in configs)
                updateOnDataBase(config.From, config.To, periodo, sequencia);
        }

        public static void updateOnDataBase(string from, string to, DateRangeVr periodo, int sequencia)
        {
            AjusteSpedDAL db = new AjusteSpedDAL();

            db.field = SqlFilter.equalOnlyField(() => db.tbl.Movimento_ProdutoDR.IssCst) ?? "";

            createJoin(db);

           // The current value is matched through a separate "old" parameter because the new value
           // already uses the field's plain parameter name in the set clause.
           db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento_ProdutoDR.IssCst, "old") + " AND\r\n                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo) + " AND \r\n                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo) + " AND \r\n                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.IssCst), SqlDbType.VarChar, to),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.IssCst, "old"), SqlDbType.VarChar, from),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false)
            };

            if (sequencia.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Same period rule as the listing, so the rows rewritten match those whose codes were
            // shown.
            getPeriodo(db, periodo);

            db.updateSpedFieldFromJoin();
        }

    }
}
