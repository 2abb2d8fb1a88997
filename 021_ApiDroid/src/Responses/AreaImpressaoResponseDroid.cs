/*
 * Serializable response whose AreasImpressao list starts empty, so an omitted field yields an
 * empty list rather than null.
 */
using EntityDroid;
using System;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    [Serializable]
    public class AreaImpressaoResponseDroid : BaseResponseDroid {
        public List<AreasImpressaoDroid> AreasImpressao { get; set; }
        public AreaImpressaoResponseDroid() {
            AreasImpressao = new List<AreasImpressaoDroid>();
        }
    }
}
