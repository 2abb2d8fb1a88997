/*
 * Response carrying card administrator view models; the list stays null until a caller assigns it.
 */
using Entity.Models.View.DroidViewModels;
using System.Collections.Generic;
namespace ApiWs.Responses
{
    public class AdministradoraCartaoResponseWs : BaseResponseWS
    {
        public List<AdministradoraCartaoDroidViewModel> AdministradoraCartao { get; set; }

        public AdministradoraCartaoResponseWs()
        { }
    }
}
