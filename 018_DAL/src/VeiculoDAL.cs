using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Veiculo: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class VeiculoDAL : DbRepository<Entity.Veiculo, DataRecords.VeiculoDR>
    {
    }
}
