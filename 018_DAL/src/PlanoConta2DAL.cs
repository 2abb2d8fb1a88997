using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of PlanoConta2: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class PlanoConta2DAL : DbRepository<Entity.PlanoConta2, DataRecords.PlanoConta2DR>
    {
    }
}
