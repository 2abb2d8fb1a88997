using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of ClasseImpostoOperacao; all storage operations are inherited from Repository&lt;ClasseImpostoOperacao&gt;.
    /// </summary>
    public class Classe_Imposto_OperacaoRepository : Repository<ClasseImpostoOperacao>
    {
    }
}
