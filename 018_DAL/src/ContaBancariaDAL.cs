using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ContaBancaria: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ContaBancariaDAL : DbRepository<Entity.ContaBancaria, DataRecords.ContaBancariaDR>
    {
    }
}
