/*
 * Maps ManifestoDestinatario to its web input model, and its web view model back to the entity,
 * pairing members by name.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ManifestoDestinatarioMapper : Profile
    {
        public ManifestoDestinatarioMapper()
        {
            CreateMap<ManifestoDestinatario, ManifestoDestinatarioWebInputModel>();

            CreateMap<ApiGalnoVia.ViewModel.ManifestoDestinatarioWebViewModel, ManifestoDestinatario>();
        }
    }
}
