/*
 * Filial data for mobile sessions: code, name, a priority setting, city, state and several integer
 * settings.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ApiWs.ViewModel
{
    [Serializable]
    [DataContract]
    public class FilialForMobileViewModel
    {
        [DataMember]
        public Int32 Codigo { get; set; }
        [DataMember]
        public String Nome { get; set; }
        [DataMember]
        public String PriorizarCodigo { get; set; }
        /// <summary>
        /// Members from here down have no DataMember attribute, so serializers that honor
        /// DataContract, Json.NET included, leave them out.
        /// </summary>
        public String Cidade { get; set; }
        public String UF { get; set; }
        public Int32 RegimeTributario { get; set; }
        public Int32 NfeAmbiente { get; set; }
        public Int32 NfceAmbiente { get; set; }
        public Int32 MdfeAmbiente { get; set; }
        public Int32 EixoHorizontalGrade { get; set; }
    }
}
