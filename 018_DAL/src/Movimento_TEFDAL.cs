using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Movimento_TEF: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Movimento_TEFDAL : DbRepository<Entity.Movimento_TEF, DataRecords.Movimento_TEFDR>
    {
    }
}
