/*
 * Requests iFood delivery drivers for a Movimento and forwards related shipping actions through
 * ShippingProvider. Which path runs depends on whether the movement has an IdIfood. Without one,
 * availability is quoted by merchant and location, and a driver is requested with a full request
 * built from the movement's customer, address, items and payments. With one, both the quote and
 * the request go by the order's ReferenceIfood. The id of the availability response is the quote
 * id that links the two calls. Cancellation by correlation id either reverses an effected sale or
 * cancels the driver request, and it quietly ignores failures carrying certain HTTP status codes.
 */
using ApiIfood;
using ApiIfood.Abstracts;
using ApiIfood.Providers;
using ApiIfood.Requests;
using ApiIfood.Requests.Shipping;
using ApiIfood.Responses;
using BLL.Ifood.Order;
using Entity;
using Entity.Models.View.GoogleApiViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Util.Extensions;

namespace BLL.Ifood
{
    public class ShippingIfoodBLL
    {
        #region IFOOD ENTREGADORES

        /// <summary>
        /// Quotes first and then requests; the availability response's id is passed on as the quote
        /// id. For a movement with an empty IdIfood, the returned tracking URL and request id are
        /// stored on its Delivery.
        /// </summary>
        public static void getDeliveryAvailabilitiesAndRequestDriver(Movimento movimento, LocationViewModel location)
        {
            ShippingDeliveryAvailabilitiesResponse response = getDeliveryAvailabilities(movimento, location);

            if (movimento.IdIfood.isEmpty())
            {
                ShippingRequestDriverResponse requestDriverResponse = requestDriverMerchant(movimento, response.id, location);

                movimento.Delivery.TrackingUrl = requestDriverResponse.trackingUrl;
                movimento.Delivery.IdIfoodSolicitacaoEntregador = requestDriverResponse.id.toGuid();

                // Saving comes before Delivery.Ide is copied into Delivery__Ide and
                // MovimentoBLL.updateDeliveryIde runs, so the movement is updated with the saved
                // delivery's Ide.
                DeliveryBLL.save(movimento.Delivery, false, false, true);

                movimento.Delivery__Ide = movimento.Delivery.Ide;
                MovimentoBLL.updateDeliveryIde(movimento);
            }
            else
                requestDriverOrder(movimento.ReferenceIfood, response.id);
        }

        /// <summary>
        /// Applies the same IdIfood test as the caller, so the quote is made the same way as the
        /// later driver request. The freshly created response is replaced in both branches.
        /// </summary>
        public static ShippingDeliveryAvailabilitiesResponse getDeliveryAvailabilities(Movimento movimento, LocationViewModel location)
        {
            ShippingDeliveryAvailabilitiesResponse response = new ShippingDeliveryAvailabilitiesResponse();

            ShippingProvider provider = new ShippingProvider();

            if (movimento.IdIfood.isEmpty())
                response = provider.getDeliveryAvailabilitiesUsingMerchant(location);
            else
                response = provider.getDeliveryAvailabilitiesUsingOrder(movimento.ReferenceIfood);

            return response;
        }

        public static void requestDriverOrder(string referenceIfood, Guid quoteId)
        {
            ShippingProvider provider = new ShippingProvider();
            ShippingRequest request = new ShippingRequest();
            
            // Sends the quote id, wrapped by ShippingRequest.createPostRequestDriverOder, against
            // the order's iFood reference.
            BaseResponse response = provider.postRequestDriverOrder(referenceIfood, request.createPostRequestDriverOder(quoteId));
        }

        /// <summary>
        /// Builds the full request from the movement and wraps it with
        /// createPostRequestDriverMerchant on a new ShippingRequest before posting. The response's
        /// id and trackingUrl are what getDeliveryAvailabilitiesAndRequestDriver stores.
        /// </summary>
        public static ShippingRequestDriverResponse requestDriverMerchant(Movimento movimento, Guid quoteId, LocationViewModel location)
        {
            ShippingRequest request = createShippingRequestByMovimento(movimento, quoteId, location);

            ShippingProvider provider = new ShippingProvider();

            ShippingRequestDriverResponse response = provider.postRequestDriverMerchant(new ShippingRequest().createPostRequestDriverMerchant(request));

            return response;
        }

        /// <summary>
        /// Accepting and denying differ only in the provider call; both act on the order's iFood
        /// reference.
        /// </summary>
        public static void AcceptAddressChange(string referenceIfood)
        {
            ShippingProvider provider = new ShippingProvider();

            BaseResponse response = provider.postAcceptDeliveryAddressChange(referenceIfood);
        }

        public static void DenyAddressChange(string referenceIfood)
        {
            ShippingProvider provider = new ShippingProvider();

            BaseResponse response = provider.postDenyDeliveryAddressChange(referenceIfood);
        }
        #endregion

        #region MOVIMENTO

        /// <summary>
        /// The movement supplies the customer, freight fee, address, items and payments, and
        /// location supplies only the coordinates.
        /// </summary>
        public static ShippingRequest createShippingRequestByMovimento(Movimento movimento, Guid quoteId, LocationViewModel location)
        {
            ShippingRequest request = new ShippingRequest();
            request.customer = new ShippingCustomer();

            request.customer.name = movimento.CliFor__Nome;
            request.customer.id = movimento.CliFor__Ide;
            request.customer.phone = ShippingPhone.getCustomerPhone(movimento.Cli_For.getFormatFone1);

            request.delivery = new ShippingDelivery();
            request.delivery.merchantFee = movimento.Valor_Frete;
            request.delivery.quoteId = quoteId;
            // When EntregaEndereco__Ide is empty, the customer's main address is used; otherwise
            // the movement's own delivery address is used.
            request.delivery.deliveryAddress = movimento.EntregaEndereco__Ide.isEmpty() ? ShippingAddress.getDeliveryAddress(movimento.Cli_For.EnderecoPrincipal) : ShippingAddress.getDeliveryAddress(movimento.EnderecoEntrega);
            // Coordinates come from location, not from the address entity. This relies on
            // getDeliveryAddress returning an address whose coordinates object already exists.
            request.delivery.deliveryAddress.coordinates.latitude = location.Lat;
            request.delivery.deliveryAddress.coordinates.longitude = location.Lng;

            request.items = new List<ShippingItem>();

            //  ITENS
            request.items = ItemIfoodBLL.parseMovimentoProdutoToItems(movimento);

            request.payments = new ShippingPayment();
            // Items and payments are both produced by their own BLL parsers from the same
            // movement.
            request.payments = PaymentIfoodBLL.parseMovimentoFinanceiroToPayments(movimento);

            return request;
        }

        /// <summary>
        /// Looks up the movement by its iFood reference and acts only if it is found. If it is
        /// effected, not undone and in cancellation request, its exit is reversed and its delivery
        /// status set to CANCELADO. Any other found movement has only its driver request cancelled.
        /// </summary>
        public static void cancelaMovimentoByShipping(string correlationId)
        {
            try
            {
                Movimento movimento = MovimentoBLL.getByReferenceIfoodInDeliveryWithFill(correlationId);
                // An empty Ide means no movement matched the correlation id, so nothing is done.
                if (movimento.Ide.isNotEmpty())
                {
                    if (movimento.isEfetivado() && !movimento.Desefetivado && movimento.isSolicitandoCancelamento())
                    {
                        MovimentoBLL.desefetivarSaidaTransaction(movimento, Tela.NaoPermiteAbrirMonitorDeliveryPDV);
                        // setUpDate follows Login.get.isNotModoBridge, so in bridge mode the
                        // status is updated without that flag.
                        MovimentoBLL.updateDeliveryStatus(movimento, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO, setUpDate: Login.get.isNotModoBridge);
                    }
                    else
                        DeliveryBLL.cancelSolicitacaoEntregadorTransaction(movimento);
                }
            }
            catch (Exception ex)
            {
                // Messages containing "HttpResponse:" followed by the numeric code for Conflict,
                // InternalServerError or NotFound are swallowed; a message with
                // "HttpResponse:404", for example, returns silently.
                List<string> httpResponses = new List<string>() { "HttpResponse:" + HttpStatusCode.Conflict.toInt(), "HttpResponse:" + HttpStatusCode.InternalServerError.toInt(), "HttpResponse:" + HttpStatusCode.NotFound.toInt() };
                if (httpResponses.Any(i => ex.Message.Contains(i)) )
                    return;

                // Any other error is rethrown with the bare throw, which keeps the original stack
                // trace.
                throw;
            }
        }

        #endregion
    }
}
