namespace ApiStock
{
    /// <summary>
    /// The currency pair whose rate is asked for, by ISO code (e.g. USD to BRL).
    /// </summary>
    public class CurrencyExchangeRateRequest
    {
        public string FromCurrency { get; set; }
        public string ToCurrency { get; set; }
    }
}
