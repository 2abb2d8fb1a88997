/*
 * Maps the AreaEntrega entity to its web input model, naming the state field explicitly so the
 * entity's UF fills the model's Uf.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class AreaEntregaMapper : Profile
    {
        public AreaEntregaMapper()
        {
            CreateMap<AreaEntrega, AreaEntregaWebInputModel>()
                .ForMember(areaEntregaInputModel => areaEntregaInputModel.Uf, mapper => mapper.MapFrom(areaEntrega => areaEntrega.UF));
        }
    }
}
