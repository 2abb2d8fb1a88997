/*
 * Repository for ProdutoImendes with ProdutoImendesDR, using only the inherited DbRepository
 * members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;

namespace DAL
{
    public class ProdutoImendesDAL : DbRepository<ProdutoImendes, ProdutoImendesDR>
    {
    }
}
