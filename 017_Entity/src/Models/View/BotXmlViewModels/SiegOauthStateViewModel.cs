/*
 * Reply stating only whether the OAuth state is authenticated.
 */
namespace Entity.Models.View.BotXmlViewModels
{
    public class SiegOauthStateViewModel
    {
        public bool authenticated { get; set; }
    }
}
