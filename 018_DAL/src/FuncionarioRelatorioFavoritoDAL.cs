/*
 * Gives FuncionarioRelatorioFavorito the inherited DbRepository access through
 * FuncionarioRelatorioFavoritoDR. The class declares no queries.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class FuncionarioRelatorioFavoritoDAL : DbRepository<FuncionarioRelatorioFavorito, DataRecords.FuncionarioRelatorioFavoritoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
