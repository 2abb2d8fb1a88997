/*
 * Pairs RelComissaoResumoPorVendedor with RelComissaoResumoPorVendedorDR in DbRepository, adding
 * no members of its own.
 */
using DALCore.Databases;
using DAL.DataRecords.Reports;
using Entity.Reports;
using Entity.GalnoVia;
using DAL.DataRecords;

namespace DAL.Reports
{
    public class RelComissaoResumoPorVendedorDAL : DbRepository<RelComissaoResumoPorVendedor, RelComissaoResumoPorVendedorDR>
    {
    }
}
