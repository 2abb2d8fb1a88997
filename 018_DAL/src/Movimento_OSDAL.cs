/*
 * Repository for Movimento_OS with Movimento_OSDR, using only the inherited DbRepository members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;
using DALCore.DataRecords;
using System.Data.SqlClient;

namespace DAL
{
    public class Movimento_OSDAL : DbRepository<Movimento_OS, Movimento_OSDR>
    {
    }
}
