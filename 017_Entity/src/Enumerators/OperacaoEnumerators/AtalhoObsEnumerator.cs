/*
 * Tax placeholders numbered 0 to 13 without gaps, where each member's Description is a token in
 * angle brackets, such as <VALOR_ICMS> for ValorIcms (2). A member must be found from token text
 * through its Description, because names and tokens differ: ValorIcmsCred, for one, carries
 * <VALOR_APROV>.
 */
using System.ComponentModel;

namespace Entity.Enumerators.OperacaoEnumerators
{
    public enum AtalhoObsEnumerator
    {
        [Description("<PERC_APROV>")]
        PercentualIcmsAprov = 0,
        [Description("<VALOR_APROV>")]
        ValorIcmsCred = 1,
        [Description("<VALOR_ICMS>")]
        ValorIcms = 2,
        [Description("<VALOR_BASEICMS>")]
        ValorBaseIcms = 3,
        [Description("<VALOR_ICMSST>")]
        ValorIcmsSt = 4,
        [Description("<VALOR_BASEICMSST>")]
        ValorBaseIcmsSt = 5,
        [Description("<PERC_IPI>")]
        PercentualIpi = 6,
        [Description("<VALOR_IPI>")]
        ValorIpi = 7,
        [Description("<VALOR_BASEIPI>")]
        ValorBaseIpi = 8,
        [Description("<VALOR_ISS>")]
        ValorIss = 9,
        [Description("<PERC_ISS>")]
        PercentualIss = 10,
        [Description("<VALOR_CSLL>")]
        ValorCsll = 11,
        [Description("<VALOR_IRRF>")]
        ValorIrrf = 12,
        [Description("<PERC_IRRF>")]
        PercentualIrrf = 13,
    }
}
