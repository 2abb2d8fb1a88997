/*
 * Response with a ContaBancariaCarteira list, which stays null when the JSON omits it.
 */
using EntityDroid;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    public class ContaBancariaCarteiraResponseDroid : BaseResponseDroid {
        public List<ContaBancariaCarteiraDroid> ContaBancariaCarteira { get; set; }
    }
}
