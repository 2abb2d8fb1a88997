using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Romaneio: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class RomaneioDAL : DbRepository<Entity.Romaneio, DataRecords.RomaneioDR>
    {
    }
}
