/*
 * Holds a print area's identifier and name along with a printer name; only the two print-area
 * properties carry DataMember.
 */
using System.Runtime.Serialization;
using System;

namespace Entity.Configs{
    [Serializable()]
    public class AreaImpressaoSaidaConfig
    {
        [DataMember]
        public Guid AreaImpressao__Ide { get; set; }
        public string PrinterName { get; set; }
        [DataMember]
        public string AreaImpressao__Nome { get; set; }
    }
}
