/*
 * Funcionário and permission-group data for a mobile session. Only members marked DataMember go
 * out under DataContract serialization, so Senha, the photo address, discount, caixa, Inativo and
 * the group are left out while PermiteReajustePreco is included. PermissaoGrupo__Ide reads and
 * writes the Ide of the nested group, which the constructor creates.
 */
using System;
using Entity;
using System.Runtime.Serialization;
using Util;
using Entity.Models.View.DroidViewModels;
namespace ApiWs.ViewModel
{
    [Serializable]
    [DataContract]
    public class FuncionarioForMobileViewModel
    {
        [DataMember]
        public Guid Ide { get; set; }

        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public String Nome { get; set; }

        [DataMember]
        public String Apelido { get; set; }

        [DataMember]
        public String Email { get; set; }

        public String Senha { get; set; }

        /// <summary>
        /// Builds a Gravatar address from the hash CommonVr.hashEmailForGravatar returns for Email,
        /// with a default image picked by the last character of Id as text: Id 1234 selects 4.
        /// </summary>
        public String FuncionarioFoto
        { get => "https://www.gravatar.com/avatar/" + CommonVr.hashEmailForGravatar(Email) + "?d=https://profiles.example/assets/img/profiles/" + Id.ToString().Substring(Id.ToString().Length - 1) + ".jpg"; }

        public decimal DescontoMaximo { get; set; }
        public int CaixaPadrao { get; set; }

        public Guid PermissaoGrupo__Ide { get => PermissaoGrupo.Ide; set => PermissaoGrupo.Ide = value; }

        public Boolean Inativo { get; set; }
        public FuncionarioForMobileViewModel()
        {
            PermissaoGrupo = new PermissaoGrupoForFuncionarioMobileViewModel();
        }

        public PermissaoGrupoForFuncionarioMobileViewModel PermissaoGrupo { get; set; }
        [DataMember]
        public bool PermiteReajustePreco { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PermissaoGrupoForFuncionarioMobileViewModel
    {
        [DataMember]
        public Guid Ide { get; set; }

        [DataMember]
        public Boolean Superusuario { get; set; }

        [DataMember]
        public String Nome { get; set; }
    }
}
