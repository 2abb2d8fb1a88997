/*
 * Repository for Favorito_Produto with Favorito_ProdutoDR, using only the inherited DbRepository
 * members.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;

namespace DAL
{
    public class Favorito_ProdutoDAL : DbRepository<Favorito_Produto, Favorito_ProdutoDR>
    {
    }
}
