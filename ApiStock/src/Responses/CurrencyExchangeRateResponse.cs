using Newtonsoft.Json;
using System;

namespace ApiStock.Responses
{
    /// <summary>
    /// The rate of the pair and when it was taken; both stay zero/default when the service gave
    /// none (e.g. over its call limit).
    /// </summary>
    public class CurrencyExchangeRateResponse
    {
        [JsonProperty("Realtime Currency Exchange Rate")]
        public CurrencyExchangeRate CurrencyExRate { get; set; }

        public CurrencyExchangeRateResponse()
        {
            CurrencyExRate = new CurrencyExchangeRate();
        }
    }

    public class CurrencyExchangeRate
    {
        [JsonProperty("5. Exchange Rate")]
        public decimal Rate { get; set; }

        [JsonProperty("6. Last Refreshed")]
        public DateTime Date { get; set; }
    }
}
