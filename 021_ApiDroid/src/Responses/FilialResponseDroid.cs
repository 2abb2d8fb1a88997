/*
 * Response carrying one Filial, left null when the JSON omits it.
 */
using EntityDroid;

namespace ApiDroid.Responses {
    public class FilialResponseDroid : BaseResponseDroid {
        public FilialDroid Filial { get; set; }
    }
}
