namespace Entity.Enumerators.MovimentoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de frete.
    /// </summary>
    public enum TipoFreteEnumerator
    {
        // The names callers also use for these values.
        [Description("Sem frete")]
        SemOcorrenciaTransporte = SemFrete,
        [Description("Sem frete")]
        SemTransportador = SemFrete,
        #region Emitente

        /// <summary>
        /// Frete a cargo do emitente.
        /// </summary>
        [Description("Emitente")]
        Emitente = 0,

        #endregion

        #region Destinatario

        /// <summary>
        /// Frete a cargo do destinatário.
        /// </summary>
        [Description("Destinatário")]
        Destinatario = 1,

        #endregion

        #region Terceiro

        /// <summary>
        /// Frete a cargo de terceiros.
        /// </summary>
        [Description("Terceiros")]
        Terceiros = 2,

        #endregion

        #region remetenteProprio

        /// <summary>
        /// Transporte próprio por conta do remetente.
        /// </summary>
        [Description("Próprio emitente")]
        ProprioRemetente = 3,

        #endregion

        #region destinatarioProprio

        /// <summary>
        /// Transporte próprio por conta do destinatário.
        /// </summary>
        [Description("Próprio destinatário")]
        ProprioDestinatario = 4,

        #endregion

        #region Nenhum

        /// <summary>
        /// Nenhum frete.
        /// </summary>
        [Description("Sem frete")]
        SemFrete = 9,
        #endregion
        // The names the SPED and SINTEGRA code uses for the same values.
        [Description("Sem frete")]
        Sem_Obrigatoriedade = SemFrete,
        [System.ComponentModel.Description("Sem frete")] Sem_Frete = SemFrete,
        [System.ComponentModel.Description("Destinatário")] FOB = Destinatario,
        [System.ComponentModel.Description("Emitente")] PorConta = Emitente,
        // The names the Gourmet's callers use
        [System.ComponentModel.Description("Emitente")] EMITENTE = Emitente,
        // The name the PDV's configuration uses when no freight is computed.
        [System.ComponentModel.Description("Sem frete")] NA = SemFrete
    }
}
