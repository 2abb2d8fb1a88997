using System.ComponentModel;

namespace Entity.Enumerators.MovimentoProdutoEnumerators
{
    /// <summary>
    /// The one-letter descriptions act as codes; NaoConfere is the general mismatch covering
    /// Passou, Faltou, MaiorPreco and MenorPreco.
    /// </summary>
    public enum CoresConferencia
    {
        [Description("")]
        None = 0,
        [Description("N")]
        NaoConfere = 1, // NÃO CONFERE: Faltou/ Passou / Maior Preço / Menor Preço
        [Description("C")]
        Confere = 2, // CONFERE
        [Description("P")]
        Passou = 3, // PASSOU
        [Description("F")]
        Faltou = 4, // FALTOU
        [Description("M")]
        MaiorPreco = 5, // MAIOR PREÇO
        [Description("B")]
        MenorPreco = 6 // MENOR PREÇO
    }
}
