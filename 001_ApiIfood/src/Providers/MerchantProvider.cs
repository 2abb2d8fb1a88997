/*
 * Store-level calls; all but getListMerchants are scoped to the current merchantId.
 */
using ApiIfood.Abstracts;
using ApiIfood.Requests;
using ApiIfood.Responses;
using System.Collections.Generic;
using System.Net.Http;

namespace ApiIfood.Providers
{
    /// <summary>
    /// The stores of the account, the current store's status and its closing periods.
    /// </summary>
    public class MerchantProvider : API
    {
        static string path => "/merchant/v1.0/merchants/" + merchantId;

        /// <summary>
        /// Lists every store of the account, so no merchant id goes in the path.
        /// </summary>
        public List<MerchantResponse> getListMerchants() => requestList<MerchantResponse>(HttpMethod.Get, getUri("/merchant/v1.0/merchants"));

        public List<MerchantResponse> getMerchantStatus() => requestList<MerchantResponse>(HttpMethod.Get, getUri(path + "/status"));

        public List<MerchantResponse> getListInterruptions() => requestList<MerchantResponse>(HttpMethod.Get, getUri(path + "/interruptions"));

        /// <summary>
        /// Returns the created interruption as read from the reply.
        /// </summary>
        public MerchantResponse postCreateInterruptions(MerchantRequest request) => request<MerchantResponse>(HttpMethod.Post, getUri(path + "/interruptions"), request);

        /// <summary>
        /// Only request.id goes into the path; the request object itself is not sent as a body.
        /// </summary>
        public BaseResponse deleteInterruptions(MerchantRequest request) => request<BaseResponse>(HttpMethod.Delete, getUri(path + "/interruptions/" + request.id));
    }
}
