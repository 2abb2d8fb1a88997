using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of UnidadeMedida: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class UnidadeMedidaDAL : DbRepository<Entity.UnidadeMedida, DataRecords.UnidadeMedidaDR>
    {
    }
}
