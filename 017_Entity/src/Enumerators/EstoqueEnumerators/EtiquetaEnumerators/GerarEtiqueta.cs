namespace Entity.Enumerators.EstoqueEnumerators.EtiquetaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Gerar etiqueta.
    /// </summary>
    public enum GerarEtiqueta
    {
        #region PorMovimento

        /// <summary>
        /// Por movimento.
        /// </summary>
        [Description("Baseado na quantidade lançada no movimento")]
        PorMovimento = 0,

        #endregion

        #region PorQtde

        /// <summary>
        /// Por qtde.
        /// </summary>
        [Description("Em uma quantidade específica")]
        PorQtde = 1,

        #endregion
        [System.ComponentModel.Description("Baseado na quantidade lançada no movimento")] QuantidadeTotal = PorMovimento,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Em uma quantidade específica")] GerarPorQuantidade = PorQtde,
        [System.ComponentModel.Description("Baseado na quantidade lançada no movimento")] comBase = PorMovimento,
    }
}
