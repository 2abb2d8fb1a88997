/*
 * Maps MovimentoDocumentoReferenciado to its web input model, and its web view model back to the
 * entity.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class MovimentoDocumentoReferenciadoMapper : Profile
    {
        public MovimentoDocumentoReferenciadoMapper()
        {
            CreateMap<MovimentoDocumentoReferenciado, MovimentoDocumentoReferenciadoWebInputModel>();

            // With no ForMember overrides, only members whose names match are copied.
            CreateMap<ApiGalnoVia.ViewModel.MovimentoDocumentoReferenciadoWebViewModel, MovimentoDocumentoReferenciado>();
        }
    }
}
