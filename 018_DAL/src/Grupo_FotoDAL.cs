using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Grupo_Foto: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Grupo_FotoDAL : DbRepository<Entity.Grupo_Foto, DataRecords.Grupo_FotoDR>
    {
    }
}
