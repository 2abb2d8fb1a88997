namespace Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo do gráfico de vendas do resumo de movimentos.
    /// </summary>
    public enum TipoGraficoVendasResumoMovimentoEnumerator
    {
        #region UltimoAno

        /// <summary>
        /// Último ano.
        /// </summary>
        [Description("Último ano")]
        UltimoAno = 0,

        #endregion

        #region MesAtual

        /// <summary>
        /// Mês atual.
        /// </summary>
        [Description("Mês atual")]
        MesAtual = 1,
        #endregion
        [System.ComponentModel.Description("Último ano")] Mensal = UltimoAno,
        [System.ComponentModel.Description("Mês atual")] Diario = MesAtual,
        [System.ComponentModel.Description("Último ano")] MesMes = UltimoAno,
        [System.ComponentModel.Description("Mês atual")] DiaDia = MesAtual
    }
}
