using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of ProducaoProduto; all storage operations are inherited from Repository&lt;ProducaoProduto&gt;.
    /// </summary>
    public class FabricacaoInsumoRepository : Repository<ProducaoProduto>
    {
    }
}
