/*
 * Maps Permissao_Grupo entities to input models and view models back to entities. The change date
 * and Acessa_Todas_Filiais differ from their model names only by underscores, so each direction
 * pairs them explicitly. Every other member relies on AutoMapper's name matching, in both the
 * outgoing and the incoming map.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class PermissaoGrupoMapper : Profile
    {
        public PermissaoGrupoMapper()
        {
            CreateMap<Permissao_Grupo, PermissaoGrupoWebInputModel>()
                .ForMember(permissaolInputModel => permissaolInputModel.DataAlteracao, mapper => mapper.MapFrom(permissao => permissao.Data_Alteracao))
                .ForMember(permissaolInputModel => permissaolInputModel.AcessaTodasFiliais, mapper => mapper.MapFrom(permissao => permissao.Acessa_Todas_Filiais));

            CreateMap<PermissaoGrupoWebViewModel, Permissao_Grupo>()
                .ForMember(permissao => permissao.Data_Alteracao, mapper => mapper.MapFrom(permissaoViewModel => permissaoViewModel.DataAlteracao))
                .ForMember(permissao => permissao.Acessa_Todas_Filiais, mapper => mapper.MapFrom(permissaoViewModel => permissaoViewModel.AcessaTodasFiliais));
        }
    }
}
