/*
 * Repository mapping PlanoConta1 entities through PlanoContaDR, with no added members.
 */
using DALCore.Databases;

using Entity;

namespace DAL
{
    public class PlanoContaDAL : DbRepository<PlanoConta1, DataRecords.PlanoContaDR>
    {
    }
}
