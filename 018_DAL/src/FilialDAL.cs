using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Filial: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class FilialDAL : DbRepository<Entity.Filial, DataRecords.FilialDR>
    {
    }
}
