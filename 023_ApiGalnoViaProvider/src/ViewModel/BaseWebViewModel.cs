namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Base of every reply of the cloud service: Error is set when the service refused the request,
    /// and Message says why.
    /// </summary>
    public class BaseWebViewModel
    {
        public bool Error { get; set; }
        public string Message { get; set; }

        public bool isValid() => !Error;
        public bool isNotValid() => !isValid();
    }
}
