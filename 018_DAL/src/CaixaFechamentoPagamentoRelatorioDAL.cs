/*
 * Binds CaixaFechamentoPagamentoRelatorio to CaixaFechamentoPagamentoRelatorioDR through
 * DbRepository and adds no members of its own.
 */
using DALCore.Databases;
using DALCore.DataRecords;
using Entity.Reports;
using Entity;

namespace DAL
{
    public class CaixaFechamentoPagamentoRelatorioDAL : DbRepository<CaixaFechamentoPagamentoRelatorio, CaixaFechamentoPagamentoRelatorioDR>
    {
    }
}
