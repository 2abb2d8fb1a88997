using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Financeiro_Caixa: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Financeiro_CaixaDAL : DbRepository<Entity.Financeiro_Caixa, DataRecords.Financeiro_CaixaDR>
    {
    }
}
