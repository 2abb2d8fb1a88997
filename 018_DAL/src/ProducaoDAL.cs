using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Producao: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ProducaoDAL : DbRepository<Entity.Producao, DataRecords.ProducaoDR>
    {
    }
}
