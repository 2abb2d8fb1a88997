/*
 * Report repository pairing RelVendasPorProdutoSemanal with RelVendasPorProdutoSemanalDR, with
 * only inherited DbRepository behaviour.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;
using Entity.Reports;

namespace DAL
{
    public class RelVendasPorProdutoSemanalDAL : DbRepository<RelVendasPorProdutoSemanal, RelVendasPorProdutoSemanalDR>
    {
    }
}
