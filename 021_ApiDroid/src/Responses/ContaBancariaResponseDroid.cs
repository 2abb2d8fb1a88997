/*
 * Response with a ContaBancaria list, null when the JSON omits it.
 */
using EntityDroid;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    public class ContaBancariaResponseDroid : BaseResponseDroid {
        public List<ContaBancariaDroid> ContaBancaria { get; set; }
    }
}
