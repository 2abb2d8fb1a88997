/*
 * One-way AutoMapper map from RelVendasPorClienteWeb to its web input model, matched by member
 * name, with no reverse.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity.GalnoVia;

namespace BLL.Mappers
{
    public class RelVendasPorClienteMapper : Profile
    {
        public RelVendasPorClienteMapper()
        {
            CreateMap<RelVendasPorClienteWeb, RelVendasPorClienteWebInputModel>(); 
        }
    }
}
