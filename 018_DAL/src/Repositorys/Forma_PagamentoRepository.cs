using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of FormaPagamento; all storage operations are inherited from Repository&lt;FormaPagamento&gt;.
    /// </summary>
    public class Forma_PagamentoRepository : Repository<FormaPagamento>
    {
    }
}
