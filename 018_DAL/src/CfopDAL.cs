using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Cfop: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class CfopDAL : DbRepository<Entity.Cfop, DataRecords.CfopDR>
    {
    }
}
