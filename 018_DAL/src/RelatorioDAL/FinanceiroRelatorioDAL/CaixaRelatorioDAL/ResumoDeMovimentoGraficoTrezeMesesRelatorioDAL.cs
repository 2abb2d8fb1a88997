/*
 * Pairs ResumoDeMovimentosTrezeMesesGraficoRelatorio, which comes from the commercial chart report
 * namespace, with a cash report record through DbRepository, adding no members.
 */
using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;

namespace DAL.RelatorioDAL.FinanceiroRelatorioDAL.CaixaRelatorioDAL
{
    public class ResumoDeMovimentoGraficoTrezeMesesRelatorioDAL : DbRepository<ResumoDeMovimentosTrezeMesesGraficoRelatorio, ResumoDeMovimentoGraficoTrezeMesesRelatorioDR>
    {

    }
}
