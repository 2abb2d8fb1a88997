using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of ProdutoComposicao; all storage operations are inherited from Repository&lt;ProdutoComposicao&gt;.
    /// </summary>
    public class ProdutoComposicaoRepository : Repository<ProdutoComposicao>
    {
    }
}
