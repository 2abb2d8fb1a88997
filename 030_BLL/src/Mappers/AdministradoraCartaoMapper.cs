/*
 * Defines AutoMapper maps between the AdministradoraCartao entity and its web input and view
 * models, renaming the person and card-brand ids whose names differ between entity and models. The
 * entity maps out to both models, and it is filled back only from the view model.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class AdministradoraCartaoMapper : Profile
    {
        public AdministradoraCartaoMapper()
        {
            CreateMap<AdministradoraCartao, AdministradoraCartaoWebInputModel>()
                .ForMember(administradoraCartaoInputModel => administradoraCartaoInputModel.Pessoa__Ide, mapper => mapper.MapFrom(administradoraCartao => administradoraCartao.Cli_For__Ide))
                .ForMember(administradoraCartaoInputModel => administradoraCartaoInputModel.BandeiraCartao__Ide, mapper => mapper.MapFrom(administradoraCartao => administradoraCartao.Bandeira__Ide));


            // Uses the same two renames as the input-model map. Each map is configured on its own,
            // so changing either name means editing all three maps.
            CreateMap<AdministradoraCartao, AdministradoraCartaoWebViewModel>()
                .ForMember(administradoraCartaoViewModel => administradoraCartaoViewModel.Pessoa__Ide, mapper => mapper.MapFrom(administradoraCartao => administradoraCartao.Cli_For__Ide))
                .ForMember(administradoraCartaoViewModel => administradoraCartaoViewModel.BandeiraCartao__Ide, mapper => mapper.MapFrom(administradoraCartao => administradoraCartao.Bandeira__Ide));

            // This is the reverse of the view-model map. Without these ForMember calls,
            // Cli_For__Ide and Bandeira__Ide would not be filled from a view model, because their
            // names don't match the model's by convention.
            CreateMap<AdministradoraCartaoWebViewModel, AdministradoraCartao>()
                .ForMember(administradoraCartao => administradoraCartao.Cli_For__Ide, mapper => mapper.MapFrom(administradoraCartaoViewModel => administradoraCartaoViewModel.Pessoa__Ide))
                .ForMember(administradoraCartao => administradoraCartao.Bandeira__Ide, mapper => mapper.MapFrom(administradoraCartaoViewModel => administradoraCartaoViewModel.BandeiraCartao__Ide));
        }
    }
}
