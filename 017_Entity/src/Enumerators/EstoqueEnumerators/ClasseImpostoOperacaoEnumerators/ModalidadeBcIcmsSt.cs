namespace Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    /// <summary>
    /// modBCST of the invoice: how the ICMS ST base is found (the DFe library holds the same codes).
    /// </summary>
    public enum ModalidadeBcIcmsSt
    {
        Tabelado = 0,
        ListaNegativa = 1,
        ListaPositiva = 2,
        ListaNeutra = 3,
        Mva = 4,
        Pauta = 5,
        ValorOperacao = 6
    }
}
