using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of UnidadeMedida; all storage operations are inherited from Repository&lt;UnidadeMedida&gt;.
    /// </summary>
    public class UnidadeMedidaRepository : Repository<UnidadeMedida>
    {
    }
}
