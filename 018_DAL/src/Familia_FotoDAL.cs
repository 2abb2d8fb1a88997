using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Familia_Foto: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Familia_FotoDAL : DbRepository<Entity.Familia_Foto, DataRecords.Familia_FotoDR>
    {
    }
}
