using System.ComponentModel;

namespace Entity.Enumerators.ContaBancariaMovEnumerators
{
    /// <summary>
    /// Where a bank account transfer goes: another bank account or a cash register.
    /// </summary>
    public enum TipoTransferenciaEnumerator
    {
        [Description("Conta bancária")]
        ContaBancaria = 0,
        [Description("Caixa")]
        Caixa = 1
    }
}
