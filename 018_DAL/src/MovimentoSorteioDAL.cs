/*
 * Gives MovimentoSorteio the inherited DbRepository access through MovimentoSorteioDR and adds no
 * members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class MovimentoSorteioDAL : DbRepository<MovimentoSorteio, DataRecords.MovimentoSorteioDR>
    {

        #region Select - SelectUnion - SelectNext - SelectTop
        #endregion
    }
}
