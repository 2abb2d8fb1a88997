using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Familia: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class FamiliaDAL : DbRepository<Entity.Familia, DataRecords.FamiliaDR>
    {
    }
}
