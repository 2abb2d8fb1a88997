/*
 * Maps Classificacao_Mercadologica to its web input model and from its web view model. The
 * entity's Filial member travels as Filial__Codigo on the models, and the remaining members match
 * by name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ClassificacaoMercadologicaMapper : Profile
    {
        public ClassificacaoMercadologicaMapper()
        {
            CreateMap<Classificacao_Mercadologica, ClassificacaoMercadologicaWebInputModel>().ForMember(classificacaoMercadologicaInputModel => classificacaoMercadologicaInputModel.Filial__Codigo, mapper => mapper.MapFrom(classificacaoMercadologica => classificacaoMercadologica.Filial));
            // The reverse rule fills the entity's Filial from Filial__Codigo. If either name
            // changes, both maps need the same change.
            CreateMap<ClassificacaoMercadologicaWebViewModel, Classificacao_Mercadologica>().ForMember(classificacaoMercadologica => classificacaoMercadologica.Filial, mapper => mapper.MapFrom(classificacaoMercadologicaViewModel => classificacaoMercadologicaViewModel.Filial__Codigo));
        }
    }
}
