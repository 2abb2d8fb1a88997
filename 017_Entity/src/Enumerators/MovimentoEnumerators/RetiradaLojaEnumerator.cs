namespace Entity.Enumerators.MovimentoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo retirada loja.
    /// </summary>
    public enum RetiradaLojaEnumerator
    {
        #region Delivery

        /// <summary>
        /// Delivery.
        /// </summary>
        [Description("Delivery")]
        Delivery = 0,

        #endregion

        #region Balcao

        /// <summary>
        /// Balcão.
        /// </summary>
        [Description("Balcão")]
        Balcao = 1,
        #endregion
    }
}
