namespace Entity.Enumerators.MovimentoEnumerators
{
    /// <summary>
    /// Sync Scanntech.
    /// </summary>
    public enum SyncScanntech
    {
        /// <summary>
        /// Nenhum.
        /// </summary>
        None,

        /// <summary>
        /// Sync de movimento.
        /// </summary>
        SyncMovimento,

        /// <summary>
        /// Sync de cancelamento.
        /// </summary>
        SyncCancelamento
    }
}
