using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Subclasse_Foto: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Subclasse_FotoDAL : DbRepository<Entity.Subclasse_Foto, DataRecords.Subclasse_FotoDR>
    {
    }
}
