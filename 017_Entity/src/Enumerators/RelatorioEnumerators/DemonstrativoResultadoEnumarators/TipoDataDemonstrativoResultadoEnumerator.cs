using System.ComponentModel;

namespace Entity.Enumerators.RelatorioEnumerators.DemonstrativoResultadoEnumarators
{
    /// <summary>
    /// filtro tipo da data no Relatorio - Demonstrativo de Resultado
    /// Financeiro > Relatórios > Demonstrativo de Resultado
    /// </summary>
    public enum TipoDataDemonstrativoResultadoEnumerator
    {
        // The names callers also use for these values.
        [Description("Data Competência")]
        Competencia = DataCompetencia,
        /// <summary>
        /// Report date filter; None = 0 means no date type chosen.
        /// </summary>
        [Description("")]
        None = 0,
        [Description("Data Quitação")]
        DataQuitacao = 1,
        [Description("Data Competência")]
        DataCompetencia = 2,
        [System.ComponentModel.Description("Data Competência")] Vendas = DataCompetencia
    }
}
