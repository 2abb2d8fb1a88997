using ApiIfood.Requests;
using ApiIfood.Responses;
using System.Collections.Generic;
using System.Net.Http;

namespace ApiIfood.Providers
{
    public class PollingProvider : API
    {
        /// <summary>
        /// The events not yet acknowledged; none gives an empty list.
        /// </summary>
        public List<PollingResponse> getPolling(PollingRequest request) => requestList<PollingResponse>(HttpMethod.Get, getUri("/order/v1.0/events:polling"));
    }
}
