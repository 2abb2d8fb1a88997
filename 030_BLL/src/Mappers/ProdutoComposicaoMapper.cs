/*
 * Declares AutoMapper maps for ProdutoComposicao, from the entity to its web input model and from
 * the web view model to the entity, matching members by name only.
 */
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    class ProdutoComposicaoMapper : AutoMapper.Profile
    {
        public ProdutoComposicaoMapper()
        {
            CreateMap<Entity.ProdutoComposicao, ApiGalnoVia.InputModel.ProdutoComposicaoWebInputModel>();
            CreateMap<ProdutoComposicaoWebViewModel, ProdutoComposicao>();
        }
    }
}
