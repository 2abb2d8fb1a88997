using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of MotivoCancelamento: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class MotivoCancelamentoDAL : DbRepository<Entity.MotivoCancelamento, DataRecords.MotivoCancelamentoDR>
    {
    }
}
