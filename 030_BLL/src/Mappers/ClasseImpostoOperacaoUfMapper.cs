using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Per-state operation tax class. All fields are paired by name; a renamed member needs a
    /// ForMember here.
    /// </summary>
    public class ClasseImpostoOperacaoUfMapper : Profile
    {
        public ClasseImpostoOperacaoUfMapper()
        {
            CreateMap<ClasseImpostoOperacaoUf,
                    ClasseImpostoOperacaoUfWebInputModel>(); //Entity to Models

            CreateMap<ClasseImpostoOperacaoUfWebViewModel,
                ClasseImpostoOperacaoUf>(); //Model to entity or from model to context database
        }
    }
}
