using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Outgoing maps local staff records to the web input model; incoming maps the web view model
    /// back, renaming the fields whose names differ.
    /// </summary>
    public class FuncionarioMapper : Profile
    {
        public FuncionarioMapper()
        {
            CreateMap<Funcionario, FuncionarioWebInputModel>()
                .ForMember(funcionarioInputModel => funcionarioInputModel.CaixaPadrao, //o campo de destino
                    mapper => mapper.MapFrom(funcionario => funcionario.Caixa_Padrao)) //o campo origem
                .ForMember(funcionarioInputModel => funcionarioInputModel.PermissaoGrupo__Ide, //o campo de destino
                    mapper => mapper.MapFrom(funcionario => funcionario.Permissao_Grupo__Ide)); //o campo origem

            // The incoming default cash register comes from Caixa__Codigo, not from a field named
            // CaixaPadrao, so the two directions are not symmetric.
            CreateMap<ApiGalnoVia.ViewModel.FuncionarioWebViewModel, Funcionario>()
                .ForMember(funcionario => funcionario.Caixa_Padrao, //o campo de destino
                    mapper => mapper.MapFrom(funcionarioViewModel => funcionarioViewModel.Caixa__Codigo)) //o campo origem
                .ForMember(funcionario => funcionario.Permissao_Grupo__Ide, //o campo de destino
                    mapper => mapper.MapFrom(funcionarioViewModel => funcionarioViewModel.PermissaoGrupo__Ide)); //o campo origem
        }
    }
}
