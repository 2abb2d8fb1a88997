using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ClasseImpostoOperacao: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ClasseImpostoOperacaoDAL : DbRepository<Entity.ClasseImpostoOperacao, DataRecords.ClasseImpostoOperacaoDR>
    {
    }
}
