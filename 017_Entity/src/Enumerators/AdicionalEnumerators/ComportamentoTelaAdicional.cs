/*
 * Screen modes: None (0), Produto (1) or ClassificacaoMercadologica (2). PRODUTO and CLASSE_MERCAD
 * are second names carrying the same values and labels.
 */
using System.ComponentModel;

namespace Entity.Enumerators.AdicionalEnumerators
{
    public enum ComportamentoTelaAdicional
    {
        [Description("")]
        None = 0,
        [Description("Produto")]
        Produto = 1,
        [Description("Classificação Mercadológica")]
        ClassificacaoMercadologica = 2,
        [System.ComponentModel.Description("Produto")] PRODUTO = Produto,
        [System.ComponentModel.Description("Classificação Mercadológica")] CLASSE_MERCAD = ClassificacaoMercadologica
    }
}
