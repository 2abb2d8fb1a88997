/*
 * Gives TipoVariacao the inherited DbRepository access through TipoVariacaoDR and declares no
 * members.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class TipoVariacaoDAL : DbRepository<TipoVariacao, DataRecords.TipoVariacaoDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
