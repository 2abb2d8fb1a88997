/*
 * Response whose Combinados list reuses ClassificacaoMercadologicaWrapperDroid items and starts
 * empty when the JSON omits it.
 */
using EntityDroid;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    public class CombinadoResponseDroid : BaseResponseDroid {
        public List<ClassificacaoMercadologicaWrapperDroid> Combinados { get; set; }
        public CombinadoResponseDroid() => Combinados = new List<ClassificacaoMercadologicaWrapperDroid>();
    }
}
