/*
 * Maps Classe to ClasseWebInputModel, and ClasseWebViewModel back to Classe, by default name
 * matching.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    internal class ClasseMapper : Profile
    {
        public ClasseMapper()
        {
            CreateMap<Classe, ClasseWebInputModel>();

            CreateMap<ClasseWebViewModel, Classe>();
        }
    }
}
