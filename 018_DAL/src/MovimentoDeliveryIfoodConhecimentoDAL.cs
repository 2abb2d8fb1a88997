using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of MovimentoDeliveryIfoodConhecimento: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class MovimentoDeliveryIfoodConhecimentoDAL : DbRepository<Entity.MovimentoDeliveryIfoodConhecimento, DataRecords.MovimentoDeliveryIfoodConhecimentoDR>
    {
    }
}
