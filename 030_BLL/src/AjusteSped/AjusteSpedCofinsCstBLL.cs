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
    /// <summary>
    /// Strategy for the social-contribution tax code on incoming movement items; the listing and
    /// the replacement use the same branch, type and sequence filters, so the listed codes are the
    /// ones the update can reach.
    /// </summary>
    public class AjusteSpedCofinsCstBLL : AjusteSpedBLL
    {
        public override ObservableCollection<FromToCollection> getFields(DateRangeVr periodo, int sequencia)
        {
            return listBetweenDateAndSequenciaAsObservbleCollection(periodo, sequencia);
        }

        public override void updateFields(ObservableCollection<FromToCollection> fromTo, DateRangeVr periodo, int sequencia)
        {
            // An empty list issues no statement at all.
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

            // The same sequence rule as the update, so each listed code corresponds to rows the
            // update will touch.
            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Grouping by the code gives one row per distinct value, so each value appears once in
            // the from/to list.
            db.groupby = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.COFINS_CST) ?? "";
            return db.listJoinGroupBy();
        }

        public static void update (ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {
            // Each pair runs as its own statement, one after another, so a pair whose new value
            // equals a later pair's old value is changed again by that later pair.
            foreach (var c in configs)
                updateOnDataBase(c.From, c.To, periodo, sequencia);
        }

        public static void updateOnDataBase(string from, string to, DateRangeVr periodo, int sequencia)
        {
            AjusteSpedDAL db = new AjusteSpedDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Movimento_ProdutoDR.COFINS_CST) ?? "";
            createJoin(db);
            // The "old" parameter matches the current code while the unsuffixed one carries the
            // new value, so both names can refer to the same column in a single statement.
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Movimento_ProdutoDR.COFINS_CST, "old")} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)}";
            // This assignment replaces the whole parameter list, so the sequence parameter must be
            // added after it or it would be lost.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.COFINS_CST), SqlDbType.VarChar, to),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.COFINS_CST, "old"), SqlDbType.VarChar, from),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false)
            };

            // A sequence of zero or less means every movement in the period; a positive value
            // narrows both the listing and the update to that movement.
            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // The period filter is applied last, after the other conditions and parameters have
            // been set.
            getPeriodo(db, periodo);
            db.updateSpedFieldFromJoin();
        }

    }
}
