namespace ApiScanntech.Enums
{
    /// <summary>
    /// The calls whose path identifiers ProviderFactory.makePathFactory appends.
    /// </summary>
    public enum REQUEST_TYPE
    {
        ENVIAR_MOVIMENTO = 1,
        ENVIAR_FECHAMENTO_DIARIO = 2,
        SOLICITACAO_REENVIO_MOVIMENTO = 3,
        SOLICITACAO_REENVIO_FECHAMENTO_DIARIO = 4,
        LIST_NOVAS_PROMOCOES = 5
    }
}
