using ApiStock.Responses;
using Entity;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Util.Exceptions;
using Util.Extensions;

namespace ApiStock.Providers
{
    /// <summary>
    /// Asks the market data service for the current rate of a currency pair, with the branch's
    /// token (Filial.TokenApiStock).
    /// </summary>
    public class CurrencyExchangeProvider
    {
        public static string URL = "https://www.alphavantage.co/query";

        public CurrencyExchangeRateResponse getCurrencyExchangeRate(CurrencyExchangeRateRequest request)
        {
            string uri = $"{URL}?function=CURRENCY_EXCHANGE_RATE&from_currency={request.FromCurrency}&to_currency={request.ToCurrency}&apikey={Login.get.Filial.TokenApiStock}";

            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
            using (var response = client.GetAsync(uri).Result)
            {
                string responseBody = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    throw new ExceptionFP($"{response.StatusCode.toInt()} - {responseBody}");

                var result = JsonConvert.DeserializeObject<CurrencyExchangeRateResponse>(responseBody) ?? new CurrencyExchangeRateResponse();
                // A reply without the rate object (a notice instead) counts as rate zero.
                result.CurrencyExRate = result.CurrencyExRate ?? new CurrencyExchangeRate();
                return result;
            }
        }
    }
}
