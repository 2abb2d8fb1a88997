/*
 * Maps Ncm entities to input models and view models back to entities, matching every member by
 * name.
 */
namespace BLL.Mappers
{
    class NcmMapper : AutoMapper.Profile
    {
        public NcmMapper()
        {
            CreateMap<Entity.Ncm, ApiGalnoVia.InputModel.NcmWebInputModel>();
            CreateMap<ApiGalnoVia.ViewModel.NcmWebViewModel, Entity.Ncm>();
        }
    }
}
