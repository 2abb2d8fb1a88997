/*
 * Extends the core analytics record with a back-office mapping. buildIndexBackOffice stores, from
 * an open reader, what getIndex returns for the Tela, Data and Views columns. fillBackOffice then
 * reads the current row through those stored values, so it must only be called after the build
 * call.
 */
using DALCore.DataRecords;
using Entity;
using Entity.Models.View.AnalyticsViewModels;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;
using static DALCore.Databases.SqlRecords.SqlFunction;

namespace DAL.DataRecords
{
    /// <summary>
    /// Data Record da entidade Analytics
    /// </summary>
    public class AnalyticsDR : AnalyticsCoreDR
    {
        public void buildIndexBackOffice(SqlDataReader dr)
        {
            Tela = getIndex(() => Tela, dr);
            Data = getIndex(() => Data, dr);
            Views = getIndex(() => Views, dr);
        }

        public AnalyticsToBackOfficeViewModel fillBackOffice(SqlDataReader dr)
        {
            AnalyticsToBackOfficeViewModel view = new AnalyticsToBackOfficeViewModel();
            view.Tela = new AnalyticsTelaViewModel(dr.toInt(Tela));
            view.Data = dr.toDateTime(Data);
            view.Views = dr.toInt(Views);

            return view;
        }
    }
}
