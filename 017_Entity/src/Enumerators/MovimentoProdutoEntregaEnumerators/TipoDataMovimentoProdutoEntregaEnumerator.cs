using System.ComponentModel;

namespace Entity.Enumerators.MovimentoProdutoEntregaEnumerators
{
    /// <summary>
    /// armazena as valores do campo tipo_data_movimentoprodutoentrega da tabela setor
    /// </summary>
    public enum TipoDataMovimentoProdutoEntregaEnumerator
    {
        // The names callers also use for these values.
        [Description("Efetivação")]
        Efetivacao = Efetivação,
        [Description("Emissão")]
        Geracao = Emissao,
        [Description("Entrega")]
        Prevista = Entrega,
        /// <summary>
        /// Entrega is 0, so a zero or unset stored value reads as the delivery date rather than as
        /// no choice.
        /// </summary>
        [Description("Entrega")]
        Entrega = 0,
        [Description("Efetivação")]
        Efetivação = 1,
        [Description("Emissão")]
        Emissao = 2
    }
}
