/*
 * Report repository pairing RelMovimentoPorProduto with RelMovimentoPorProdutoDR, with only
 * inherited DbRepository behaviour.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity.Reports;

namespace DAL
{
    public class RelMovimentoPorProdutoDAL : DbRepository<RelMovimentoPorProduto, RelMovimentoPorProdutoDR>
    {
    }
}
