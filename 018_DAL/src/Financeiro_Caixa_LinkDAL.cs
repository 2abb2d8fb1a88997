using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Financeiro_Caixa_Link: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Financeiro_Caixa_LinkDAL : DbRepository<Entity.Financeiro_Caixa_Link, DataRecords.Financeiro_Caixa_LinkDR>
    {
    }
}
