using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Setor: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class SetorDAL : DbRepository<Entity.Setor, DataRecords.SetorDR>
    {
    }
}
