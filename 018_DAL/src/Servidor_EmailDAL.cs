using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Servidor_Email: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Servidor_EmailDAL : DbRepository<Entity.Servidor_Email, DataRecords.Servidor_EmailDR>
    {
    }
}
