/*
 * Subclasses ResumoVendasCoreDR without adding members, and ResumoVendasDAL uses it as its record.
 */
using DALCore.DataRecords;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DAL
{
    public class ResumoVendasDR : ResumoVendasCoreDR
    {
        #region DataRecords
        #endregion

    }
}
