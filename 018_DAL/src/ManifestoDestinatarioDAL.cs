using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ManifestoDestinatario: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ManifestoDestinatarioDAL : DbRepository<Entity.ManifestoDestinatario, DataRecords.ManifestoDestinatarioDR>
    {
    }
}
