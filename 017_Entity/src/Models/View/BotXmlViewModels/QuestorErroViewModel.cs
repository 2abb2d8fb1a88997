/*
 * Error reply carrying only a list of message strings.
 */
using System.Collections.Generic;

namespace Entity.Models.View.BotXmlViewModels
{
    public class QuestorErroViewModel
    {
        public List<string> message { get; set; }
    }
}
