/*
 * Each test here points the iFood connection singleton at a local HTTP server that answers with a
 * fixed status and body, calls a provider, then checks the one recorded request and how the reply
 * is read. The request is checked for its method, its path, its bearer token and its JSON body. A
 * 2xx reply is read back into the provider's response object. A rejected reply surfaces as an
 * APIRequestException that carries the status. Because the connection settings live in a shared
 * singleton, every test sets them through connect before calling any provider.
 */
using System;
using System.Collections.Generic;
using ApiIfood;
using ApiIfood.Providers;
using ApiIfood.Requests;
using ApiIfood.Requests.Shipping;
using Newtonsoft.Json.Linq;
using Tests.Helpers;
using Xunit;

namespace Tests.ApiIfood
{
    public class ProviderTests
    {
        /// <summary>
        /// The providers read host, token and merchant from ConnectionIfoodCore.get, so these three
        /// settings must be in place before each call.
        /// </summary>
        static void connect(LocalHttpServer server, Guid merchant)
        {
            ConnectionIfoodCore.get.Host = server.Url;
            ConnectionIfoodCore.get.accessToken = "tok-123";
            ConnectionIfoodCore.get.MerchantId = merchant;
        }

        [Fact]
        public void courier_request_for_the_stores_own_order_posts_it_and_reads_the_delivery()
        {
            var merchant = Guid.NewGuid();
            var quote = Guid.NewGuid();
            using (var server = new LocalHttpServer((202, "{\"id\":\"d-77\",\"trackingUrl\":\"https://track/d-77\"}")))
            {
                connect(server, merchant);
                var request = new ShippingRequest
                {
                    customer = new ShippingCustomer { name = "Ana", phone = ShippingPhone.getCustomerPhone("(11) 98765-4321") },
                    delivery = new ShippingDelivery { merchantFee = 7.5m, quoteId = quote, deliveryAddress = new ShippingAddress { streetName = "Rua A", coordinates = new ShippingCoordinates { latitude = -23.5 } } },
                    items = new List<ShippingItem> { new ShippingItem { externalCode = "P1", quantity = 2, unitPrice = 10m, price = 20m, totalPrice = 20m } },
                    payments = new ShippingPayment()
                };

                // The request goes through createPostRequestDriverMerchant before posting, and the
                // JSON body checked below is that builder's output.
                var response = new ShippingProvider().postRequestDriverMerchant(new ShippingRequest().createPostRequestDriverMerchant(request));

                var sent = server.Single();
                Assert.Equal("POST", sent.Method);
                // The merchant Guid set in connect is placed in the path, so a wrong merchant
                // changes the URL the call goes to.
                Assert.Equal($"/shipping/v1.0/merchants/{merchant}/orders", sent.PathAndQuery);
                Assert.Equal("Bearer tok-123", sent.Headers["Authorization"]);
                var body = JObject.Parse(sent.Body);
                Assert.Equal("11", (string)body["customer"]["phone"]["areaCode"]);
                Assert.Equal("987654321", (string)body["customer"]["phone"]["number"]);
                Assert.Equal(quote, (Guid)body["delivery"]["quoteId"]);
                Assert.Equal(20m, (decimal)body["items"][0]["totalPrice"]);
                // The quote id must appear only under delivery.quoteId, not at the top level of
                // the body.
                Assert.Null(body["quoteId"]);
                Assert.Equal("d-77", response.id);
                Assert.Equal("https://track/d-77", response.trackingUrl);
            }
        }

        [Fact]
        public void a_rejected_call_carries_its_status_for_the_callers_checks()
        {
            using (var server = new LocalHttpServer((404, "{\"message\":\"Order not found\"}")))
            {
                connect(server, Guid.NewGuid());

                // The 404 reply makes get throw instead of returning a result, and the request is
                // still recorded.
                var e = Assert.Throws<APIRequestException>(() => new OrderProvider().get("o-1"));

                Assert.Equal("/order/v1.0/orders/o-1", server.Single().PathAndQuery);
                Assert.Equal(404, e.HTTPStatusCode);
                // The message holds both the status marker and the service's own text, so callers
                // can tell the cause from the message alone.
                Assert.Contains("HttpResponse:404", e.Message);
                Assert.Contains("Order not found", e.Message);
            }
        }
    }
}
