using System;
using Util.Extensions;

namespace ApiIfood.Requests
{
    /// <summary>
    /// A closing period (interruption) of the store: the one posted runs from now to the end of the
    /// day; a delete names only its id.
    /// </summary>
    public class MerchantRequest
    {
        public Guid? id { get; set; }
        public string description { get; set; }
        public DateTime? start { get; set; }
        public DateTime? end { get; set; }

        public MerchantRequest createPostInterruptions()
        {
            description = "Pausa programada";
            start = DateTime.Now;
            end = DateTime.Now.endOfDay();
            return this;
        }

        public MerchantRequest deleteRequest(Guid idInterruption)
        {
            id = idInterruption;
            return this;
        }
    }
}
