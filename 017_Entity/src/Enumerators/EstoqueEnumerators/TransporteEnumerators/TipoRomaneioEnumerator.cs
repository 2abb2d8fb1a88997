namespace Entity.Enumerators.EstoqueEnumerators.TransporteEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de relacionamento do documento com o romaneio 
    /// </summary>
    public enum TipoRomaneioEnumerator
    {
        // The names callers also use for these values.
        [Description("Relacionados")]
        ROMANEADO = Relacionado,
        [Description("Não relacionados")]
        NAO_ROMANEADO = NaoRelacionado,
        #region Todos

        /// <summary>
        /// Todos
        /// </summary>
        [Description("Todos")]
        Todos = 0,

        #endregion

        #region Relacionado

        /// <summary>
        /// Relacionado
        /// </summary>
        [Description("Relacionados")]
        Relacionado = 1,

        #endregion

        #region NaoRelacionado

        /// <summary>
        /// NaoRelacionado
        /// </summary>
        [Description("Não relacionados")]
        NaoRelacionado = 2,

        #endregion
    }

}
