/*
 * Promotion types numbered 0 to 7, with the labels shown to users; None (0), the default, reads
 * "Sem promoção". The four Atacarejo kinds come in pairs, with and without a time limit (1 and 2,
 * 3 and 4).
 */
using System.ComponentModel;

namespace Entity.Enumerators.ProdutoEnumerators
{
    public enum TipoPromocaoEnumerator
    {
        [Description("Sem promoção")]
        None = 0,
        [Description("Atacarejo - a partir de...")]
        AtacarejoAPartirDe = 1,
        [Description("Atacarejo - a partir de... por tempo")]
        AtacarejoAPartirDePorTempo = 2,
        [Description("Atacarejo - a cada...")]
        AtacarejoACada = 3,
        [Description("Atacarejo - a cada... por tempo")]
        AtacarejoACadaPorTempo = 4,
        [Description("Promoção por tempo")]
        PromocaoPorTempo = 5,
        [Description("Promoção por tempo e quantidade")]
        PromocaoPorTempoEQuantidade = 6,
        [Description("Leve e pague por tempo")]
        LeveEPaguePorTempo = 7,
    }
}
