/*
 * Paged request parameters for a mobile product sync: filial, price table, last sync date as text,
 * Skip and Take.
 */
using System;
using System.Runtime.Serialization;

namespace ApiWs.InputModel
{
    [Serializable]
    [DataContract]
    public class ProdutoSettingSyncForMobileInputModel
    {
        [DataMember]
        public Int32 Filial { get; set; }
        [DataMember]
        public Guid TabelaPreco__Ide { get; set; }
        [DataMember]
        public String DataUltimaSync { get; set; }

        [DataMember]
        public Int32 Skip { get; set; }

        [DataMember]
        public Int32 Take { get; set; }

        /// <summary>
        /// Start values are Filial 0, TabelaPreco__Ide Guid.Empty and DataUltimaSync empty; Skip
        /// and Take stay 0.
        /// </summary>
        public ProdutoSettingSyncForMobileInputModel()
        {
            Filial = 0;
            DataUltimaSync = String.Empty;
            TabelaPreco__Ide = Guid.Empty;
        }
    }

}
