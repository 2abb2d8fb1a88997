/*
 * Status code and message for a send. isProcessado is true only when code is non-empty and equals
 * "S2".
 */
using Util.Extensions;

namespace Entity.Models.View.BotXmlViewModels
{
    public class DominioStatusViewModel
    {
        public string code { get; set; }
        public string message { get; set; }

        public bool isProcessado() => code.isNotEmpty() && code.Equals("S2");
    }
}
