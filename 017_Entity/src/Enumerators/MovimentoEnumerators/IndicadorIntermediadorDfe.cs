namespace Entity.Enumerators.MovimentoEnumerators
{
    /// <summary>
    /// Indicador de intermediador de NFC-e.
    /// </summary>
    public enum IndicadorIntermediadorDfe
    {
        #region SemIntermediador

        /// <summary>
        /// Operação sem intermediador.
        /// </summary>
        OperacaoSemIntermediador = 0,

        #endregion

        #region EmSiteOuTerceiro

        /// <summary>
        /// Operação em site ou terceiros.
        /// </summary>
        OperacaoEmSiteOuTerceiros = 1
        #endregion
    }
}
