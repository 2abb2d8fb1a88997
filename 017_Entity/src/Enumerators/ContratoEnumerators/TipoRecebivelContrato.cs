using System.ComponentModel;

namespace Entity.Enumerators.ContratoEnumerators
{
    /// <summary>
    /// The kind of receivable a contract generates; the descriptions are the contract screen's
    /// type items.
    /// </summary>
    public enum TipoRecebivelContrato
    {
        [Description("Dinheiro")]
        Dinheiro = 0,
        [Description("Cheque")]
        Cheque = 1,
        [Description("Cartão")]
        Cartao = 2,
        [Description("Duplicata")]
        Parcelado = 3
    }
}
