/*
 * Carries a data-contract request for opening a cash register: register and user IDs, an opening
 * balance, a print flag, a password, a token and the client version. The constructor sets each
 * member to Guid.Empty, zero, false or an empty string, so a newly built instance has no null
 * strings.
 */
using System;
using System.Runtime.Serialization;

namespace Entity.Models.Input.DroidInputModels
{
    [Serializable]
    [DataContract]
    public class AbrirCaixaDroidInputModel : BaseDroidInputModel
    {
        [DataMember]
        public Guid Caixa__Ide { get; set; }
        [DataMember]
        public decimal SaldoInicial { get; set; }
        [DataMember]
        public bool Impressao { get; set; }
        [DataMember]
        public Guid User__Ide { get; set; }
        [DataMember]
        public string Senha { get; set; }
        [DataMember]
        public Guid Token { get; set; }
        [DataMember]
        public string DroidVersion { get; set; }

        public AbrirCaixaDroidInputModel()
        {
            Token = User__Ide = Guid.Empty;
            Caixa__Ide = Guid.Empty;
            SaldoInicial = 0;
            Impressao = false;
            Senha = DroidVersion = string.Empty;
        }
    }
}
