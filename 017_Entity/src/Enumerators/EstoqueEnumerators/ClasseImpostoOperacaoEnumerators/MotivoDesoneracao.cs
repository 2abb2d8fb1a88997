namespace Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    /// <summary>
    /// motDesICMS of the invoice: why the ICMS is relieved; None when it is not.
    /// </summary>
    public enum MotivoDesoneracao
    {
        None = 0,
        Outros = 9
    }
}
