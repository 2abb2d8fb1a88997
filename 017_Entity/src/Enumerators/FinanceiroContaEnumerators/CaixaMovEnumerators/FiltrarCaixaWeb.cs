/*
 * Defines a three-state filter option; None (0) is the default value of any unassigned field.
 */
namespace Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators
{
    public enum FiltrarCaixaWeb
    {
        None = 0,
        ComCaixaWeb = 1,
        SemCaixaWeb = 2
    }
}
