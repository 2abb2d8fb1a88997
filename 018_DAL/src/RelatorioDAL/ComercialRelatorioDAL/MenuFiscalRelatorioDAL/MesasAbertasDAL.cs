/*
 * Pairs MesasAbertasRelatorio with MesasAbertasRelatorioDR in DbRepository; it declares no
 * members, so all querying is inherited.
 */
using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.MenuFiscalRelatorioDR;
using Entity.Reports.MenuFiscalReatorios;

namespace DAL.RelatorioDAL.ComercialRelatorioDAL.MenuFiscalRelatorioDAL
{
    public class MesasAbertasDAL : DbRepository<MesasAbertasRelatorio, MesasAbertasRelatorioDR>
    {
    }
}
