/*
 * Token response with an access token and its lifetime in expires_in.
 */
namespace Entity.Models.View.BotXmlViewModels
{
    public class DominioAutenticacaoViewModel
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
    }
}
