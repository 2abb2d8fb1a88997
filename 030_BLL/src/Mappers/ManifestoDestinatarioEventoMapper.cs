/*
 * Maps ManifestoDestinatarioEvento to its web input model, and its web view model back to the
 * entity.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ManifestoDestinatarioEventoMapper : Profile
    {
        public ManifestoDestinatarioEventoMapper()
        {
            // Only same-named members are copied, because there are no ForMember overrides.
            CreateMap<ManifestoDestinatarioEvento, ManifestoDestinatarioEventoWebInputModel>();

            CreateMap<ApiGalnoVia.ViewModel.ManifestoDestinatarioEventoWebViewModel, ManifestoDestinatarioEvento>();
        }
    }
}
