using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// The private token the gateway made for a staff member.
    /// </summary>
    public class PrivateTokenUserViewModel : BaseWebViewModel
    {
        public Guid Token { get; set; }
    }
}
