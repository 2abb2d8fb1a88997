using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Estoque_Atual; all storage operations are inherited from Repository&lt;Estoque_Atual&gt;.
    /// </summary>
    public class Estoque_AtualRepository : Repository<Estoque_Atual>
    {
    }
}
