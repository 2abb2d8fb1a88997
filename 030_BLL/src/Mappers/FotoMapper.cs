/*
 * Name-matched maps for Foto: entity to web input model, and web view model to entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class FotoMapper : Profile
    {
        public FotoMapper()
        {
            CreateMap<Foto, FotoWebInputModel>();
            CreateMap<FotoWebViewModel, Foto>();
        }
    }
}
