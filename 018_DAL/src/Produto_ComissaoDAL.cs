/*
 * Repository for Produto_Comissao with Produto_ComissaoDR, using only the inherited DbRepository
 * members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;

namespace DAL
{
    public class Produto_ComissaoDAL : DbRepository<Produto_Comissao, Produto_ComissaoDR>
    {
    }
}
