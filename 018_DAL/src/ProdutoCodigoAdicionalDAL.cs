/*
 * Repository for ProdutoCodigoAdicional with ProdutoCodigoAdicionalDR, using only the inherited
 * DbRepository members.
 */
using DALCore.Databases;
using Entity;

namespace DAL
{
    public class ProdutoCodigoAdicionalDAL : DbRepository<ProdutoCodigoAdicional, ProdutoCodigoAdicionalDR>
    {
    }
}
