using System.ComponentModel;

namespace Entity
{
    /// <summary>
    /// FinanceiroContaContrato.SituacaoContrato; the descriptions are the contract screen's
    /// situation items.
    /// </summary>
    public enum SituacaoDoContrato
    {
        [Description("1 - Ativo")]
        ATIVO = 1,
        [Description("2 - Inativo")]
        INATIVO = 2
    }
}
