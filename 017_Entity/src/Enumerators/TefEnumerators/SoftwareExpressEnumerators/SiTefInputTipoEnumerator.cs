namespace Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators
{
    /// <summary>
    /// None = 0 is the default when the form type is not known.
    /// </summary>
    public enum SiTefInputTipoEnumerator
    {
        // The names callers also use for these values.
        Alfanumerico = 1000,
        Decimal = 1001,
        None = 0,
        /// <summary>
        /// tipo R$ do formulario - MONETARIO
        /// </summary>
        Monetario = 1,
        /// <summary>
        /// tipo 123 do formulario - INTEIRO
        /// </summary>
        Inteiro = 2
    }
}
