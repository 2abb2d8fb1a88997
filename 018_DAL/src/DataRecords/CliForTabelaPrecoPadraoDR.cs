/*
 * Inherits all column mapping from CliForTabelaPrecoPadraoCoreDR without adding members.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class CliForTabelaPrecoPadraoDR : CliForTabelaPrecoPadraoCoreDR
    {
    }
}
