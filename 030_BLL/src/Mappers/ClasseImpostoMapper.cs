/*
 * Maps ClasseImposto to its input model, and its view model back to the entity, using only
 * AutoMapper's name matching.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ClasseImpostoMapper : Profile
    {
        public ClasseImpostoMapper()
        {
            CreateMap<ClasseImposto, ClasseImpostoWebInputModel>();

            CreateMap<ClasseImpostoWebViewModel, ClasseImposto>();
        }
    }
}
