using System.ComponentModel;

namespace ApiTelriBex.Enumerators
{
    /// <summary>
    /// Media types sent in the Accept and Content-Type headers; the Description is the header value.
    /// </summary>
    public enum ContentType
    {
        [Description("application/json")]
        Json = 1
    }
}
