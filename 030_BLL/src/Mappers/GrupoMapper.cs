/*
 * Maps Grupo to its web input model, and its web view model to Grupo, by member name.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    internal class GrupoMapper : Profile
    {
        public GrupoMapper()
        {
            CreateMap<Grupo, GrupoWebInputModel>();

            CreateMap<ApiGalnoVia.ViewModel.GrupoWebViewModel, Grupo>();
        }
    }
}
