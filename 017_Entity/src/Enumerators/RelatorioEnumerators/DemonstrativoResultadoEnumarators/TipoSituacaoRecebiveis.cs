using System.ComponentModel;

namespace Entity.Enumerators.RelatorioEnumerators.DemonstrativoResultadoEnumarators
{
    /// <summary>
    /// filtro situação dos recebiveis no Relatorio - Demonstrativo de Resultado
    /// Financeiro > Relatórios > Demonstrativo de Resultado
    /// </summary>
    public enum TipoSituacaoRecebiveis
    {
        [Description("Todos")]
        Todos = 0,
        [Description("Quitados")]
        Quitados = 1
    }
}
