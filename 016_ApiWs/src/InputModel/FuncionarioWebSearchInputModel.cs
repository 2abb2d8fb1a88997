/*
 * Funcionário search request that inherits OrderBy, Skip and Take paging and adds a description
 * filter and an entregador filter enum.
 */
using System;
using System.Runtime.Serialization;
using Entity.Enumerators.FuncionarioEnumerators;

namespace ApiWs.InputModel
{
    [Serializable]
    [DataContract]
    public class FuncionarioWebSearchInputModel : BaseDataTableInputModel<BaseInputModel>
    {
        [DataMember]
        public string FilterDescricao { get; set; }

        [DataMember]
        public FiltrarTipoEntregadorEnumerator FilterEntregador { get; set; }
    }
}
