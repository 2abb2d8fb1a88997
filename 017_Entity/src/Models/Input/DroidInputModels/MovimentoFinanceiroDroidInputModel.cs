/*
 * Links one financial entry to its movement and payment method by GUID, and nests a TEF model in
 * Movimento_TEF. All three IDs start as Guid.Empty, and Movimento_TEF starts as a new instance
 * instead of null.
 */
using System;
using System.Runtime.Serialization;

namespace Entity.Models.Input.DroidInputModels
{
    [DataContract]
    public class MovimentoFinanceiroDroidInputModel : BaseDroidInputModel
    {
        [DataMember]
        public Guid Ide { get; set; }
        [DataMember]
        public Guid MovimentoIde { get; set; }
        [DataMember]
        public Guid FormaPagamentoIde { get; set; }
        [DataMember]
        public MovimentoTefDroidInputModel Movimento_TEF { get; set; }

        public MovimentoFinanceiroDroidInputModel()
        {
            MovimentoIde = FormaPagamentoIde = Guid.Empty;
            Ide = Guid.Empty;
            Movimento_TEF = new MovimentoTefDroidInputModel();
        }
    }
}
