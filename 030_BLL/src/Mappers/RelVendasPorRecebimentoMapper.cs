/*
 * One-way AutoMapper map from RelVendasPorRecebimentoWeb to its web input model, matched by member
 * name, with no reverse map.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity.GalnoVia;

namespace BLL.Mappers
{
    public class RelVendasPorRecebimentoMapper : Profile
    {
        public RelVendasPorRecebimentoMapper()
        {
            CreateMap<RelVendasPorRecebimentoWeb, RelVendasPorRecebimentoWebInputModel>(); 
        }
    }
}
