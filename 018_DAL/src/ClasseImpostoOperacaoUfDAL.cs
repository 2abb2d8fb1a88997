using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ClasseImpostoOperacaoUf: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ClasseImpostoOperacaoUfDAL : DbRepository<Entity.ClasseImpostoOperacaoUf, DataRecords.ClasseImpostoOperacaoUfDR>
    {
    }
}
