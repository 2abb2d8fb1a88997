/*
 * Binds ComissoesVendaDiariaPorVendedorRelatorio to RelComissoesVendaDiariaPorVendedorDR through
 * DbRepository and adds nothing, so all its behavior is inherited.
 */
using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.ComissaoRelatorioDR;
using Entity.Reports.ComercialRelatorio.ComissaoRelatorio;


namespace DAL.RelatorioDAL.ComercialRelatorioDAL.ComissaoRelatorioDAL
{
    public class RelComissoesVendaDiariaPorVendedorDAL : DbRepository<ComissoesVendaDiariaPorVendedorRelatorio, RelComissoesVendaDiariaPorVendedorDR>
    {
    }
}
