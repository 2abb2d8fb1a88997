using System.ComponentModel;

namespace ApiNuvemShop.Enums
{
    /// <summary>
    /// Media types of a request body; the Description is the header value.
    /// </summary>
    public enum ContentType
    {
        [Description("application/json")]
        ApplicationJson = 1
    }
}
