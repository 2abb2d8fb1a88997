using System;
using System.Runtime.Serialization;

namespace ApiWs.InputModel
{
    /// <summary>
    /// T has no use in the members.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BaseDataTableInputModel<T>
        where T : BaseInputModel
    {
        [DataMember]
        public string OrderBy { get; set; }

        [DataMember]
        public int Skip { get; set; }

        [DataMember]
        public int Take { get; set; }
    }
}
