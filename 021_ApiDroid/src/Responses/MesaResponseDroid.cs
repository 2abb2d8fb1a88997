/*
 * Serializable response with a Mesas list, pre-created empty, and a single Mesa that stays null
 * when the JSON omits it.
 */
using EntityDroid;
using System;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    [Serializable]
    public class MesaResponseDroid : BaseResponseDroid {
        public List<MesaWrapperDroid> Mesas { get; set; }
        public MesaWrapperDroid Mesa { get; set; }
        public MesaResponseDroid() => Mesas = new List<MesaWrapperDroid>();
    }
}
