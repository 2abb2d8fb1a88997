/*
 * Response with a Wrapper list, a single ClassificacaoMercadologica and a permiteVisualizarPreco
 * flag. Only Wrapper is pre-created, so the single item stays null when the JSON omits it.
 */
using EntityDroid;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    public class ClassificacaoMercadologicaResponseDroid : BaseResponseDroid {
        public List<ClassificacaoMercadologicaWrapperDroid> Wrapper { get; set; }
        public ClassificacaoMercadologicaDroid ClassificacaoMercadologica { get; set; }
        public bool permiteVisualizarPreco { get; set; }

        public ClassificacaoMercadologicaResponseDroid() {
            Wrapper = new List<ClassificacaoMercadologicaWrapperDroid>();
        }
    }
}
