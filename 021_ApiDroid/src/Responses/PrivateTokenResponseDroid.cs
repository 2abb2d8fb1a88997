/*
 * Response returning a PublicToken with Host and ApiHost strings; when omitted, PublicToken is
 * Guid.Empty and the strings are null.
 */
using System;

namespace ApiDroid.Responses {
    public class PrivateTokenResponseDroid : BaseResponseDroid {
        public Guid PublicToken { get; set; }
        public string Host { get; set; }
        public string ApiHost { get; set; }
    }
}
