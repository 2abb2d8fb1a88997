namespace Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipos de EAN inválidos.
    /// </summary>
    public enum TipoEanInvalidoEnumerator
    {
        #region NaoFazerNada

        /// <summary>
        /// Não fazer nada.
        /// </summary>
        [Description("Não fazer nada")]
        NaoFazerNada = 0,

        #endregion

        #region Remover

        /// <summary>
        /// Remover.
        /// </summary>
        [Description("Remover")]
        Remover = 1,

        #endregion

        #region MoverCodigosAdicionais

        /// <summary>
        /// Mover para códigos adicionais.
        /// </summary>
        [Description("Mover para códigos adicionais")]
        MoverCodigosAdicionais = 2,
        #endregion
        [System.ComponentModel.Description("Remover")] REMOVER__INT = Remover,
        [System.ComponentModel.Description("Mover para códigos adicionais")] TRANSFERIR_CODIGO_ADICIONAL__INT = MoverCodigosAdicionais
    }
}
