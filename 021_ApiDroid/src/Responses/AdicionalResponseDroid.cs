/*
 * Response with an Adicionais list and a PermiteVisualizarPreco flag; the constructor pre-creates
 * the list, so an omitted field leaves it empty.
 */
using EntityDroid;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    public class AdicionalResponseDroid : BaseResponseDroid {
        public List<AdicionalDroid> Adicionais { get; set; }
        public bool PermiteVisualizarPreco { get; set; }
        public AdicionalResponseDroid() {
            Adicionais = new List<AdicionalDroid>();
        }
    }
}
