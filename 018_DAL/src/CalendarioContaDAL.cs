/*
 * Gives ContaPagarReceberCalendario entities the inherited DbRepository access, mapped by
 * CalendarioContaDR. The class adds no members.
 */
using DALCore.Databases;
using DALCore.DataRecords;
using Entity.Calendario;
using System.Data.SqlClient;
using Util;

namespace DAL
{
    public class CalendarioContaDAL : DbRepository<ContaPagarReceberCalendario, DataRecords.CalendarioContaDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
