/*
 * Declares AutoMapper maps for ProdutoInsumo, from the entity to its web input model and from the
 * web view model to the entity, matching members by name only.
 */
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    class ProdutoInsumoMapper : AutoMapper.Profile
    {
        public ProdutoInsumoMapper()
        {
            CreateMap<Entity.ProdutoInsumo, ApiGalnoVia.InputModel.ProdutoInsumoWebInputModel>();
            CreateMap<ProdutoInsumoWebViewModel, ProdutoInsumo>();
        }
    }
}
