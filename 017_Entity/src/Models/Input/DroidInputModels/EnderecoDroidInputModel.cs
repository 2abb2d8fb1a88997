/*
 * Holds the parts of an address as a data contract: postal code, street, complement, district,
 * locality, number, reference and state. The constructor sets all eight strings to empty in one
 * chained assignment, so a new instance has no null fields.
 */
using System.Runtime.Serialization;

namespace Entity.Models.Input.DroidInputModels
{
    [DataContract]
    public class EnderecoDroidInputModel : BaseDroidInputModel
    {
        [DataMember]
        public string Cep { get; set; }
        [DataMember]
        public string Logradouro { get; set; }
        [DataMember]
        public string Complemento { get; set; }
        [DataMember]
        public string Bairro { get; set; }
        [DataMember]
        public string Localidade { get; set; }
        [DataMember]
        public string Numero { get; set; }
        [DataMember]
        public string Referencia { get; set; }
        [DataMember]
        public string Uf { get; set; }

        public EnderecoDroidInputModel()
        {
            Cep = Logradouro = Complemento = Bairro = Localidade = Numero = Referencia = Uf = string.Empty;
        }
    }
}
