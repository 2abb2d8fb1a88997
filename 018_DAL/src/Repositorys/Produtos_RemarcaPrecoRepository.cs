using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Produto_RemarcaPreco; all storage operations are inherited from Repository&lt;Produto_RemarcaPreco&gt;.
    /// </summary>
    public class Produtos_RemarcaPrecoRepository : Repository<Produto_RemarcaPreco>
    {
    }
}
