/*
 * Extends the core Encarte mapping with the price table name for the EncarteView query. The build
 * step adds the TabelaPreco Nome column position to the base indexes. The fill adds
 * TabelaPreco__Nome to the Encarte filled by the base.
 */
using System.Data.SqlClient;
using DALCore.DataRecords;
using Entity;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class EncarteDR : EncarteCoreDR
    {
		#region Outros
		public TabelaPrecoDR TabelaPrecoDR = new TabelaPrecoDR();
		#endregion Outros

        #region EncarteView
        //GetById
        public void buildIndexJoinEncarteView(SqlDataReader dr)
        {
            buildIndex(dr);
            TabelaPrecoDR.Nome = getIndex(() => TabelaPrecoDR.Nome, dr);
        }

        public Encarte fillJoinEncarteView(SqlDataReader dr)
        {
            var obj = this.fill(dr);
            obj.TabelaPreco__Nome = dr.toString(TabelaPrecoDR.Nome);
            return obj;
        }
        #endregion EncarteView
    }
}
