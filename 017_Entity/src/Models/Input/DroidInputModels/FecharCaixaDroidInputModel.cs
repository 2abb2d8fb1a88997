/*
 * Carries a data-contract request for closing a cash register: register and user IDs, one declared
 * amount per payment kind, a password, a print flag, a token and the client version. Each member
 * set in the constructor starts at Guid.Empty, zero, false or an empty string.
 */
using System;
using System.Runtime.Serialization;

namespace Entity.Models.Input.DroidInputModels
{
    [Serializable]
    [DataContract]
    public class FecharCaixaDroidInputModel : BaseDroidInputModel
    {
        [DataMember]
        public Guid Caixa__Ide { get; set; }
        [DataMember]
        public Guid User__Ide { get; set; }
        [DataMember]
        public decimal Dinheiro { get; set; }
        [DataMember]
        public decimal Cheque { get; set; }
        [DataMember]
        public decimal CartaoCredito { get; set; }
        [DataMember]
        public decimal CartaoDebito { get; set; }
        [DataMember]
        public decimal Boleto { get; set; }
        [DataMember]
        public decimal Carteira { get; set; }
        [DataMember]
        public decimal Carne { get; set; }
        [DataMember]
        public decimal Pix { get; set; }
        [DataMember]
        public decimal Outros { get; set; }
        [DataMember]
        public decimal CartaoVoucher { get; set; }
        [DataMember]
        public decimal ContaBancaria { get; set; }
        [DataMember]
        public string Senha { get; set; }
        [DataMember]
        public bool Impressao { get; set; }
        [DataMember]
        public Guid Token { get; set; }
        [DataMember]
        public string DroidVersion { get; set; }

        public FecharCaixaDroidInputModel()
        {
            Token = User__Ide = Guid.Empty;
            Caixa__Ide = Guid.Empty;
            // One chained assignment zeroes all eleven payment-kind amounts, so a caller that
            // reports only some kinds leaves the others at zero.
            Dinheiro = Cheque = CartaoCredito = CartaoDebito = Boleto = Carteira = Carne = Pix = Outros = CartaoVoucher = ContaBancaria = 0;
            Senha = DroidVersion = string.Empty;
            Impressao = false;
        }
    }
}
