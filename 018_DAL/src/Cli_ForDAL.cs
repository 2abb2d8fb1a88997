using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Cli_For: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Cli_ForDAL : DbRepository<Entity.Cli_For, DataRecords.Cli_ForDR>
    {
    }
}
