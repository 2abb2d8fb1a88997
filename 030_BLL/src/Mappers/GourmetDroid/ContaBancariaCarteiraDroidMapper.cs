/*
 * AutoMapper profile that fills ContaBancariaCarteira from ContaBancariaCarteiraDroidViewModel,
 * pairing members that share a name.
 */
using AutoMapper;
using Entity;
using Entity.Models.View.DroidViewModels;

namespace BLL.Mappers.GourmetDroid
{
    class ContaBancariaCarteiraDroidMapper : Profile
    {
        public ContaBancariaCarteiraDroidMapper()
        {
            CreateMap<ContaBancariaCarteiraDroidViewModel, ContaBancariaCarteira>();
        }
    }
}
