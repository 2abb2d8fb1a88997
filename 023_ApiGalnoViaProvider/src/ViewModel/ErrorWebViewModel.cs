namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Error body of a reply with a status outside 2xx, carried by ApiRequestException.
    /// </summary>
    public class ErrorWebViewModel
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
    }
}
