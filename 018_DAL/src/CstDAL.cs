using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Cst: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class CstDAL : DbRepository<Entity.Cst, DataRecords.CstDR>
    {
    }
}
