/*
 * Name-matched maps for Cst: entity to web input model, and web view model to entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    class CstMapper : Profile
    {
        public CstMapper()
        {
            CreateMap<Cst, CstWebInputModel>();
            CreateMap<CstWebViewModel, Cst>();
        }
    }
}
