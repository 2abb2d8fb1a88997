using System.ComponentModel;

namespace Util.Enumerators
{
    /// <summary>
    /// Media types of HTTP bodies; the Description is the header value.
    /// </summary>
    public enum ContentType
    {
        [Description("application/json")]
        JSON = 1
    }
}
