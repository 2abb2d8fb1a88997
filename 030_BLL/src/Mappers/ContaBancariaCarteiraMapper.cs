/*
 * Registers two name-matched maps for ContaBancariaCarteira: entity to web input model, and web
 * view model back to the entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ContaBancariaCarteiraMapper : Profile
    {
        public ContaBancariaCarteiraMapper()
        {
            CreateMap<ContaBancariaCarteira, ContaBancariaCarteiraWebInputModel>();
            CreateMap<ContaBancariaCarteiraWebViewModel, ContaBancariaCarteira>();
        }
    }
}
