using System.ComponentModel;

namespace Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    /// <summary>
    /// The CST of IBS/CBS (tax reform of 2026) a tax class operation uses; the value is the code,
    /// which the operation stores padded to three digits. nenhum leaves the code empty.
    /// </summary>
    public enum CstIbsCbsEnumerator
    {
        [Description("Nenhum")]
        nenhum = -1,
        [Description("000 - Tributação integral")]
        _000 = 0,
        [Description("010 - Tributação com alíquotas uniformes")]
        _010 = 10,
        [Description("011 - Tributação com alíquotas uniformes reduzidas")]
        _011 = 11,
        [Description("200 - Alíquota reduzida")]
        _200 = 200,
        [Description("220 - Alíquota fixa")]
        _220 = 220,
        [Description("221 - Alíquota fixa proporcional")]
        _221 = 221,
        [Description("222 - Redução de base de cálculo")]
        _222 = 222,
        [Description("400 - Isenção")]
        _400 = 400,
        [Description("410 - Imunidade e não incidência")]
        _410 = 410,
        [Description("510 - Diferimento")]
        _510 = 510,
        [Description("515 - Diferimento com redução de alíquota")]
        _515 = 515,
        [Description("550 - Suspensão")]
        _550 = 550,
        [Description("620 - Tributação monofásica")]
        _620 = 620,
        [Description("800 - Transferência de crédito")]
        _800 = 800,
        [Description("830 - Exclusão de base de cálculo")]
        _830 = 830,
    }
}
