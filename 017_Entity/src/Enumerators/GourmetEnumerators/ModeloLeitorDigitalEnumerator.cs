namespace Entity.Enumerators.GourmetEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Modelo de leitor desktop.
    /// </summary>
    public enum ModeloLeitorDigitalEnumerator
    {
        // The names callers also use for these values.
        [Description("")] Sagem_MSO_300 = Nenhum,
        #region Null

        /// <summary>
        /// Null.
        /// </summary>
        [Description("")]
        Nenhum = 0,

        #endregion

        #region ControlId

        /// <summary>
        /// Control iD.
        /// </summary>
        [Description("Control iD")]
        ControlId = 1,

        #endregion
        [System.ComponentModel.Description("")] Desabilitado = Nenhum,
        [System.ComponentModel.Description("")] NAO_UTILIZA = Nenhum,
        // The names the Gourmet's callers use
        [System.ComponentModel.Description("")] SEM_LEITOR = Nenhum,
        [System.ComponentModel.Description("")] Nenhuma = Nenhum
    }
}
