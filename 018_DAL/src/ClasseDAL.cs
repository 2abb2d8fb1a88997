using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Classe: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ClasseDAL : DbRepository<Entity.Classe, DataRecords.ClasseDR>
    {
    }
}
