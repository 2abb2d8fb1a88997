using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of PlanoConta3: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class PlanoConta3DAL : DbRepository<Entity.PlanoConta3, DataRecords.PlanoConta3DR>
    {
    }
}
