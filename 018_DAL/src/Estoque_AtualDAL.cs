using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Estoque_Atual: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Estoque_AtualDAL : DbRepository<Entity.Estoque_Atual, DataRecords.Estoque_AtualDR>
    {
    }
}
