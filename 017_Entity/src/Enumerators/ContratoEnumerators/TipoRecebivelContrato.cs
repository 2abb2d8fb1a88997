using System.ComponentModel;

namespace Entity.Enumerators.ContratoEnumerators
{
    /// <summary>
    /// The kind of receivable a contract generates, as its grid shows it.
    /// </summary>
    public enum TipoRecebivelContrato
    {
        [Description("Dinheiro")]
        Dinheiro = 0,
        [Description("Cheque")]
        Cheque = 1,
        [Description("Cartão")]
        Cartao = 2,
        [Description("Parcelado")]
        Parcelado = 3
    }
}
