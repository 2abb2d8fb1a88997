/*
 * Single total count returned for a mobile product sync.
 */
using System;
using System.Runtime.Serialization;
namespace ApiWs.ViewModel
{
    [Serializable]
    [DataContract]
    public class ProdutoSyncForMobileCountViewModel
    {
        [DataMember]
        public Int32 Total { get; set; }
    }
}
