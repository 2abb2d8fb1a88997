using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Email_Log: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Email_LogDAL : DbRepository<Entity.Email_Log, DataRecords.Email_LogDR>
    {
    }
}
