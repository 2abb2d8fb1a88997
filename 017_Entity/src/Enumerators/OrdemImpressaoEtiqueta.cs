/*
 * Label print order, values 1 to 4, with 0 unnamed. CodigoProduto, Descricao and MaiorValor are
 * second names for 1, 2 and 4, with matching labels.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
    public enum OrdemImpressaoEtiqueta
    {
        [Description("Codigo")]
        Codigo = 1,

        [Description("Alfabética")]
        Alfabetica = 2,

        [Description("Lançamento")]
        Lancamento = 3,

        [Description("Valor")]
        Valor = 4,
        [System.ComponentModel.Description("Codigo")] CodigoProduto = Codigo,
        [System.ComponentModel.Description("Alfabética")] Descricao = Alfabetica,
        [System.ComponentModel.Description("Valor")] MaiorValor = Valor
    }
    
}
