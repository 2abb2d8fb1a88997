/*
 * Configures AutoMapper conversions for table-movement records between the Movimento_Mesa entity
 * and two web models, one map in each direction. An entity is turned into a
 * MovimentoMesaWebInputModel, and a MovimentoMesaWebViewModel is turned into an entity. Each
 * explicit member rule bridges a naming gap: entity properties separate words with single
 * underscores, while the web models join them in PascalCase and keep the double-underscore suffix.
 * For example, Movimento_Pai__Ide pairs with MovimentoPai__Ide, and Qtde_Pessoas pairs with
 * QtdePessoas.
 */
using AutoMapper;

namespace BLL.Mappers
{
    /// <summary>
    /// As a Profile subclass, it holds only mapping rules and no state. The rules take effect once
    /// AutoMapper's configuration loads this profile, either by assembly scanning or by an explicit
    /// AddProfile call. The two maps are independent and one-way. This profile registers no map
    /// from the input model back to the entity, and none from the entity to the view model, so
    /// those conversions need their own rules.
    /// </summary>
    public class MovimentoMesaMapper : Profile
    {
        /// <summary>
        /// AutoMapper requires the rules to be declared here in the constructor. Each ForMember
        /// call names a destination member and the source member that feeds it. Members whose names
        /// already match on both sides are left to AutoMapper's default name matching. That is why
        /// only the thirteen renamed properties are listed in each map. The two lists pair the same
        /// thirteen fields in opposite directions. If a property is added or renamed on either side
        /// with differing underscores, it needs a matching ForMember entry. Without one,
        /// AutoMapper's PascalCase matching will not link Data_Abertura to DataAbertura, and the
        /// destination keeps its default value.
        /// </summary>
        public MovimentoMesaMapper()
        {
            //Entity
            CreateMap<Entity.Movimento_Mesa, ApiGalnoVia.InputModel.MovimentoMesaWebInputModel>()
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.DataAbertura,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Data_Abertura))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.DataFechamento,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Data_Fechamento))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.MovimentoPai__Ide,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Movimento_Pai__Ide))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.QtdePessoas,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Qtde_Pessoas))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.SaveMachineName,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Save_Machine_Name))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.SaveVersao,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Save_Versao))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.DataAlteracao,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Data_Alteracao))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.GarcomAbertura__Ide,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Garcom_Abertura__Ide))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.MovimentoDestino__Ide,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Movimento_Destino__Ide))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.DataAberturaOriginal,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Data_Abertura_Original))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.LiberarMovimento,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Liberar_Movimento))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.MachineNameAlteracao,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Machine_Name_Alteracao))
                .ForMember(movimentoMesaInputModel => movimentoMesaInputModel.MesaAssociada__Ide,
                    mapper => mapper.MapFrom(movimentoMesa => movimentoMesa.Mesa_Associada__Ide));

            //ViewModel
            CreateMap<ApiGalnoVia.ViewModel.MovimentoMesaWebViewModel, Entity.Movimento_Mesa>()
                .ForMember(movimentoMesa => movimentoMesa.Data_Abertura,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.DataAbertura))
                .ForMember(movimentoMesa => movimentoMesa.Data_Fechamento,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.DataFechamento))
                .ForMember(movimentoMesa => movimentoMesa.Movimento_Pai__Ide,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.MovimentoPai__Ide))
                .ForMember(movimentoMesa => movimentoMesa.Qtde_Pessoas,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.QtdePessoas))
                .ForMember(movimentoMesa => movimentoMesa.Save_Machine_Name,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.SaveMachineName))
                .ForMember(movimentoMesa => movimentoMesa.Save_Versao,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.SaveVersao))
                .ForMember(movimentoMesa => movimentoMesa.Data_Alteracao,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.DataAlteracao))
                .ForMember(movimentoMesa => movimentoMesa.Garcom_Abertura__Ide,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.GarcomAbertura__Ide))
                .ForMember(movimentoMesa => movimentoMesa.Movimento_Destino__Ide,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.MovimentoDestino__Ide))
                .ForMember(movimentoMesa => movimentoMesa.Data_Abertura_Original,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.DataAberturaOriginal))
                .ForMember(movimentoMesa => movimentoMesa.Liberar_Movimento,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.LiberarMovimento))
                .ForMember(movimentoMesa => movimentoMesa.Machine_Name_Alteracao,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.MachineNameAlteracao))
                .ForMember(movimentoMesa => movimentoMesa.Mesa_Associada__Ide,
                    mapper => mapper.MapFrom(movimentoMesaViewModel => movimentoMesaViewModel.MesaAssociada__Ide));
        }
    }
}
