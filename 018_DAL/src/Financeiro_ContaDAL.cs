using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Financeiro_Conta: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Financeiro_ContaDAL : DbRepository<Entity.Financeiro_Conta, DataRecords.Financeiro_ContaDR>
    {
    }
}
