/*
 * Gives Movimento_NFe_Evento the inherited DbRepository access through MovimentoNfeEventoDR and
 * adds no members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class MovimentoNfeEventoDAL : DbRepository<Movimento_NFe_Evento, DataRecords.MovimentoNfeEventoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop


        #endregion
    }
}
