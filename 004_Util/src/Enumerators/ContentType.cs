using System.ComponentModel;

namespace Util.Enumerators
{
    /// <summary>
    /// Media types of HTTP bodies; the Description is the header value. The callers name JSON in
    /// several spellings, each the same value.
    /// </summary>
    public enum ContentType
    {
        [Description("application/json")]
        JSON = 1,
        [Description("application/xml")]
        XmlApplication = 2,

        [Description("application/json")]
        Json = JSON,
        [Description("application/json")]
        json = JSON,
        [Description("application/json")]
        ApplicationJson = JSON
    }
}
