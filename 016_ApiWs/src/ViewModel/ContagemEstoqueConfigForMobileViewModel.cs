/*
 * Stock-count settings sent to mobile: whether editing is blocked, whether unit values show, the
 * default entry as a number and the default completion as text.
 */
using System;
using System.Runtime.Serialization;
namespace ApiWs.ViewModel
{
    [Serializable]
    [DataContract]
    public class ContagemEstoqueConfigForMobileViewModel
    {
        [DataMember]
        public Boolean BloquearEdicaoLancamentoEfetivacao { get; set; }
        [DataMember]
        public Boolean ExibirValorUnitario { get; set; }
        [DataMember]
        public Int32 LancamentoPadrao { get; set; }
        [DataMember]
        public String EfetivacaoPadrao { get; set; }
    }
}
