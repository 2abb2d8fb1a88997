/*
 * Base for every response model; request fills in the URI it sent and the raw response body.
 */
using System;

namespace ApiDroid {
    [Serializable]
    public class BaseResponseDroid : ModelBaseDroid {
        public string HttpRequest { get; set; }
        public string JsonResponse { get; set; }
        public BaseResponseDroid() { }
    }
}
