/*
 * Maps Permissao_Grupo_Filial entities to input models and view models back to entities, with one
 * CreateMap for each direction. The same two underscored members, the change date and
 * Apenas_Relatorio, are mapped explicitly on both sides, so the two maps treat these members the
 * same way. All other members depend on AutoMapper matching their names, so a model member whose
 * name differs from the entity's is left unset unless it gets its own ForMember.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class PermissaoGrupoFilialMapper : Profile
    {
        public PermissaoGrupoFilialMapper()
        {
            CreateMap<Permissao_Grupo_Filial, PermissaoGrupoFilialWebInputModel>()
                .ForMember(permissaoGrupoFilialInputModel => permissaoGrupoFilialInputModel.DataAlteracao, mapper => mapper.MapFrom(permisaoGrupoFilial => permisaoGrupoFilial.Data_Alteracao))
                .ForMember(permissaoGrupoFilialInputModel => permissaoGrupoFilialInputModel.ApenasRelatorio, mapper => mapper.MapFrom(permisaoGrupoFilial => permisaoGrupoFilial.Apenas_Relatorio));

            CreateMap<PermissaoGrupoFilialWebViewModel, Permissao_Grupo_Filial>()
                .ForMember(permissaoGrupoFilial => permissaoGrupoFilial.Data_Alteracao, mapper => mapper.MapFrom(permissaoGrupoFilialViewModel => permissaoGrupoFilialViewModel.DataAlteracao))
                .ForMember(permissaoGrupoFilial => permissaoGrupoFilial.Apenas_Relatorio, mapper => mapper.MapFrom(permissaoGrupoFilialViewModel => permissaoGrupoFilialViewModel.ApenasRelatorio));
        }
    }
}
