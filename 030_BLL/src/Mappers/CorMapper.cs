/*
 * Name-matched maps for Cor: entity to web input model, and web view model to entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class CorMapper : Profile
    {
        public CorMapper()
        {
            CreateMap<Cor, CorWebInputModel>();
            CreateMap<CorWebViewModel, Cor>();
        }
    }
}
