using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of MovimentoPedidoWrapper: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class MovimentoPedidoWrapperDAL : DbRepository<Entity.MovimentoPedidoWrapper, DataRecords.MovimentoPedidoWrapperDR>
    {
    }
}
