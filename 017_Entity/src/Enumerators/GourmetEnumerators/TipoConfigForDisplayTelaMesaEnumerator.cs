namespace Entity.Enumerators.GourmetEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Configurações que podem ser utilizadas na alteração de mesas em tela de gerenciar mesas.
    /// </summary>
    public enum TipoConfigForDisplayTelaMesaEnumerator
    {
        #region VisualizacaoPadrao

        /// <summary>
        /// Configurações padrão que permitem as alterações em todas as informações.
        /// </summary>
        [Description("Visualização padrão")]
        VisualizacaoPadrao = 1,

        #endregion

        #region AposEfetivar

        /// <summary>
        /// Configurações que limitam as alterações para apenas o nome, situação e observações.
        /// </summary>
        [Description("Após efetivar")]
        AposEfetivar = 2,
        #endregion
        // The names the Gourmet's callers use
        EditorTelaMesaUI = 3,
        [Description("Visualização padrão")] TIPO_CONFIG_FOR_DISPLAY_TELA_MESA = VisualizacaoPadrao
    }
}
