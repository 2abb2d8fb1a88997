/*
 * Gives Machine the inherited DbRepository access through MachineDR and adds nothing.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class MachineDAL : DbRepository<Machine, DataRecords.MachineDR>
    {
        #region Select - SelectUnion - SelectNext
        #endregion
    }
}
