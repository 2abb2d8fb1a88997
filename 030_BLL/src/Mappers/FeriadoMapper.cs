/*
 * Name-matched maps for Feriado: entity to its web input model, and web view model back to entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    class FeriadoMapper : Profile
    {
        public FeriadoMapper()
        {
            CreateMap<Feriado, FeriadoWebInputModel>();
            CreateMap<FeriadoWebViewModel, Feriado>();
        }
    }
}
