/*
 * Registers AutoMapper maps for AdministradoraCartaoParcela: entity to input model, entity to view
 * model, and view model back to entity. All three match members by name only, with no renamed
 * members.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class AdministradoraCartaoParcelaMapper : Profile
    {
        public AdministradoraCartaoParcelaMapper()
        {
            CreateMap<AdministradoraCartaoParcela, AdministradoraCartaoParcelaWebInputModel>();
            CreateMap<AdministradoraCartaoParcelaWebViewModel, AdministradoraCartaoParcela>();
            CreateMap<AdministradoraCartaoParcela, AdministradoraCartaoParcelaWebViewModel>();
        }
    }
}
