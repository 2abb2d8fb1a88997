/*
 * Response with bank account wallet view models; the list is null until assigned.
 */
using Entity.Models.View.DroidViewModels;
using System.Collections.Generic;
namespace ApiWs.Responses
{
    public class ContaBancariaCarteiraResponseWs : BaseResponseWS
    {
        public List<ContaBancariaCarteiraDroidViewModel> ContaBancariaCarteira { get; set; }

        public ContaBancariaCarteiraResponseWs()
        { }
    }
}
