namespace Entity.Enumerators.IaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Alterna entre processo básico e avançado de cálculo de estoque mínimo.
    /// </summary>
    public enum IaCalculoEstoqueMinimoAvancadoTipoEnumerator
    {
        #region Basico

        /// <summary>
        /// Básico.
        /// </summary>
        [Description("Básico")]
        Basico = 1,

        #endregion

        #region Avancado

        /// <summary>
        /// Avançado.
        /// </summary>
        [Description("Avançado")]
        Avancado = 2
        #endregion
    }
}
