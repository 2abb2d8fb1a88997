namespace Entity.Enumerators.MovimentoEnumerators
{
    /// <summary>
    /// Enumerador de sync de cresce vendas.
    /// Nessa enum as constantes precisam continuar sendo número inteiro para funcionar corretamente com a API.
    /// </summary>
    public enum SyncCresceVendas
    {
        #region None

        /// <summary>
        /// Não efetua nenhum sync.
        /// </summary>
        None = 0,

        #endregion

        #region SyncMovimento

        /// <summary>
        /// Efetua sync ao efetivar um movimento.
        /// </summary>
        SyncMovimento = 1,

        #endregion

        #region SyncCancelamento

        /// <summary>
        /// Efetua sync ao cancelar um movimento.
        /// </summary>
        SyncCancelamento = 2,
        #endregion

        #region ClienteBloqueado

        /// <summary>
        /// Usado na consulta de clientes bloqueados.
        /// </summary>
        ClienteBloqueado = 3,
        #endregion
        SINCRONIZADO = SyncMovimento,
        ERRO = ClienteBloqueado,
        ENFILEIRARAR = None
    }
}
