/*
 * Response with an AdministradoraCartao list, left null when the JSON omits it.
 */
using EntityDroid;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    public class AdministradoraCartaoResponseDroid : BaseResponseDroid {
        public List<AdministradoraCartaoDroid> AdministradoraCartao { get; set; }
    }
}
