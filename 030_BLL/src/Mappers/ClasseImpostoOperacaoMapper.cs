/*
 * Maps ClasseImpostoOperacao to its input model, and its view model back to the entity, pairing
 * members solely by name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ClasseImpostoOperacaoMapper : Profile
    {
        public ClasseImpostoOperacaoMapper()
        {
            CreateMap<ClasseImpostoOperacao, ClasseImpostoOperacaoWebInputModel>();

            CreateMap<ClasseImpostoOperacaoWebViewModel, ClasseImpostoOperacao>();
        }
    }
}
