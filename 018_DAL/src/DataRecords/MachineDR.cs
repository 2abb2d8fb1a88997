/*
 * Declares MachineDR with no members, so it behaves exactly like MachineCoreDR.
 */
using System.Data.SqlClient;
using DALCore.DataRecords;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class MachineDR : MachineCoreDR
    {
    }
}
