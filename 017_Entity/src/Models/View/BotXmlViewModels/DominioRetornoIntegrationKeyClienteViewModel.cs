/*
 * Carries only the integration key returned for a client.
 */
namespace Entity.Models.View.BotXmlViewModels
{
    public class DominioRetornoIntegrationKeyClienteViewModel
    {
        public string integrationKey { get; set; }
    }
}
