using System;

namespace ApiIfood.Responses
{
    /// <summary>
    /// A store (id, name), one of its closing periods (id, end) or its status (message).
    /// </summary>
    public class MerchantResponse
    {
        public Guid id { get; set; }
        public string name { get; set; }
        public DateTime end { get; set; }
        public MerchantMessage message { get; set; }

        public MerchantResponse()
        {
            name = string.Empty;
            message = new MerchantMessage();
        }
    }

    public class MerchantMessage
    {
        public string title { get; set; }
        public string subtitle { get; set; }
    }
}
