/*
 * Error payload for mobile clients with a true flag, status code 0 and a message.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace ApiWs.ViewModel
{
    [Serializable]
    [DataContract]
    public class ErrorDetailsMobile : BaseResponseWS
    {
        /// <summary>
        /// Hides the inherited string Error with a bool; code holding a base reference still sees
        /// the string.
        /// </summary>
        [DataMember]
        public new Boolean Error { get; set; }

        [DataMember]
        public int StatusCode { get; set; }

        [DataMember]
        public string Message { get; set; }

        public ErrorDetailsMobile(string message)
        {
            Error = true;
            StatusCode = 0;
            Message = message;
        }

        /// <summary>
        /// Uses default Json.NET settings, unlike ModelBase.ToJson.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
