/*
 * Authentication reply with a success flag, a data string and a list of messages.
 */
using System.Collections.Generic;

namespace Entity.Models.View.BotXmlViewModels
{
    public class QuestorAutenticacaoViewModel
    {
        public bool success { get; set; }
        public string data { get; set; }
        public List<string> message { get; set; }
    }
}
