using System.ComponentModel;

namespace Entity.Enumerators.ContratoEnumerators
{
    /// <summary>
    /// The date a contract search filters on: the contract's validity (start/end) overlapping the
    /// range, its last generation within the range, or its next due date within the range.
    /// 0 is the screens' starting choice.
    /// </summary>
    public enum TipoPesquisaContrato
    {
        [Description("Vigência")]
        DataBaseInicio = 0,
        [Description("Última geração")]
        UltimaGeracao = 1,
        [Description("Próximo vencimento")]
        ProximoVencimento = 2
    }
}
