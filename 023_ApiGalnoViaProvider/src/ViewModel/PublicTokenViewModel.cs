using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// The public token for the next requests and the host of the service that takes them.
    /// </summary>
    public class PublicTokenViewModel : BaseWebViewModel
    {
        public Guid PublicToken { get; set; }
        public string ApiHost { get; set; }
    }
}
