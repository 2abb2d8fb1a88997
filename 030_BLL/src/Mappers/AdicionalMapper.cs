/*
 * Registers with AutoMapper a one-way map from the Adicional entity to its web input model. The
 * entity's abbreviated quantity properties are paired with the input model's spelled-out names,
 * and every other property matches by name.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class AdicionalMapper : Profile
    {
        public AdicionalMapper()
        {
            CreateMap<Adicional, AdicionalWebInputModel>()
                    .ForMember(adicionalInputModel => adicionalInputModel.SolicitarQuantidade, mapper => mapper.MapFrom(adicional => adicional.SolicitarQtde))
                    .ForMember(adicionalInputModel => adicionalInputModel.QuantidadeMin, mapper => mapper.MapFrom(adicional => adicional.QtdeMin))
                    .ForMember(adicionalInputModel => adicionalInputModel.QuantidadeMax, mapper => mapper.MapFrom(adicional => adicional.QtdeMax));
        }
    }
}
