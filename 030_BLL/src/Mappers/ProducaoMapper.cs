/*
 * Declares two AutoMapper maps: the Producao entity to its web input model, and the web view model
 * back to Producao.
 */
namespace BLL.Mappers
{
    class ProducaoMapper : AutoMapper.Profile
    {
        public ProducaoMapper()
        {
            CreateMap<Entity.Producao, ApiGalnoVia.InputModel.ProducaoWebInputModel>();
            CreateMap<ApiGalnoVia.ViewModel.ProducaoWebViewModel, Entity.Producao>();
        }
    }
}
