/*
 * Gives FeriadoCalendario entities the inherited DbRepository access, mapped by
 * CalendarioFeriadoDR. The class adds no members.
 */
using DALCore.Databases;
using DALCore.DataRecords;
using Entity.Calendario;
using System.Data.SqlClient;
using Util;

namespace DAL
{
    public class CalendarioFeriadoDAL : DbRepository<FeriadoCalendario, DataRecords.CalendarioFeriadoDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
