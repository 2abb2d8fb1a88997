using System;
using System.Runtime.Serialization;

namespace ApiWs.InputModel
{
    /// <summary>
    /// The paging fields have no [DataMember], so DataContractSerializer ignores them. T has no use
    /// in the members.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BaseDataTableInputModel<T>
        where T : BaseInputModel
    {
        public string OrderBy { get; set; }

        public int Skip { get; set; }

        public int Take { get; set; }
    }
}
