/*
 * Two one-way AutoMapper maps: UnidadeMedida entity to UnidadeMedidaWebInputModel, and
 * UnidadeMedidaWebViewModel back to the entity, matched by member name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class UnidadeMedidaMapper : Profile
    {
        public UnidadeMedidaMapper()
        {
            CreateMap<UnidadeMedida, UnidadeMedidaWebInputModel>(); 
            CreateMap<UnidadeMedidaWebViewModel, UnidadeMedida>(); 
        }
    }
}
