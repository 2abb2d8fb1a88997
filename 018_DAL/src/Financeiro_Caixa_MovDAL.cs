using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Financeiro_Caixa_Mov: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Financeiro_Caixa_MovDAL : DbRepository<Entity.Financeiro_Caixa_Mov, DataRecords.Financeiro_Caixa_MovDR>
    {
    }
}
