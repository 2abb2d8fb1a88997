/*
 * Gives ResumoVendas the inherited DbRepository access, mapped by DAL.ResumoVendasDR. The class
 * adds no queries.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DAL
{
    public class ResumoVendasDAL : DbRepository<ResumoVendas, DAL.ResumoVendasDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion

    }
}
