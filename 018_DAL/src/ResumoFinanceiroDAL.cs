/*
 * Gives ResumoFinanceiro the inherited DbRepository access, mapped directly by
 * ResumoFinanceiroCoreDR.
 */
using DALCore;
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class ResumoFinanceiroDAL : DbRepository<ResumoFinanceiro, ResumoFinanceiroCoreDR>
    {

    }
}
