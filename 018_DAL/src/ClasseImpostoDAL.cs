using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ClasseImposto: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ClasseImpostoDAL : DbRepository<Entity.ClasseImposto, DataRecords.ClasseImpostoDR>
    {
    }
}
