using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Financeiro_Caixa for the unit-of-work paths.
    /// </summary>
    public class Financeiro_CaixaRepository : Repository<Financeiro_Caixa>
    {
    }
}
