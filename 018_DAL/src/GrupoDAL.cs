using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Grupo: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class GrupoDAL : DbRepository<Entity.Grupo, DataRecords.GrupoDR>
    {
    }
}
