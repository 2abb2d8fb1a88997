/*
 * Gives HistoricoDescricaoProduto the inherited DbRepository access through
 * HistoricoDescricaoProdutoDR and adds no members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class HistoricoDescricaoProdutoDAL : DbRepository<HistoricoDescricaoProduto, DataRecords.HistoricoDescricaoProdutoDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
