using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Favorito_Produto; all storage operations are inherited from Repository&lt;Favorito_Produto&gt;.
    /// </summary>
    public class Favorito_ProdutoRepository : Repository<Favorito_Produto>
    {
    }
}
