using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ManifestoDestinatarioEvento: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ManifestoDestinatarioEventoDAL : DbRepository<Entity.ManifestoDestinatarioEvento, DataRecords.ManifestoDestinatarioEventoDR>
    {
    }
}
