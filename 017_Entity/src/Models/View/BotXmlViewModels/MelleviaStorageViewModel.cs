/*
 * Carries three string values, mensagem, url and id, and has no behaviour of its own.
 */
namespace Entity.Models.View.BotXmlViewModels
{
    public class MelleviaStorageViewModel
    {
        public string mensagem { get; set; }
        public string url { get; set; }
        public string id { get; set; }

    }
}
