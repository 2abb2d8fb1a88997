using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Cor: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class CorDAL : DbRepository<Entity.Cor, DataRecords.CorDR>
    {
    }
}
