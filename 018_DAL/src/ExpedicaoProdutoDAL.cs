/*
 * Gives ExpedicaoProduto the inherited DbRepository access through ExpedicaoProdutoDR, with no
 * members of its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class ExpedicaoProdutoDAL : DbRepository<ExpedicaoProduto, DataRecords.ExpedicaoProdutoDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
