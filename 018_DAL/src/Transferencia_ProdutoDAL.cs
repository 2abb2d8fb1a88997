/*
 * Repository for Transferencia_Produto with Transferencia_ProdutoDR, using only the inherited
 * DbRepository members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;

namespace DAL
{
    public class Transferencia_ProdutoDAL : DbRepository<Transferencia_Produto, Transferencia_ProdutoDR>
    {
    }
}
