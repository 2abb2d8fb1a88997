/*
 * Report repository for RelTotalizadorVendas over RelTotalizadorVendasDR, adding no members.
 */
using DALCore.Databases;


using Entity.Reports;

namespace DAL
{
    public class RelTotalizadorVendasDAL : DbRepository<RelTotalizadorVendas, DataRecords.RelTotalizadorVendasDR>
    {
    }
}
