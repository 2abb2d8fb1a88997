/*
 * Gives GarcomNotificacao the inherited DbRepository access through GarcomNotificacaoDR and adds
 * no members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class GarcomNotificacaoDAL : DbRepository<GarcomNotificacao, DataRecords.GarcomNotificacaoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
