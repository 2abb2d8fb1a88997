using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Configuracao: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ConfiguracaoDAL : DbRepository<Entity.Configuracao, DataRecords.ConfiguracaoDR>
    {
    }
}
