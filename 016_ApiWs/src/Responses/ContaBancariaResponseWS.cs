/*
 * Response with bank account view models; ContaBancaria is null until assigned.
 */
using Entity.Models.View.DroidViewModels;
using System.Collections.Generic;
namespace ApiWs.Responses
{
    public class ContaBancariaResponseWs : BaseResponseWS
    {
        public List<ContaBancariaDroidViewModel> ContaBancaria { get; set; }

        public ContaBancariaResponseWs()
        { }
    }
}
