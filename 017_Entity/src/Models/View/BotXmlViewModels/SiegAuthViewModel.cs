/*
 * Holds a Sieg auth key and marks it valid until 23 hours after creation, in local time.
 * Reassigning AuthKey leaves ValidUntil unchanged.
 */
using System;

namespace Entity.Models.View.BotXmlViewModels
{
    public class SiegAuthViewModel
    {
        public string AuthKey { get; set; }
        public DateTime ValidUntil { get; private set; }

        public SiegAuthViewModel(string authKey)
        {
            AuthKey = authKey;
            ValidUntil = DateTime.Now.AddHours(23);
        }
    }
}
