namespace Entity.Enumerators.MovimentoProdutoKdsEnumerators
{
    /// <summary>
    /// The numbers are stored, so new states must take new values rather than reuse old ones.
    /// </summary>
    public enum StatusProdutoKdsEnumerator
    {
        // The names callers also use for these values.
        Novo = Ativo,
        None = 0,
        Pronto = 1,
        Ativo = 2,
        Entregue = 3,
        Cancelado = 4,
        ConfirmadoCancelamento = 5,
        Anulado = 6,
        Desmembrado = 7
    }
}
