/*
 * Configures AutoMapper conversions for Transferencia in two one-way directions: the entity is
 * read into TransferenciaWebInputModel, and TransferenciaWebViewModel is written back into the
 * entity. The entity spells several members with underscores, such as Filial_Origem,
 * Efetivado_Data and Recebido_Por__Ide, while both web models join the words, so each such pair is
 * listed with ForMember and MapFrom. Members named alike on both sides are left to AutoMapper's
 * name matching. The two maps list the same eight pairs in mirror form, so a member renamed on one
 * side needs both maps updated.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class TransferenciaMapper : Profile
    {
        public TransferenciaMapper()
        {
            // Outgoing direction: each ForMember selects the input model member to fill and
            // MapFrom names the underscored entity member that feeds it, for example FilialOrigem
            // receives Transferencia.Filial_Origem. The __Ide suffix stays on both sides; only the
            // underscore in the prefix is dropped, as Efetivado_Por__Ide becomes
            // EfetivadoPor__Ide.
            CreateMap<Transferencia, TransferenciaWebInputModel>()
                .ForMember(transferenciaInputModel => transferenciaInputModel.FilialOrigem, 
                    mapper => mapper.MapFrom(transferencia => transferencia.Filial_Origem))
                .ForMember(transferenciaInputModel => transferenciaInputModel.FilialDestino,
                    mapper => mapper.MapFrom(transferencia => transferencia.Filial_Destino))
                .ForMember(transferenciaInputModel => transferenciaInputModel.EfetivadoData,
                    mapper => mapper.MapFrom(transferencia => transferencia.Efetivado_Data))
                .ForMember(transferenciaInputModel => transferenciaInputModel.ConfirmacaoRecebimento,
                    mapper => mapper.MapFrom(transferencia => transferencia.Confirmacao_Recebimento))
                .ForMember(transferenciaInputModel => transferenciaInputModel.RecebidoData,
                    mapper => mapper.MapFrom(transferencia => transferencia.Recebido_Data))
                .ForMember(transferenciaInputModel => transferenciaInputModel.DataAlteracao,
                    mapper => mapper.MapFrom(transferencia => transferencia.Data_Alteracao))
                .ForMember(transferenciaInputModel => transferenciaInputModel.EfetivadoPor__Ide,
                    mapper => mapper.MapFrom(transferencia => transferencia.Efetivado_Por__Ide))
                .ForMember(transferenciaInputModel => transferenciaInputModel.RecebidoPor__Ide,
                    mapper => mapper.MapFrom(transferencia => transferencia.Recebido_Por__Ide));
            
            // Incoming direction, the mirror of the map above: the target is now the entity member
            // and the source is the view model member. No map from the input model to the entity
            // or from the entity to the view model is declared in this profile.
            CreateMap<TransferenciaWebViewModel, Transferencia>()
                .ForMember(transferencia => transferencia.Filial_Origem,
                    mapper => mapper.MapFrom(transferenciaViewModel => transferenciaViewModel.FilialOrigem))
                .ForMember(transferencia => transferencia.Filial_Destino,
                    mapper => mapper.MapFrom(transferenciaViewModel => transferenciaViewModel.FilialDestino))
                .ForMember(transferencia => transferencia.Efetivado_Data,
                    mapper => mapper.MapFrom(transferenciaViewModel => transferenciaViewModel.EfetivadoData))
                .ForMember(transferencia => transferencia.Confirmacao_Recebimento,
                    mapper => mapper.MapFrom(transferenciaViewModel => transferenciaViewModel.ConfirmacaoRecebimento))
                .ForMember(transferencia => transferencia.Recebido_Data,
                    mapper => mapper.MapFrom(transferenciaViewModel => transferenciaViewModel.RecebidoData))
                .ForMember(transferencia => transferencia.Data_Alteracao,
                    mapper => mapper.MapFrom(transferenciaViewModel => transferenciaViewModel.DataAlteracao))
                .ForMember(transferencia => transferencia.Efetivado_Por__Ide,
                    mapper => mapper.MapFrom(transferenciaViewModel => transferenciaViewModel.EfetivadoPor__Ide))
                .ForMember(transferencia => transferencia.Recebido_Por__Ide,
                    mapper => mapper.MapFrom(transferenciaViewModel => transferenciaViewModel.RecebidoPor__Ide));
        }
    }
}
