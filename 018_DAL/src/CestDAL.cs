using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Cest: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class CestDAL : DbRepository<Entity.Cest, DataRecords.CestDR>
    {
    }
}
