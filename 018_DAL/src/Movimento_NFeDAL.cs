using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Movimento_NFe: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Movimento_NFeDAL : DbRepository<Entity.Movimento_NFe, DataRecords.Movimento_NFeDR>
    {
    }
}
