/*
 * Mobile session pairing funcionário and filial view models; the constructor creates both, so
 * neither starts null and the nested permission group exists too.
 */
using System;
using Entity;
using System.Runtime.Serialization;

namespace ApiWs.ViewModel
{
    [Serializable]
    [DataContract]
    public class SessionMobileViewModel
    {
        [DataMember]
        public FuncionarioForMobileViewModel Funcionario { get; set; }
        [DataMember]
        public FilialForMobileViewModel Filial { get; set; }
        
        public SessionMobileViewModel()
        {
            this.Funcionario = new FuncionarioForMobileViewModel();
            this.Filial = new FilialForMobileViewModel();
        }
    }
}
