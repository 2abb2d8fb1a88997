/*
 * Gives ContaPagarReceberCalendarioDetalhe entities the inherited DbRepository access, mapped by
 * DataRecords.CalendarioContaDetalheCoreDR. No queries are added here.
 */
using DALCore.Databases;
using DALCore.DataRecords;
using Entity.Calendario;
using System.Data.SqlClient;
using Util;

namespace DAL
{
    public class CalendarioContaDetalheDAL : DbRepository<ContaPagarReceberCalendarioDetalhe, DataRecords.CalendarioContaDetalheCoreDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
