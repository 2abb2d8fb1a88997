using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Produto; all storage operations are inherited from Repository&lt;Produto&gt;.
    /// </summary>
    public class ProdutoRepository : Repository<Produto>
    {
    }
}
