/*
 * Declares AutoMapper maps that match members by name only: the ProducaoProduto entity to its web
 * input model, and the web view model back to the entity.
 */
namespace BLL.Mappers
{
    class ProducaoProdutoMapper : AutoMapper.Profile
    {
        public ProducaoProdutoMapper()
        {
            CreateMap<Entity.ProducaoProduto, ApiGalnoVia.InputModel.ProducaoProdutoWebInputModel>();
            CreateMap<ApiGalnoVia.ViewModel.ProducaoProdutoWebViewModel, Entity.ProducaoProduto>();
        }
    }
}
