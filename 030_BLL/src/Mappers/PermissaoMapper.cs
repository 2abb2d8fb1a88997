/*
 * Maps Permissao entities to input models and view models back to entities. For two members the
 * naming mismatch runs the other way: the models use a double underscore (Permissao__Id and
 * Permissao__Tipo) where the entity uses a single one. These two members and the change date are
 * therefore paired explicitly in both directions, and the rest are matched by name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class PermissaoMapper : Profile
    {
        public PermissaoMapper()
        {
            CreateMap<Permissao, PermissaoWebInputModel>()
                .ForMember(permissaolInputModel => permissaolInputModel.DataAlteracao, mapper => mapper.MapFrom(permissao => permissao.Data_Alteracao))
                .ForMember(permissaolInputModel => permissaolInputModel.Permissao__Id, mapper => mapper.MapFrom(permissao => permissao.Permissao_Id))
                .ForMember(permissaolInputModel => permissaolInputModel.Permissao__Tipo, mapper => mapper.MapFrom(permissao => permissao.Permissao_Tipo));

            CreateMap<PermissaoWebViewModel, Permissao>()
                .ForMember(permissao => permissao.Data_Alteracao, mapper => mapper.MapFrom(permissaoViewModel => permissaoViewModel.DataAlteracao))
                .ForMember(permissao => permissao.Permissao_Id, mapper => mapper.MapFrom(permissaoViewModel => permissaoViewModel.Permissao__Id))
                .ForMember(permissao => permissao.Permissao_Tipo, mapper => mapper.MapFrom(permissaoViewModel => permissaoViewModel.Permissao__Tipo));
        }
    }

}
