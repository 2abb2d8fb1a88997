/*
 * Registers name-matched AutoMapper maps for CentroCusto, from the entity to its web input model
 * and from its web view model back to the entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    class CentroCustoMapper : Profile
    {
        public CentroCustoMapper()
        {
            CreateMap<CentroCusto, CentroCustoWebInputModel>();
            CreateMap<CentroCustoWebViewModel, CentroCusto>();
        }
    }
}
