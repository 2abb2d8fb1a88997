/*
 * Pairs VendaProdutoPorPlataformaRelatorio directly with the DALCore record
 * VendaProdutoPorPlataformaRelatorioCoreDR through DbRepository, adding no members of its own.
 */
using DALCore.Databases;
using DALCore.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaRelatorioDR;
using Entity.Reports.ComercialRelatorio.VendaPorPlataformaRelatorio;

namespace DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorPlataformaRelatorioDAL
{
    public class VendaPorPlataformaRelatorioDAL : DbRepository<VendaProdutoPorPlataformaRelatorio, VendaProdutoPorPlataformaRelatorioCoreDR>
    {
    }
}
