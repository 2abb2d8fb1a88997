/*
 * Top-level report modules numbered 1 to 5 with no zero member, so an unset value is 0 and matches
 * no name.
 */
using System.ComponentModel;

namespace Entity.Reports.Enums
{
    public enum MenuModulo
    {
        [Description("Estoque")]
        ESTOQUE = 1,
        [Description("Comercial")]
        COMERCIAL = 2,
        [Description("Financeiro")]
        FINANCEIRO = 3,
        [Description("CRM")]
        CRM = 4,
        [Description("Personalizados")]
        PERSONALIZADOS = 5,
        [System.ComponentModel.Description("Personalizados")] MeusRelatorios = PERSONALIZADOS
    }

}
