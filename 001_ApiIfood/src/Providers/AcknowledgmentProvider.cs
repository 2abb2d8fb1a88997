using ApiIfood.Abstracts;
using ApiIfood.Requests;
using System.Collections.Generic;
using System.Net.Http;

namespace ApiIfood.Providers
{
    public class AcknowledgmentProvider : API
    {
        /// <summary>
        /// Confirms the events as received, so the polling stops returning them.
        /// </summary>
        public BaseResponse postAcknowledgment(List<AcknowledgmentRequest> request) => request<BaseResponse>(HttpMethod.Post, getUri("/order/v1.0/events/acknowledgment"), request);
    }
}
