using System.ComponentModel;

namespace Entity.Enumerators.MovimentoProdutoEntregaEnumerators
{
    /// <summary>
    /// armazena as valores do campo tipo_entrega da tabela movimentoprodutoentrega
    /// </summary>
    public enum TipoEntregaProgramadaEnumerator
    {
        // The names callers also use for these values.
        [Description("")]
        Selecione = None,
        /// <summary>
        /// The Normal member is labelled "Entrega" on screen, so label and name differ.
        /// </summary>
        [Description("")]
        None = 0,
        [Description("Entrega")]
        Normal = 1,
        [Description("Retirada")]
        Retirada = 2,
        // The administration window's "no type chosen": each row keeps its own.
        [Description("")]
        Programada = Selecione
    }
}
