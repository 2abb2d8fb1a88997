using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Caixa: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class CaixaDAL : DbRepository<Entity.Caixa, DataRecords.CaixaDR>
    {
    }
}
