/*
 * Sets up two one-way AutoMapper maps for NFe_WebService: one from the entity to the input model,
 * and one from the view model back to the entity. In each direction the change date is the only
 * member mapped explicitly, because its entity name has an underscore.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class NfeWebServiceMapper : Profile
    {
        public NfeWebServiceMapper()
        {
            CreateMap<NFe_WebService, NfeWebServiceWebInputModel>()
                .ForMember(nfeWebServiceInputModel => nfeWebServiceInputModel.DataAlteracao, mapper => mapper.MapFrom(nfeWebService => nfeWebService.Data_Alteracao));

            CreateMap<NfeWebServiceWebViewModel, NFe_WebService>()
                .ForMember(nfeWebService => nfeWebService.Data_Alteracao, mapper => mapper.MapFrom(nfeWebServiceViewModel => nfeWebServiceViewModel.DataAlteracao));
        }
    }
}
