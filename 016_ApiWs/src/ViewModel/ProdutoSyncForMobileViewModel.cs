/*
 * One product row in a mobile sync: main code, EAN, name, price, product and grade ids,
 * QtdeDecimal as an integer, inactive flag and photo text. Every property is a DataMember, so all
 * are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace ApiWs.ViewModel
{
    [Serializable]
    [DataContract]
    public class ProdutoSyncForMobileViewModel
    {
        [DataMember]
        public String CodigoPrincipal { get; set; }
        [DataMember]
        public String Ean { get; set; }
        [DataMember]
        public String Nome { get; set; }
        [DataMember]
        public decimal Preco { get; set; }
        [DataMember]
        public Guid Ide { get; set; }
        [DataMember]
        public Guid ProdutoGrade__Ide { get; set; }
        [DataMember]
        public Int32 QtdeDecimal { get; set; }
        [DataMember]
        public Boolean Inativo { get; set; }
        [DataMember]
        public String Foto { get; set; }
    }
}
