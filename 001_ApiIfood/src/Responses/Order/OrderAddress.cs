namespace ApiIfood.Responses.Order
{
    /// <summary>
    /// A delivery address, of an order or of an address change event.
    /// </summary>
    public class OrderAddress
    {
        public string streetName { get; set; }
        public string streetNumber { get; set; }
        public string complement { get; set; }
        public string reference { get; set; }
        public string neighborhood { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string postalCode { get; set; }

        public OrderAddress()
        {
            streetName = streetNumber = complement = reference = neighborhood = city = state = postalCode = string.Empty;
        }
    }
}
