using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Delivery: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class DeliveryDAL : DbRepository<Entity.Delivery, DataRecords.DeliveryDR>
    {
    }
}
