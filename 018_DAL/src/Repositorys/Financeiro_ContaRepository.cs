using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Financeiro_Conta for the unit-of-work paths.
    /// </summary>
    public class Financeiro_ContaRepository : Repository<Financeiro_Conta>
    {
    }
}
