namespace Entity.Enumerators.CresceVendasEnumerators
{
    /// <summary>
    /// The payment methods the loyalty service (CresceVendas) takes.
    /// </summary>
    public enum CresceVendasPayMethodEnumerator
    {
        Dinheiro = 1,
        CartaoCredito = 2,
        CartaoDebito = 3,
        Cheque = 4,
        CartaoBeneficioValeRefeicao = 5,
        Pix = 6,
        Outros = 99
    }
}
