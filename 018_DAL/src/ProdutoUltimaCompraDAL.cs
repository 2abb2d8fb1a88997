/*
 * Gives ProdutoUltimaCompra the inherited DbRepository access through ProdutoUltimaCompraDR and
 * adds no members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class ProdutoUltimaCompraDAL : DbRepository<ProdutoUltimaCompra, DataRecords.ProdutoUltimaCompraDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
