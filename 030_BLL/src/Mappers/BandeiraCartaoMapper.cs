/*
 * Maps the BandeiraCartao web view model into the entity, and the entity out to its web input
 * model, by name matching only.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    class BandeiraCartaoMapper : Profile
    {
        public BandeiraCartaoMapper()
        {
            CreateMap<BandeiraCartaoWebViewModel, BandeiraCartao>();
            CreateMap<BandeiraCartao, BandeiraCartaoWebInputModel>();
        }
    }
}
