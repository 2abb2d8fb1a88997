namespace ApiIfood.Responses
{
    /// <summary>
    /// One cancellation reason the marketplace accepts for an order.
    /// </summary>
    public class CancellationResponse
    {
        public string cancelCodeId { get; set; }
        public string description { get; set; }

        public CancellationResponse()
        {
            cancelCodeId = description = string.Empty;
        }
    }
}
