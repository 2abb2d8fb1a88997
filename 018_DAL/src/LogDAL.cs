/*
 * Repository for Log records, whose behaviour all comes from DbRepository with LogDR.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;

namespace DAL
{
    public class LogDAL : DbRepository<Log, LogDR>
    { }
}
