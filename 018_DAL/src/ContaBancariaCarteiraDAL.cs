using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ContaBancariaCarteira: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ContaBancariaCarteiraDAL : DbRepository<Entity.ContaBancariaCarteira, DataRecords.ContaBancariaCarteiraDR>
    {
    }
}
