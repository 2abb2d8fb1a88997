namespace Entity.Enumerators.EstoqueEnumerators
{
    /// <summary>
    /// When a delivery takes its products out of stock.
    /// </summary>
    public enum TipoBaixaEstoqueDelivery
    {
        AoDarBaixa = 0,
        NA_CRIACAO_DA_SAIDA = 1,
        NA_SAIDA_DO_ENTREGADOR = 2
    }
}
