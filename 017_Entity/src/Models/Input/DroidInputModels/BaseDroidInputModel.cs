/*
 * Base for serialized device requests that carry a host name and a MAC address, both empty at
 * first. getMacAddress falls back to Tool.getMACAdderess, in upper case, when none was given.
 */
using System.Runtime.Serialization;
using Util;
using Util.Extensions;

namespace Entity.Models.Input.DroidInputModels
{
    [DataContract]
    public abstract class BaseDroidInputModel
    {
        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public string MacAddress { get; set; }

        protected BaseDroidInputModel()
        {
            MacAddress = HostName = string.Empty;
        }

        public string getMacAddress() => MacAddress.isEmpty() ? Tool.getMACAdderess().ToUpper() : MacAddress;
    }
}
