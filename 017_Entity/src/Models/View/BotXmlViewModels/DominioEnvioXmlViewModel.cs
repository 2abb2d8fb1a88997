/*
 * Carries only the id returned for one XML send.
 */
namespace Entity.Models.View.BotXmlViewModels
{
    public class DominioEnvioXmlViewModel
    {
        public string id { get; set; }
    }
}
