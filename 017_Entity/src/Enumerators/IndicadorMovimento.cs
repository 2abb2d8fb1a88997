using System.ComponentModel;

namespace Entity.Enumerators
{
    /// <summary>
    /// Shows whether a block carries data. The value is 0 when data is present and 1 when the block
    /// is empty.
    /// </summary>
    public enum IndicadorMovimento
    {
        [Description("Bloco com dados informados")]
        BlocoComDadosInformado = 0,

        [Description("Bloco sem dados informados")]
        BlocoSemDadosInformado = 1
    }
}
