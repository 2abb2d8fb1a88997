using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of TabelaPreco; all storage operations are inherited from Repository&lt;TabelaPreco&gt;.
    /// </summary>
    public class Tabela_PrecoRepository : Repository<TabelaPreco>
    {
    }
}
