/*
 * Adds a narrow SPED path that selects, indexes and reads only the CEST code into a
 * CestSpedViewModel, using the three methods in that order.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.DataRecords;
using Entity.Sped.ViewModel;
using DALCore.Databases.SqlRecords;

namespace DAL.DataRecords
{
    public class CestDR : CestCoreDR
    {
        public string selectForSped(string alias = null)
        {
            // Yields an empty string when SqlField.get returns null.
            return SqlField.get(() => Codigo, alias) ?? "";
        }

        public void buildIndexForSped(SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
        }

        public CestSpedViewModel fillForSped(SqlDataReader dr)
        {
            CestSpedViewModel obj = new CestSpedViewModel();

            obj.Codigo = dr.toString(Codigo);

            return obj;
        }
    }
}
