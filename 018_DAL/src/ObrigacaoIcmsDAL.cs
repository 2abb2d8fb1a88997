using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ObrigacaoIcms: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ObrigacaoIcmsDAL : DbRepository<Entity.ObrigacaoIcms, DataRecords.ObrigacaoIcmsDR>
    {
    }
}
