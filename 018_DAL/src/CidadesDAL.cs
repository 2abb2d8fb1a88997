using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Cidades: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class CidadesDAL : DbRepository<Entity.Cidades, DataRecords.CidadesDR>
    {
    }
}
