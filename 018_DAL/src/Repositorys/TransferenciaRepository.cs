using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Transferencia; all storage operations are inherited from Repository&lt;Transferencia&gt;.
    /// </summary>
    public class TransferenciaRepository : Repository<Transferencia>
    {
    }
}
