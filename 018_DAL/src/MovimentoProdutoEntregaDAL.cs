/*
 * Gives MovimentoProdutoEntrega the inherited DbRepository access through
 * MovimentoProdutoEntregaDR and adds no members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class MovimentoProdutoEntregaDAL : DbRepository<MovimentoProdutoEntrega, DataRecords.MovimentoProdutoEntregaDR>
    {
        #region Select - SelectUnion - SelectNext
        #endregion
    }
}
