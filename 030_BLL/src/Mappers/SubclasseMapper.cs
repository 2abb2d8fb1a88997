/*
 * Two one-way AutoMapper maps for Subclasse, entity to input model and view model to entity; the
 * profile is internal, so only visible in this assembly.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    internal class SubclasseMapper : Profile
    {
        public SubclasseMapper()
        {
            CreateMap<Subclasse, SubclasseWebInputModel>(); 
            CreateMap<SubclasseWebViewModel, Subclasse>(); 
        }
    }
}
