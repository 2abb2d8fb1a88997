namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo do vencimento caso seja para utilizar o dia corrente do sistema ou vencimento da última conta.
    /// </summary>
    public enum TipoVencimentoRenegociadoEnumerator
    {
        // The names callers also use for these values.
        [Description("Dia corrente")]
        DIAS = DiaCorrente,
        #region DiaCorrente

        /// <summary>
        /// Dia corrente do sistema.
        /// </summary>
        [Description("Dia corrente")]
        DiaCorrente = 0,

        #endregion

        #region VencimentoUltimaConta

        /// <summary>
        /// Vencimento da última conta.
        /// </summary>
        [Description("Vencimento última conta")]
        VencimentoUltimaConta = 1,
        #endregion
    }
}
