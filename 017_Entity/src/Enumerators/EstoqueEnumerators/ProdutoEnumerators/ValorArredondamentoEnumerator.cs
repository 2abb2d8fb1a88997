namespace Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Valor de arredondamento.
    /// </summary>
    public enum ValorArredondamentoEnumerator
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None,

        #endregion

        #region CincoCentavos

        /// <summary>
        /// 0,05.
        /// </summary>
        [Description("0,05")]
        CincoCentavos,

        #endregion

        #region DezCentavos

        /// <summary>
        /// 0,10.
        /// </summary>
        [Description("0,10")]
        DezCentavos,

        #endregion

        #region CinquentaCentavos

        /// <summary>
        /// 0,50.
        /// </summary>
        [Description("0,50")]
        CinquentaCentavos,

        #endregion

        #region NoventaCentavos

        /// <summary>
        /// 0,90.
        /// </summary>
        [Description("0,90")]
        NoventaCentavos,

        #endregion

        #region NoventaNoveCentavos

        /// <summary>
        /// 0,99.
        /// </summary>
        [Description("0,99")]
        NoventaNoveCentavos,

        #endregion

        #region UmReal

        /// <summary>
        /// 1,00.
        /// </summary>
        [Description("1,00")]
        UmReal,

        #endregion
        [System.ComponentModel.Description("")] _Nenhum = None,
        [System.ComponentModel.Description("0,05")] _5cents = CincoCentavos,
        [System.ComponentModel.Description("0,10")] _10cents = DezCentavos,
        [System.ComponentModel.Description("0,50")] _50cents = CinquentaCentavos,
        [System.ComponentModel.Description("0,90")] _9090 = NoventaCentavos,
        [System.ComponentModel.Description("0,99")] _9999 = NoventaNoveCentavos,
        [System.ComponentModel.Description("1,00")] _0100 = UmReal,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("1,00")] Centena = UmReal,
    }
}
