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
    /// Strategy for the state goods tax code on incoming movement items; its filters match the
    /// listing, so every listed code can be replaced.
    /// </summary>
    public class AjusteSpedIcmsCstBLL : AjusteSpedBLL
    {
        public override ObservableCollection<FromToCollection> getFields(DateRangeVr periodo, int sequencia)
        {
            return listBetweenDateAndSequenciaAsObservbleCollection(periodo, sequencia);
        }

        public override void updateFields(ObservableCollection<FromToCollection> fromTo, DateRangeVr periodo, int sequencia)
        {
            // An empty list skips the database entirely.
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

            // Uses the same sequence rule as the update, so the listed codes line up with the rows
            // that can be changed.
            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // Grouping by the code returns each distinct value once.
            db.groupby = SqlField.tableAndField(() => db.tbl.Movimento_ProdutoDR.ICMS_CST) ?? "";
            return db.listJoinGroupBy();
        }

        public static void update (ObservableCollection<FromToCollection> configs, DateRangeVr periodo, int sequencia)
        {
            // Each pair is a separate statement applied in list order, so a later pair can
            // overwrite what an earlier one set.
            foreach (var c in configs)
                updateOnDataBase(c.From, c.To, periodo, sequencia);
        }

        public static void updateOnDataBase(string from, string to, DateRangeVr periodo, int sequencia)
        {
            AjusteSpedDAL db = new AjusteSpedDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Movimento_ProdutoDR.ICMS_CST) ?? "";
            createJoin(db);
            // The "old" suffix keeps the match parameter apart from the new-value parameter on the
            // same column.
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Movimento_ProdutoDR.ICMS_CST, "old")} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo)} AND 
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)}";
            // The parameter list is rebuilt here, so the sequence parameter can only be added
            // after this point.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.ICMS_CST), SqlDbType.VarChar, to),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_ProdutoDR.ICMS_CST, "old"), SqlDbType.VarChar, from),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false)
            };

            // Zero or a negative sequence means all movements in the period; a positive value
            // means one movement only.
            if (sequencia.isGreaterThanZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // The period filter is added last, onto the finished conditions and parameters.
            getPeriodo(db, periodo);
            db.updateSpedFieldFromJoin();
        }

    }   
}
