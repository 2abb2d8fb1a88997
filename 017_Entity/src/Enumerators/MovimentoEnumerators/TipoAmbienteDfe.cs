namespace Entity.Enumerators.MovimentoEnumerators
{
    /// <summary>
    /// Tipo de ambiente do Dfe.
    /// </summary>
    public enum TipoAmbienteDfe
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        None,

        #endregion

        #region Producao

        /// <summary>
        /// Produção.
        /// </summary>
        Producao,

        #endregion

        #region Homologacao

        /// <summary>
        /// Homologação.
        /// </summary>
        Homologacao
        #endregion
    }
}
