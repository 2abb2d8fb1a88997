/*
 * Configures AutoMapper to convert service-order movement data between the Movimento_OS entity and
 * the web API models, in two one-way maps built in the constructor. Entity objects go out as
 * MovimentoOsWebInputModel, and MovimentoOsWebViewModel objects come back in as Movimento_OS. The
 * names on each side differ only in underscores and casing, such as Codigo_OS and CodigoOs, so
 * each pair is bound explicitly with ForMember. The maps only take effect once this Profile is
 * added to an AutoMapper MapperConfiguration, which then runs each rule whenever Map is called for
 * these type pairs.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Classe responsavel por mapear e converter as classes de plataforma para as classes do InputModel da API.
    /// </summary>
    public class MovimentoOsMapper : Profile
    {
        /// <summary>
        /// Metodo construtor da classe.
        /// Responsavel por realizar o mapeamento dos atributos e classes do projeto plataforma para o Input Model e
        /// dos atributos e classes do View Model para o projeto plataforma.
        /// </summary>
        public MovimentoOsMapper()
        {
            // Entity-to-input-model map with sixteen explicit member bindings. For example, an
            // entity with Codigo_OS = 42 and Retirado_Por = "Ana" yields an input model with
            // CodigoOs = 42 and RetiradoPor = "Ana". Destination members not listed here are left
            // to AutoMapper's default same-name matching. This profile calls no ReverseMap, so it
            // defines no InputModel-to-entity map. Renaming a property on either class means
            // updating its lambda here, because the bindings are compile-checked expressions
            // rather than strings.
            CreateMap<Movimento_OS, MovimentoOsWebInputModel>()
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.CodigoOs,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Codigo_OS))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.OsSituacao__Ide,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.OS_Situacao__Ide))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.OsTipo__Ide,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.OS_Tipo__Ide))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.DataPrevistaConclusao,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Data_Prevista_Conclusao))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.DataConclusao,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Data_Conclusao))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.CadastroData,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Cadastro_Data))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.CadastroFuncionario__Ide,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Cadastro_Funcionario__Ide))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.AlteracaoFuncionario__Ide,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Alteracao_Funcionario__Ide))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.ProblemaRelatado,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Problema_Relatado))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.ProblemaEncontrado,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Problema_Encontrado))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.DescricaoEquip,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Descricao_Equip))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.SaveMachineName,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Save_Machine_Name))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.SaveVersao,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Save_Versao))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.DataAlteracao,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Data_Alteracao))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.DataRetirada,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Data_Retirada))
                .ForMember(movimentoOsInputModel => movimentoOsInputModel.RetiradoPor,
                    mapper => mapper.MapFrom(movimentoOs => movimentoOs.Retirado_Por));

            // View-model-to-entity map covering the same sixteen members as the map above, in the
            // opposite direction. It is declared separately because the source type here is
            // MovimentoOsWebViewModel, not the input model. Every listed entity member is
            // overwritten from the view model, including audit fields such as Cadastro_Data,
            // Alteracao_Funcionario__Ide, Save_Machine_Name and Save_Versao. When the view model
            // carries a null or default value, that value is copied into the entity as well.
            // Entity members not bound here are filled by AutoMapper's default name matching, or
            // left as they are if no source member matches. When adding a field, add it to both
            // maps so that the two directions stay in step.
            CreateMap<MovimentoOsWebViewModel, Movimento_OS>()
                .ForMember(movimentoOs => movimentoOs.Codigo_OS,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.CodigoOs))
                .ForMember(movimentoOs => movimentoOs.OS_Situacao__Ide,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.OsSituacao__Ide))
                .ForMember(movimentoOs => movimentoOs.OS_Tipo__Ide,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.OsTipo__Ide))
                .ForMember(movimentoOs => movimentoOs.Data_Prevista_Conclusao,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.DataPrevistaConclusao))
                .ForMember(movimentoOs => movimentoOs.Data_Conclusao,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.DataConclusao))
                .ForMember(movimentoOs => movimentoOs.Cadastro_Data,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.CadastroData))
                .ForMember(movimentoOs => movimentoOs.Cadastro_Funcionario__Ide,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.CadastroFuncionario__Ide))
                .ForMember(movimentoOs => movimentoOs.Alteracao_Funcionario__Ide,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.AlteracaoFuncionario__Ide))
                .ForMember(movimentoOs => movimentoOs.Problema_Relatado,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.ProblemaRelatado))
                .ForMember(movimentoOs => movimentoOs.Problema_Encontrado,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.ProblemaEncontrado))
                .ForMember(movimentoOs => movimentoOs.Descricao_Equip,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.DescricaoEquip))
                .ForMember(movimentoOs => movimentoOs.Save_Machine_Name,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.SaveMachineName))
                .ForMember(movimentoOs => movimentoOs.Save_Versao,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.SaveVersao))
                .ForMember(movimentoOs => movimentoOs.Data_Alteracao,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.DataAlteracao))
                .ForMember(movimentoOs => movimentoOs.Data_Retirada,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.DataRetirada))
                .ForMember(movimentoOs => movimentoOs.Retirado_Por,
                    mapper => mapper.MapFrom(movimentoOsViewModel => movimentoOsViewModel.RetiradoPor));
        }

    }
}
