using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Moeda: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class MoedaDAL : DbRepository<Entity.Moeda, DataRecords.MoedaDR>
    {
    }
}
