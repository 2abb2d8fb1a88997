/*
 * Top-level wrapper that exposes the initial submission's content through response.
 */
namespace Entity.Models.View.CresceVendasViewModels
{
    public class CresceVendasEnvioVendaInicialViewModel
    {
        public EnvioInicialResponseViewModel response { get; set; }
    }
}
