using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Transferencia: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class TransferenciaDAL : DbRepository<Entity.Transferencia, DataRecords.TransferenciaDR>
    {
    }
}
