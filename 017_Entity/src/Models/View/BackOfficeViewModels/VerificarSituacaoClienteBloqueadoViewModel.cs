/*
 * Back-office result that adds the BloqueadoPartner flag to the base status and message.
 */
namespace Entity.Models.View.BackOfficeViewModels
{
    public class VerificarSituacaoClienteBloqueadoViewModel : BaseApiBackOfficeViewModel
    {
        public bool BloqueadoPartner { get; set; }
    }
}
