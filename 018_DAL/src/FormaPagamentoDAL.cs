using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of FormaPagamento: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class FormaPagamentoDAL : DbRepository<Entity.FormaPagamento, DataRecords.FormaPagamentoDR>
    {
    }
}
