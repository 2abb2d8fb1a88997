/*
 * Pairs a send id with its status code and message.
 */
namespace Entity.Models.View.BotXmlViewModels
{
    public class DominioStatusEnvioViewModel
    {
        public string id { get; set; }
        public DominioStatusViewModel status { get; set; }
    }
}
