using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Subclasse: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class SubclasseDAL : DbRepository<Entity.Subclasse, DataRecords.SubclasseDR>
    {
    }
}
