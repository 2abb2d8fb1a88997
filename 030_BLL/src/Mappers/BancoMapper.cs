/*
 * Registers two name-matched maps for Banco: entity to web input model, and web view model to
 * entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    class BancoMapper : Profile
    {
        public BancoMapper()
        {
            CreateMap<Banco, BancoWebInputModel>();
            CreateMap<BancoWebViewModel, Banco>();
        }
    }
}
