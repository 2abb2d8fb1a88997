using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Usuarios_Ativos: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Usuarios_AtivosDAL : DbRepository<Entity.Usuarios_Ativos, DataRecords.Usuarios_AtivosDR>
    {
    }
}
