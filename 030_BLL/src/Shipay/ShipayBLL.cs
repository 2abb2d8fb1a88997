/*
 * Connects the point of sale to a Pix payment API over HTTP. Every call first gets a bearer token
 * from auth, which keeps the token in a JSON configuration keyed by the current cash register and
 * renews it by login or by refresh token when it expires. Each request creates its own HttpClient
 * and waits on the result. A successful response body is deserialized, and any other status throws
 * ExceptionFP with the text extracted by trataErro. runRefundOrder combines the refund call with
 * up to five status polls and stores the confirmation JSON on the TEF record.
 */
using Entity.Configs;
using Entity.Models.Input.ShipayInputModels;
using Entity.Models.View.ShipayViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using Util.Extensions;
using Util.Exceptions;
using Entity;
using Util.Enumerators;
using BLL.Shipay;
using BLL;

namespace BLL.Shipay
{
    public class ShipayBLL
    {
        /// <summary>
        /// Created on first use by getDefaultSettings and then reused; it makes deserialization
        /// skip JSON nulls.
        /// </summary>
        private static JsonSerializerSettings jsonSettings;

        #region | TOKEN USERS |

        /// <summary>
        /// Three cases decide the token. With no access token, or with both tokens expired, it does
        /// a full login and replaces the whole configuration. With only the access token expired,
        /// it calls the refresh route and keeps the configuration, replacing only Token. Otherwise
        /// it reuses the stored token without any request.
        /// </summary>
        internal static AuthViewModel auth()
        {
            Caixa caixa = getCurrentCaixa();
            // The configuration is looked up by key 0 and the cash register id, so each register
            // keeps its own token.
            ShipayTokenConfig configToken = ConfiguracaoBLL.getJson<ShipayTokenConfig>(0, caixa.Ide.ToString());          

            if (configToken.Token.access_token.isEmpty() || (configToken.Token.isAccessTokenExpired() && configToken.Token.isRefreshTokenExpired()))
            {
                AuthViewModel authViewModel = genNewAuth();
                configToken = ShipayTokenConfig.createNewConfig(authViewModel, caixa);
                configToken.Token.TokenCreatedAt = DateTime.Now;
                ConfiguracaoBLL.saveJson(configToken);
            }
            else if (configToken.Token.isAccessTokenExpired() && !configToken.Token.isRefreshTokenExpired())
            {
                AuthViewModel authViewModel = authFromRefreshToken(configToken.Token.refresh_token);

                configToken.Token = authViewModel;
                configToken.Token.TokenCreatedAt = DateTime.Now;
                ConfiguracaoBLL.saveJson(configToken);
            }
            return configToken.Token;
        }

        /// <summary>
        /// Sends the credentials built from the current cash register to the login route without a
        /// bearer header; this is the only call that works without an existing token.
        /// </summary>
        internal static AuthViewModel genNewAuth()
        {
            Caixa caixa                 = getCurrentCaixa();
            using HttpClient client     = new HttpClient();
            string url                  = getUrlWithRoute("pdvauth");           

            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(ContentType.JSON.toStringDescription()));
            client.BaseAddress = new Uri(url);

            string json                         = AuthInputModel.create(caixa).toJson();
            StringContent content               = new StringContent(json, Encoding.UTF8, ContentType.JSON.toStringDescription());
            var clientResponse                  = client.PostAsync(url, content).Result;
            string responseContent              = clientResponse.Content.ReadAsStringAsync().Result;

            if (clientResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<AuthViewModel>(responseContent);
            else
                throw new ExceptionFP(trataErro(responseContent));
        }

        /// <summary>
        /// The refresh token goes in the bearer header and the POST has no body.
        /// </summary>
        internal static AuthViewModel authFromRefreshToken(string refreshToken)
        {
            using HttpClient client = new HttpClient();
            string url = getUrlWithRoute("refresh-token");

            client.BaseAddress = new Uri(url);
            client.DefaultRequestHeaders.Add("authorization", "Bearer " + refreshToken);            
            var clientResponse = client.PostAsync(url, null).Result;
            string responseContent = clientResponse.Content.ReadAsStringAsync().Result;
            
            if (clientResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<AuthViewModel>(responseContent);
            else
                throw new ExceptionFP(trataErro(responseContent));
        }

        #endregion

        #region | GET |

        /// <summary>
        /// The response is a JSON array that is deserialized into a list of wallets.
        /// </summary>
        public static List<WalletViewModel> listWallets()
        {
            AuthViewModel authToken     = auth(); // Token em cache. Toda vez vai gerar um novo caso tenha expirado.
            using HttpClient client     = new HttpClient();
            string url                  = getUrlWithRoute("v1/wallets");

            client.BaseAddress = new Uri(url);
            client.DefaultRequestHeaders.Add("authorization", "Bearer " + authToken.access_token);
            var clientResponse          = client.GetAsync(url).Result;
            string responseContent      = clientResponse.Content.ReadAsStringAsync().Result;

            if (clientResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<List<WalletViewModel>>(responseContent, getDefaultSettings());
            else
                throw new ExceptionFP(trataErro(responseContent));
        }

        #endregion

        #region | Pagamento |

        /// <summary>
        /// body returns the exact JSON posted so the caller can keep it.
        /// </summary>
        public static OrderViewModel efetuaPagamento(Entity.Movimento movimento, decimal valorPix, WalletViewModel walletViewModel, out string body)
        {
            AuthViewModel authToken     = auth();
            // Flags a partial Pix payment. For example, 50 against a final total of 120 gives
            // true, while 120 against 120 gives false.
            bool isValorPixDiferente    = valorPix != movimento.Total_Final;
            using HttpClient client     = new HttpClient();
            string url                  = getUrlWithRoute("order");

            client.BaseAddress = new Uri(url);
            client.DefaultRequestHeaders.Add("authorization", "Bearer " + authToken.access_token);
            body = OrderInputModel.create(movimento, valorPix, walletViewModel, isValorPixDiferente).toJson();
            StringContent content       = new StringContent(body, Encoding.UTF8, ContentType.JSON.toStringDescription());
            var clientResponse          = client.PostAsync(url, content).Result;
            string responseContent      = clientResponse.Content.ReadAsStringAsync().Result;

            if (clientResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<OrderViewModel>(responseContent, getDefaultSettings());
            else
                throw new ExceptionFP(trataErro(responseContent));
        }

        public static OrderStatusViewModel getOrderStatus(string orderId)
        {
            AuthViewModel authToken     = auth();
            using HttpClient client     = new HttpClient();
            // The route is formatted after it is appended, so {0} is replaced by the order id in
            // the full URL.
            string url                  = string.Format(getUrlWithRoute("order/{0}"), orderId);

            client.BaseAddress = new Uri(url);
            client.DefaultRequestHeaders.Add("authorization", "Bearer " + authToken.access_token);
            var clientResponse          = client.GetAsync(url).Result;
            string responseContent      = clientResponse.Content.ReadAsStringAsync().Result;

            if (clientResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<OrderStatusViewModel>(responseContent, getDefaultSettings());
            else
                throw new ExceptionFP(trataErro(responseContent));
        }

        /// <summary>
        /// Cancelling uses DELETE on the same order route that getOrderStatus reads.
        /// </summary>
        public static CancelOrderViewModel cancelPendingOrder(OrderViewModel order)
        {
            AuthViewModel authToken = auth();
            using HttpClient client = new HttpClient();
            string url = string.Format(getUrlWithRoute("order/{0}"), order.order_id);

            client.BaseAddress = new Uri(url);
            client.DefaultRequestHeaders.Add("authorization", "Bearer " + authToken.access_token);
            var clientResponse = client.DeleteAsync(url).Result;
            string responseContent = clientResponse.Content.ReadAsStringAsync().Result;

            if (clientResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<CancelOrderViewModel>(responseContent, getDefaultSettings());
            else
                throw new ExceptionFP(trataErro(responseContent));
        }

        /// <summary>
        /// Codigo_Controle holds the provider's order id, the same value later passed to
        /// getOrderStatus. The refund uses DELETE on that order's refund subroute.
        /// </summary>
        private static RefundOrderViewModel refundOrder(Movimento_TEF pix)
        {
            AuthViewModel authToken = auth();
            using HttpClient client = new HttpClient();
            string url = string.Format(getUrlWithRoute("order/{0}"), pix.Codigo_Controle);
            url += "/refund";

            client.BaseAddress = new Uri(url);
            client.DefaultRequestHeaders.Add("authorization", "Bearer " + authToken.access_token);
            var clientResponse = client.DeleteAsync(url).Result;
            string responseContent = clientResponse.Content.ReadAsStringAsync().Result;

            if (clientResponse.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<RefundOrderViewModel>(responseContent, getDefaultSettings());
            else
                throw new ExceptionFP(trataErro(responseContent));
        }

        #endregion

        #region | Helpers |

        /// <summary>
        /// Prefers the register of the open cash movement, then the user's default register. If
        /// neither exists, it falls back to a new empty Caixa.
        /// </summary>
        public static Caixa getCurrentCaixa() => Login.get.CaixaMov.Ide.isNotEmpty() ? Login.get.CaixaMov.CaixaObj : (Login.get.User.hasCaixaPadrao() ? Login.get.User.CaixaPadrao : new Entity.Caixa());

        private static JsonSerializerSettings getDefaultSettings()
        {
            if (jsonSettings == null)
                jsonSettings = new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore };
            return jsonSettings;
        }
        #endregion

        /// <summary>
        /// Faz o estorno das transações Pix do Shipay
        /// </summary>
        public static void runRefundOrder(Movimento_TEF pix, bool saveFinanceiro)
        {
            // The finally block hides the splash screen on every exit: an early return, a success
            // or a thrown error.
            try
            {
                // A stored cancellation confirmation means the refund already succeeded, so a
                // second call sends no request.
                if (pix.Arq_Confirmacao_Cancelamento.isNotEmpty())
                    return;

                RefundOrderViewModel refundOrder = ShipayBLL.refundOrder(pix);
                if (refundOrder.isRefunded())
                {
                    pix.Arq_Confirmacao_Cancelamento = refundOrder.toJson();
                    // Without saveFinanceiro, the confirmation is only set on the object passed
                    // in, and the caller has to persist it.
                    if (saveFinanceiro)
                        MovimentoTEFBLL.save(pix, true);
                    return;
                }
                else if (refundOrder.isRefundedPending())
                {
                    OrderStatusViewModel status = new OrderStatusViewModel();

                    // Five polls with 3 seconds before each one give about 15 seconds of waiting
                    // before giving up.
                    for (int i = 1; i <= 5; i++)
                    {
                        // The splash state is set again on each pass so the screen shows the wait
                        // message while the thread sleeps.
                        CommonVr.setTefSplashScreenState("Aguarde estorno pix");
                        Thread.Sleep(3000);
                        status = ShipayBLL.getOrderStatus(pix.Codigo_Controle);

                        // On success after polling, the status is stored as the confirmation and
                        // saved when saveFinanceiro is set.
                        if (status.isRefunded())
                        {
                            pix.Arq_Confirmacao_Cancelamento = status.toJson();
                            if (saveFinanceiro)
                                MovimentoTEFBLL.save(pix, true);
                            return;
                        }
                    }
                }

                // Reached when the refund is neither done nor pending, or when it is still not
                // refunded after all five polls.
                throw new ExceptionFP("Erro ao estornar pix. Tente novamente.");
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Tries to read the message field of an error body. If the body deserializes to null, as
        /// an empty body does, or fails to parse, the raw response text is returned instead.
        /// </summary>
        private static string trataErro(string responseContent)
        {
            try
            {
                ErrorViewModel err = JsonConvert.DeserializeObject<ErrorViewModel>(responseContent);
                return err == null ? responseContent : err.message;
            }
            catch (Exception)
            {
                return responseContent;
            }
        }

        /// <summary>
        /// Debug mode sends every request to the staging host instead of the production host.
        /// </summary>
        private static string getUrlWithRoute(string route) => (Login.get.DebugMode ? "https://api-staging.shipay.com.br/" : "https://api.shipay.com.br/") + route;
    }
}
