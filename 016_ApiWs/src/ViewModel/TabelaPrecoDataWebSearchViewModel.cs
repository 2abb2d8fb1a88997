/*
 * One price-table row for web search: id, name, cost and average-cost flags, default margin and
 * inactive flag, all serialized as data members.
 */
using System;
using System.Runtime.Serialization;

namespace ApiWs.ViewModel
{
    [Serializable]
    [DataContract]
    public class TabelaPrecoDataWebSearchViewModel : BaseViewModel
    {
        [DataMember]
        public Guid Ide
        {
            get;
            set;
        }

        [DataMember]
        public String Nome
        {
            get;
            set;
        }

        [DataMember]
        public Boolean Custo
        {
            get;
            set;
        }

        /// <summary>
        /// Decimal default margin; no range is enforced here.
        /// </summary>
        [DataMember]
        public decimal MargemPadrao
        {
            get;
            set;
        }

        [DataMember]
        public Boolean Inativo
        {
            get;
            set;
        }

        [DataMember]
        public Boolean CustoMedio
        {
            get;
            set;
        }
    }
}
