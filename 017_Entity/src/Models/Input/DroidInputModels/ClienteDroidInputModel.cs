/*
 * Describes a customer sent as a data contract, with identifying IDs, name, code, tax and contact
 * fields, and a nested address model. Unlike the cash register models, the constructor assigns
 * fresh GUIDs rather than empty ones.
 */
using System;
using System.Runtime.Serialization;

namespace Entity.Models.Input.DroidInputModels
{
    [DataContract]
    public class ClienteDroidInputModel : BaseDroidInputModel
    {
        [DataMember]
        public Guid Ide { get; set; }
        [DataMember]
        public string Nome { get; set; }
        [DataMember]
        public long ClienteCodigo { get; set; }
        [DataMember]
        public Guid IdeMovimento { get; set; }
        [DataMember]
        public string CNPJ { get; set; }
        [DataMember]
        public string FisicaJuridica { get; set; }
        [DataMember]
        public string Inscricao { get; set; }
        [DataMember]
        public string TipoIe { get; set; }
        [DataMember]
        public string Telefone { get; set; }
        [DataMember]
        public string Nascimento { get; set; }
        [DataMember]
        public EnderecoDroidInputModel Endereco { get; set; }

        public ClienteDroidInputModel()
        {
            // Ide and IdeMovimento receive the same GUID from a single Guid.NewGuid call, so on a
            // fresh instance the two are equal until one is overwritten.
            Ide = IdeMovimento = Guid.NewGuid();
            CNPJ = Nome = Inscricao = Telefone = Nascimento = string.Empty;
            ClienteCodigo = 0;
            TipoIe = FisicaJuridica = string.Empty;
            // Endereco starts as an empty address object, so code that reads address fields on a
            // new instance finds empty strings instead of a null reference.
            Endereco = new EnderecoDroidInputModel();
        }
    }
}
