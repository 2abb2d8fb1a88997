/*
 * Report repository for RelTransferenciaExtratoProdutos over its DR type, adding no members.
 */
using DALCore.Databases;


using Entity.Reports;

namespace DAL
{
    public class RelTransferenciaExtratoProdutosDAL : DbRepository<RelTransferenciaExtratoProdutos, DataRecords.RelTransferenciaExtratoProdutosDR>
    {
    }
}
