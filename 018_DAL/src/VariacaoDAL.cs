/*
 * Gives Variacao the inherited DbRepository access through VariacaoDR and declares no members.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class VariacaoDAL : DbRepository<Variacao, DataRecords.VariacaoDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
