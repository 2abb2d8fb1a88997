namespace Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    /// <summary>
    /// modBC of the invoice: how the ICMS base is found (the DFe library holds the same codes).
    /// </summary>
    public enum ModalidadeBcIcms
    {
        Mva = 0,
        Pauta = 1,
        PrecoTabelado = 2,
        ValorOperacao = 3
    }
}
