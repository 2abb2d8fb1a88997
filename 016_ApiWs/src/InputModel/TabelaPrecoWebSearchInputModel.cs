/*
 * Price-table search request with paging from the base class; FilterInativo starts true and
 * MostrarCusto false unless the request sets them.
 */
using System;
using System.Runtime.Serialization;

namespace ApiWs.InputModel
{
    [Serializable]
    [DataContract]
    public class TabelaPrecoWebSearchInputModel : BaseDataTableInputModel<BaseInputModel>
    {
        [DataMember]
        public string FilterDescricao { get; set; }

        [DataMember]
        public Boolean FilterInativo { get; set; } = true;

        [DataMember]
        public Boolean MostrarCusto { get; set; } = false;
    }
}
