/*
 * Gives MovimentoProdutoEncomenda the inherited DbRepository access through
 * MovimentoProdutoEncomendaDR and adds no members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class MovimentoProdutoEncomendaDAL : DbRepository<MovimentoProdutoEncomenda, DataRecords.MovimentoProdutoEncomendaDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
