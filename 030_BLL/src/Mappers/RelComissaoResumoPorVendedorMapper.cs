/*
 * One-way AutoMapper map from the RelComissaoResumoPorVendedor entity to its web input model,
 * matched by member name, with no reverse map.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity.GalnoVia;

namespace BLL.Mappers
{
    public class RelComissaoResumoPorVendedorMapper : Profile
    {
        public RelComissaoResumoPorVendedorMapper()
        {
            CreateMap<RelComissaoResumoPorVendedor, RelComissaoResumoPorVendedorWebInputModel>(); 
        }
    }
}
