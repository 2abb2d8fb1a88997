using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of CliForTabelaPrecoPadrao: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class CliForTabelaPrecoPadraoDAL : DbRepository<Entity.CliForTabelaPrecoPadrao, DataRecords.CliForTabelaPrecoPadraoDR>
    {
    }
}
