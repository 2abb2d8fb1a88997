namespace ApiIfood.Responses
{
    /// <summary>
    /// The delivery created for a merchant's own order: its id and the address that follows it.
    /// </summary>
    public class ShippingRequestDriverResponse
    {
        public string id { get; set; }
        public string trackingUrl { get; set; }

        public ShippingRequestDriverResponse()
        {
            id = trackingUrl = string.Empty;
        }
    }
}
