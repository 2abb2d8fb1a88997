/*
 * Grouping levels numbered from Classe (0) to Marca (4). CamposForAlteracaoLoteEnumerator starts
 * its Classe at 1, so values must not be cast between the two enums.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ProdutoEnumerators
{
    /// <summary>
    /// filtro para ClassificacaoMercadologica 
    /// </summary>
    public enum AgrupamentoClassificacaoMercadologicaEnumerator
    {
        [Description("Classe")]
        Classe = 0,
        [Description("Subclasse")]
        Subclasse = 1,
        [Description("Grupo")]
        Grupo = 2,
        [Description("Família")]
        Familia = 3,
        [Description("Marca")]
        Marca = 4
    }
}
