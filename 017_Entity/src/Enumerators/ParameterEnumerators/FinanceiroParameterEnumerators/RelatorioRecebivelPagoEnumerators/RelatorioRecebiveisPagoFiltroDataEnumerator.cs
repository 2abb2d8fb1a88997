/*
 * Date filter; Quitacao is 0, the default, and EMISSAO equals Emissao.
 */
namespace Entity.Enumerators.ParameterEnumerators.FinanceiroParameterEnumerators.RelatorioRecebivelPagoEnumerators
{
    public enum RelatorioRecebiveisPagoFiltroDataEnumerator
    {
        Quitacao = 0,
        Emissao = 1,
        EMISSAO = Emissao
    }
}
