using System;
using System.Collections.Generic;
using System.Linq;

namespace ApiIfood.Requests
{
    /// <summary>
    /// One event being confirmed as received; the body is the list of them.
    /// </summary>
    public class AcknowledgmentRequest
    {
        public Guid id { get; set; }

        public List<AcknowledgmentRequest> createRequest(List<Guid> ids) => ids.Select(i => new AcknowledgmentRequest { id = i }).ToList();
    }
}
