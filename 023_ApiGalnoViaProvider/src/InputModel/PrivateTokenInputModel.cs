using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// The bridge's private token, exchanged at the gateway for a public one.
    /// </summary>
    public class PrivateTokenInputModel : BaseWebInputModel
    {
        public Guid PrivateToken { get; set; }

        public PrivateTokenInputModel(Guid privateToken)
        {
            PrivateToken = privateToken;
        }
    }
}
