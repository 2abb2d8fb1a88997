/*
 * Connect reply carrying an authorization URL and a message.
 */
namespace Entity.Models.View.BotXmlViewModels
{
    public class SiegConnectViewModel
    {
        public string authorizationUrl { get; set; }
        public string message { get; set; }
    }
}
